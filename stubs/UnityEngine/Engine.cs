// A stand-in for the Unity engine, not the engine itself: the frame loop that the host steps,
// with Instantiate and Destroy. The state is static, as the engine's is.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>One frame's game time at a time scale of 1.</summary>
		public const float FRAME = 0.02f;
		const float EPSILON = 1e-3f;
		internal const BindingFlags ALL = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>A pending Invoke, coroutine or Destroy.</summary>
		internal class Timed
		{
			public MonoBehaviour behaviour;
			public string name;
			public IEnumerator routine;
			public Object target;
			public float time;
			public int frame;
		}

		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Timed> s_invokes = new List<Timed>();
		internal static readonly List<Timed> s_coroutines = new List<Timed>();
		internal static readonly List<Timed> s_destroys = new List<Timed>();
		static int s_frame;

		/// <summary>One frame: Awake, Start, FixedUpdate, physics, Update, Invokes and coroutines,
		/// LateUpdate, OnGUI, then the Destroys that are due.</summary>
		public static void Step()
		{
			List<MonoBehaviour> all = Active<MonoBehaviour>();
			foreach (MonoBehaviour b in all) Awake(b);
			foreach (MonoBehaviour b in all)
				if (Live(b) && b.enabled && !b.m_started)
				{
					b.m_started = true;
					if (Call(b, "Start") is IEnumerator e) Resume(b, e);
				}
			Each(all, "FixedUpdate");
			Physics.Step();
			Each(all, "Update");
			foreach (Timed i in Due(s_invokes))
				if (!i.behaviour.m_destroyed) Call(i.behaviour, i.name);
			foreach (Timed c in Due(s_coroutines))
				if (Live(c.behaviour)) Resume(c.behaviour, c.routine);
			Each(all, "LateUpdate");
			GUI.drawn.Clear();
			Each(all, "OnGUI");
			foreach (Timed d in Due(s_destroys)) DestroyNow(d.target);
			Input.Clear();
			Time.time += Time.deltaTime;
			s_frame++;
		}

		public static void Run(float seconds)
		{
			for (int i = 0, n = (int)Math.Round(seconds / FRAME); i < n; i++) Step();
		}

		/// <summary>An empty scene at time 0, with no input and no stored preferences.</summary>
		public static void Reset()
		{
			s_objects.Clear();
			s_invokes.Clear();
			s_coroutines.Clear();
			s_destroys.Clear();
			Physics.Reset();
			Input.Clear();
			PlayerPrefs.s_ints.Clear();
			Event.current = new Event();
			Time.time = 0;
			Time.timeScale = 1;
			s_frame = 0;
		}

		/// <summary>The components of that type on the active objects, in the order made.</summary>
		internal static List<T> Active<T>() => s_objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToList();

		static bool Live(MonoBehaviour b) => !b.m_destroyed && b.gameObject.activeInHierarchy;

		static void Each(List<MonoBehaviour> all, string message)
		{
			foreach (MonoBehaviour b in all)
				if (Live(b) && b.enabled && b.m_started) Call(b, message);
		}

		/// <summary>The entries due now, each taken off the list as it comes, so that one cancelled
		/// meanwhile (CancelInvoke) is passed over.</summary>
		static IEnumerable<Timed> Due(List<Timed> list) =>
			list.Where(t => t.frame <= s_frame && t.time <= Time.time + EPSILON).ToList().Where(list.Remove);

		static void Awake(MonoBehaviour b)
		{
			if (b.m_awoken) return;
			b.m_awoken = true;
			Call(b, "Awake");
		}

		internal static void Awaken(GameObject g)
		{
			if (!g.activeInHierarchy) return;
			foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>()) Awake(b);
			foreach (Transform c in g.transform) Awaken(c.gameObject);
		}

		static object Call(MonoBehaviour b, string method)
		{
			MethodInfo m = b.GetType().GetMethod(method, ALL, null, Type.EmptyTypes, null);
			return m == null ? null : Call(m, b, null);
		}

		internal static object Call(MethodInfo m, object target, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		internal static void Resume(MonoBehaviour b, IEnumerator routine)
		{
			if (!routine.MoveNext()) return;
			float wait = routine.Current is WaitForSeconds w ? w.m_seconds : 0;
			s_coroutines.Add(new Timed { behaviour = b, routine = routine, time = Time.time + wait, frame = s_frame + 1 });
		}

		/// <summary>A copy of the object and its children, with copies of their components.</summary>
		internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject g = Copy(original, null);
			g.name = original.name + "(Clone)";
			g.transform.position = position;
			g.transform.rotation = rotation;
			Awaken(g);
			return g;
		}

		static GameObject Copy(GameObject original, Transform parent)
		{
			var g = new GameObject(original.name) { tag = original.tag, m_active = original.m_active };
			Transform t = g.transform, from = original.transform;
			t.localScale = from.localScale;
			t.m_localPosition = from.m_localPosition;
			t.m_localRotation = from.m_localRotation;
			t.m_parent = parent;
			parent?.m_children.Add(t);
			foreach (Component c in original.m_components.Where(c => !(c is Transform)))
				CopyFields(c, g.AddComponent(c.GetType()));
			foreach (Transform child in from) Copy(child.gameObject, t);
			return g;
		}

		/// <summary>The fields that the engine would save: the game's public ones and the stand-in's own.</summary>
		static void CopyFields(Component from, Component to)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(ALL | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || t.Assembly == typeof(Engine).Assembly))
						f.SetValue(to, f.GetValue(from));
		}

		static void DestroyNow(Object target)
		{
			if (target.m_destroyed) return;
			target.m_destroyed = true;
			if (target is Component c)
			{
				c.gameObject.m_components.Remove(c);
				return;
			}
			var g = (GameObject)target;
			foreach (Transform child in g.transform) DestroyNow(child.gameObject);
			g.transform.m_parent?.m_children.Remove(g.transform);
			foreach (Component gc in g.m_components) gc.m_destroyed = true;
			s_objects.Remove(g);
		}
	}
}
