// A stand-in for the Unity engine, not the engine itself: camera, input, time, screen, stored
// preferences, levels, and the parts that only draw or play (they keep their state and show
// nothing), written from the game's callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>The first active, enabled camera tagged MainCamera.</summary>
		public static Camera main =>
			Engine.s_objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
				.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

		/// <summary>A pinhole camera at its position, looking along its forward.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float k = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) / (Screen.height / 2f);
			var local = new Vector3((position.x - Screen.width / 2f) * k, (position.y - Screen.height / 2f) * k, 1);
			return new Ray(transform.position, transform.rotation * local);
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>The host sets the touches and axes for the coming frame.</summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
		public static float GetAxis(string axisName) => s_axes.TryGetValue(axisName, out float v) ? v : 0;
		public static void SetAxis(string axisName, float value) => s_axes[axisName] = value;
		internal static void Clear()
		{
			touches = new Touch[0];
			s_axes.Clear();
		}
	}

	public class Event
	{
		public static Event current = new Event();
		public Vector2 mousePosition;
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime => Engine.FRAME * timeScale;
		public static float time { get; internal set; }
	}

	public static class Screen
	{
		public static int sleepTimeout = -2;
		public static bool showCursor = true;
		public static int width = 960, height = 640;
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> s_ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) => s_ints.TryGetValue(key, out int v) ? v : defaultValue;
		/// <summary>
		/// Values are kept in memory only, and Engine.Reset empties them. Unity's PlayerPrefs are
		/// written to storage and survive between runs.
		/// </summary>
		public static void SetInt(string key, int value) => s_ints[key] = value;
	}

	/// <summary>No scene files exist: a level asked for is recorded and printed.</summary>
	public static class Application
	{
		public static int loadedLevel;
		public static string loadedLevelName = "";
		/// <summary>
		/// Both overloads only record the level and print it. Unity would replace the scene, but
		/// here the built objects stay.
		/// </summary>
		public static void LoadLevel(int index)
		{
			loadedLevel = index;
			Console.WriteLine("LoadLevel " + index);
		}
		public static void LoadLevel(string levelName)
		{
			loadedLevelName = levelName;
			Console.WriteLine("LoadLevel " + levelName);
		}
		/// <summary>
		/// Prints the URL, where Unity opens it in a browser.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
	}

	public class Animation : Behaviour
	{
		public bool playAutomatically;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Only sets a flag that never turns back. Unity's isPlaying ends with the clip.
		/// </summary>
		public void Play() => isPlaying = true;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = { new Material() };
	}

	public class Material
	{
		public Texture mainTexture;
		readonly Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();
		public void SetTextureOffset(string propertyName, Vector2 offset) => m_offsets[propertyName] = offset;
		public Vector2 GetTextureOffset(string propertyName) => m_offsets.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.zero;
	}

	public class Texture : Object { }

	/// <summary>A blank placeholder.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	/// <summary>No screen: keeps what it was asked to draw this frame.</summary>
	public static class GUI
	{
		public static readonly List<(Rect position, Texture image)> drawn = new List<(Rect, Texture)>();
		public static void DrawTexture(Rect position, Texture image) => drawn.Add((position, image));
	}

	/// <summary>Draws nothing.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static Matrix4x4 matrix;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
