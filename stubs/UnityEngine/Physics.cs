// A stand-in for the Unity engine, not the engine itself: a small physics that the game calls.
// Bodies move by their velocity (no gravity, no collision response); spheres, capsules taken as
// spheres, and axis-aligned boxes overlap, send their messages and take rays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool isKinematic;
		public RigidbodyConstraints constraints;

		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
		public void Sleep() => velocity = Vector3.zero;

		/// <summary>The linear part only.</summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			// Changes the velocity at once and scales Force and Acceleration by Time.deltaTime,
			// unlike Unity, which applies forces in its next physics step over the fixed timestep.
			velocity += mode == ForceMode.Force ? force * (Time.deltaTime / mass)
				: mode == ForceMode.Acceleration ? force * Time.deltaTime
				: mode == ForceMode.Impulse ? force / mass : force;
		}
		/// <summary>
		/// Ignores the position and adds no torque, unlike Unity, where a force off the centre of
		/// mass also spins the body.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) => AddForce(force, mode);
		/// <summary>Away from the position, falling off to nothing at the radius.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 d = transform.position - explosionPosition;
			if (d.magnitude <= explosionRadius)
				AddForce(d.normalized * (explosionForce * (1 - d.magnitude / explosionRadius)));
		}
	}

	public abstract class Collider : Component
	{
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.rigidbody) return t.rigidbody;
				return null;
			}
		}

		/// <summary>The point itself where it lies inside.</summary>
		internal abstract Vector3 ClosestPoint(Vector3 p);
		/// <summary>The distance along the ray to the surface, and the normal there.</summary>
		internal abstract bool Cast(Ray ray, out float distance, out Vector3 normal);
		internal bool Holds(Vector3 p) => ClosestPoint(p) == p;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			// The radius is not scaled by the transform's lossy scale here, unlike Unity, which
			// scales it by the largest axis.
			return (p - c).magnitude <= radius ? p : c + (p - c).normalized * radius;
		}
		internal override bool Cast(Ray ray, out float distance, out Vector3 normal)
		{
			Vector3 oc = ray.origin - transform.position;
			float b = Vector3.Dot(oc, ray.direction);
			float disc = b * b - Vector3.Dot(oc, oc) + radius * radius;
			distance = -b - (float)Math.Sqrt(Math.Max(disc, 0));
			normal = (oc + ray.direction * distance).normalized;
			return disc >= 0 && distance >= 0;
		}
	}

	/// <summary>Taken as a sphere of its radius.</summary>
	public class CapsuleCollider : SphereCollider { }

	/// <summary>Axis-aligned, its size scaled by the lossy scale.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		Vector3 Half
		{
			get
			{
				Vector3 h = Vector3.Scale(size, transform.lossyScale) * 0.5f;
				return new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z));
			}
		}
		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 c = transform.position, h = Half;
			return new Vector3(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y), Mathf.Clamp(p.z, c.z - h.z, c.z + h.z));
		}
		internal override bool Cast(Ray ray, out float distance, out Vector3 normal)
		{
			Vector3 c = transform.position, h = Half;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i] - c[i], d = ray.direction[i];
				if (Math.Abs(d) < 1e-8f)
				{
					if (Math.Abs(o) > h[i]) far = -1;
					continue;
				}
				float t1 = (-h[i] - o) / d, t2 = (h[i] - o) / d;
				if (Math.Min(t1, t2) > near)
				{
					near = Math.Min(t1, t2);
					normal = Vector3.zero;
					normal[i] = -Math.Sign(d);
				}
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near <= far && near >= 0;
		}
		internal bool Overlaps(BoxCollider o)
		{
			Vector3 d = transform.position - o.transform.position, s = Half + o.Half;
			return Math.Abs(d.x) <= s.x && Math.Abs(d.y) <= s.y && Math.Abs(d.z) <= s.z;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point, normal;
		public float distance;
		public Rigidbody rigidbody => collider ? collider.attachedRigidbody : null;
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	public class Collision
	{
		public Collider collider;
		public Rigidbody rigidbody;
		public ContactPoint[] contacts;
		public Vector3 relativeVelocity;
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

		/// <summary>The nearest collider along the ray, triggers included, but none that holds the origin.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
		{
			var ray = new Ray(origin, direction);
			hitInfo = new RaycastHit { distance = maxDistance };
			foreach (Collider c in Engine.Active<Collider>())
				if (!c.Holds(origin) && c.Cast(ray, out float d, out Vector3 n) && d <= hitInfo.distance)
					hitInfo = new RaycastHit { collider = c, distance = d, normal = n, point = origin + ray.direction * d };
			return hitInfo.collider != null;
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity) =>
			Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);

		public static Collider[] OverlapSphere(Vector3 position, float radius) =>
			Engine.Active<Collider>().Where(c => (c.ClosestPoint(position) - position).magnitude <= radius).ToArray();

		static bool Overlap(Collider a, Collider b)
		{
			if (a is SphereCollider s) return (b.ClosestPoint(s.transform.position) - s.transform.position).magnitude <= s.radius;
			return b is SphereCollider ? Overlap(b, a) : ((BoxCollider)a).Overlaps((BoxCollider)b);
		}

		static Vector3 Velocity(Collider c) => c.attachedRigidbody ? c.attachedRigidbody.velocity : Vector3.zero;

		/// <summary>What <paramref name="self"/> is told of its contact with <paramref name="other"/>.</summary>
		static Collision Contact(Collider self, Collider other)
		{
			Vector3 centre = self.transform.position, point = other.ClosestPoint(centre);
			Vector3 normal = (centre - point).normalized;
			if (normal == Vector3.zero) normal = (centre - other.transform.position).normalized;
			return new Collision
			{
				collider = other,
				rigidbody = other.attachedRigidbody,
				contacts = new[] { new ContactPoint { point = point, normal = normal } },
				relativeVelocity = Velocity(other) - Velocity(self)
			};
		}

		/// <summary>Moves the bodies, then tells each pair of colliders that starts to touch.</summary>
		internal static void Step()
		{
			foreach (Rigidbody r in Engine.Active<Rigidbody>())
				if (!r.isKinematic) r.transform.position += r.velocity * Time.deltaTime;

			List<Collider> cols = Engine.Active<Collider>();
			var touching = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					if (a.attachedRigidbody == b.attachedRigidbody || !Overlap(a, b))
						continue;
					touching.Add((a, b));
					if (s_touching.Contains((a, b)))
						continue;
					// Only the Enter messages are sent, on the first step a pair overlaps; Unity
					// also sends the Stay and Exit messages, which this stub never does.
					if (a.isTrigger || b.isTrigger)
					{
						a.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
						b.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
					}
					else
					{
						a.SendMessage("OnCollisionEnter", Contact(a, b), SendMessageOptions.DontRequireReceiver);
						b.SendMessage("OnCollisionEnter", Contact(b, a), SendMessageOptions.DontRequireReceiver);
					}
				}
			s_touching = touching;
		}

		internal static void Reset() => s_touching.Clear();
	}
}
