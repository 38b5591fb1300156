// A stand-in for the Unity engine, not the engine itself: the object and component model that
// the game calls (game objects, components, the transform tree, messages by name, Invoke and
// coroutines), written from its callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		[NonSerialized] internal bool m_destroyed;

		// A destroyed object counts as null, as in the engine.
		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && IsNull(this);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => (this is Component c ? c.gameObject.name : name) + " (" + GetType().Name + ")";

		/// <summary>
		/// Casts the original to GameObject, so passing a component throws here, unlike Unity,
		/// which clones the component's object and returns the copied component.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
			Engine.Instantiate((GameObject)original, position, rotation);
		/// <summary>Gone at the end of the frame, or of the frame in which the delay runs out.</summary>
		public static void Destroy(Object obj, float t = 0)
		{
			if (obj) Engine.s_destroys.Add(new Engine.Timed { target = obj, time = Time.time + t });
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_active = true;

		public GameObject(string name = "GameObject", params Type[] components)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			foreach (Type t in components) AddComponent(t);
			Engine.s_objects.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => m_active;
		public bool activeInHierarchy => m_active && !m_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			m_active = value;
			Engine.Awaken(this);
		}

		/// <summary>For the host, which builds what a scene holds. Awake comes with the next frame.</summary>
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			m_components.Add(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public T GetComponent<T>() => m_components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => m_components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() =>
			GetComponents<T>().Concat(transform.m_children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

		/// <summary>Calls the method of that name on every MonoBehaviour of an active object.</summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (MonoBehaviour b in activeInHierarchy ? GetComponents<MonoBehaviour>() : new MonoBehaviour[0])
			{
				MethodInfo m = b.GetType().GetMethods(Engine.ALL).FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length <= 1);
				if (m == null) continue;
				received = true;
				ParameterInfo[] ps = m.GetParameters();
				Engine.Call(m, b, ps.Length == 0 ? null : new[] { value ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) });
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws for it.
		/// </summary>
		public static GameObject FindWithTag(string tag) => Engine.s_objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
			gameObject.SendMessage(methodName, value, options);

		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public Renderer renderer => GetComponent<Renderer>();
		public Animation animation => GetComponent<Animation>();
		public AudioSource audio => GetComponent<AudioSource>();
	}

	/// <summary>Children follow their parent's position and rotation; scale is kept apart.</summary>
	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_localPosition;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			// The parent's scale plays no part in the world position here, unlike Unity, where a
			// scaled parent stretches its children's local offsets.
			get => m_parent == null ? m_localPosition : m_parent.position + m_parent.rotation * m_localPosition;
			set => m_localPosition = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position);
		}
		public Quaternion rotation
		{
			get => m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation;
			set => m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
		}
		public Vector3 lossyScale => m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale);
		/// <summary>
		/// Always an all-zero matrix in this stub, unlike Unity, which gives the transform's real
		/// local-to-world matrix.
		/// </summary>
		public Matrix4x4 localToWorldMatrix => new Matrix4x4();

		/// <summary>Keeps the world position and rotation.</summary>
		public Transform parent
		{
			get => m_parent;
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				m_parent?.m_children.Remove(this);
				m_parent = value;
				value?.m_children.Add(this);
				position = p;
				rotation = r;
			}
		}

		/// <summary>
		/// Compares only direct children by whole name, unlike Unity, whose lookup also follows a
		/// path of names split by slashes.
		/// </summary>
		public Transform FindChild(string childName) => m_children.FirstOrDefault(c => c.gameObject.name == childName);
		public Transform GetChild(int index) => m_children[index];
		public int GetChildCount() => m_children.Count;
		public IEnumerator GetEnumerator() => m_children.ToArray().GetEnumerator();
		public void Rotate(Vector3 eulerAngles) => m_localRotation = m_localRotation * Quaternion.Euler(eulerAngles);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_awoken, m_started;

		/// <summary>Calls the method after that many seconds of game time, even while disabled.</summary>
		public void Invoke(string methodName, float time) =>
			Engine.s_invokes.Add(new Engine.Timed { behaviour = this, name = methodName, time = Time.time + time });
		public void CancelInvoke(string methodName) =>
			Engine.s_invokes.RemoveAll(i => i.behaviour == this && i.name == methodName);
		/// <summary>Runs to the first yield now; then on as the yields say, while the object stays active.</summary>
		public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
	}

	public class WaitForSeconds
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}
}
