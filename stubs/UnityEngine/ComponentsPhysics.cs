// Stand-in for Unity's physics (engine stand-in): colliders with world AABBs, CharacterController and Rigidbody over a ground plane at y = 0, and a plain overlap test that sends OnTriggerEnter / OnCollisionEnter.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public class Collision
	{
		internal Collision(Collider other)
		{
			collider = other;
		}

		public Collider collider { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public class Collider : Component
	{
		static int ids;
		internal int id = ++ids;
		public bool enabled = true;
		public bool isTrigger;

		public Bounds bounds { get { return World(); } }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null)
						return r;
				}
				return null;
			}
		}

		internal virtual Bounds World()
		{
			return new Bounds(transform.position, Vector3.zero);
		}

		/// <summary>
		/// Unlike Unity, which tests the collider's real shape, this tests the ray against the
		/// world AABB. Spheres and capsules are hit as boxes.
		/// </summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			if (!enabled)
				return false;
			Bounds b = bounds;
			Vector3 lo = b.min, hi = b.max, o = ray.origin, d = ray.direction;
			float near = 0f, far = distance;
			for (int k = 0; k < 3; k++)
			{
				float oo = Physics.C(o, k), dd = Physics.C(d, k), l = Physics.C(lo, k), h = Physics.C(hi, k);
				if (Math.Abs(dd) < 1e-8f)
				{
					if (oo < l || oo > h)
						return false;
					continue;
				}
				float a = (l - oo) / dd, c = (h - oo) / dd;
				near = Math.Max(near, Math.Min(a, c));
				far = Math.Min(far, Math.Max(a, c));
				if (near > far)
					return false;
			}
			hitInfo.collider = this;
			hitInfo.distance = near;
			hitInfo.point = o + d * near;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Bounds World()
		{
			return Physics.Box(transform, center, size);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override Bounds World()
		{
			Vector3 s = transform.lossyScale;
			float m = Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * radius * m));
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;

		internal override Bounds World()
		{
			float d = 2f * radius, l = Math.Max(height, d);
			return Physics.Box(transform, center, new Vector3(d, l, d));
		}
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		bool grounded;

		public bool isGrounded { get { return grounded; } }

		/// <summary>
		/// Unlike Unity, this ignores every collider and only clamps to a ground plane at y = 0.
		/// For example, a body at y 0.5 moved by (0, -2, 0) stops at y 0 with Below.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 p = transform.position + motion;
			grounded = p.y <= 0f;
			if (grounded)
				p.y = 0f;
			transform.position = p;
			return grounded ? CollisionFlags.Below : CollisionFlags.None;
		}

		public bool SimpleMove(Vector3 speed)
		{
			Move(new Vector3(speed.x, 0f, speed.z) * Time.deltaTime);
			return grounded;
		}

		internal override Bounds World()
		{
			Vector3 s = transform.lossyScale;
			float d = 2f * radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
			return new Bounds(transform.TransformPoint(center), new Vector3(d, Math.Max(height * Math.Abs(s.y), d), d));
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public bool useGravity = true;
		public bool isKinematic;

		public void AddForce(Vector3 force)
		{
			velocity = velocity + force * (Time.fixedDeltaTime / mass);
		}

		/// <summary>
		/// Unlike Unity, no collisions stop the body here. The only floor is an implicit plane at y
		/// = 0, which sets velocity to zero when it is crossed from above.
		/// </summary>
		internal override void EngineUpdate(float deltaTime)
		{
			if (isKinematic)
				return;
			if (useGravity)
				velocity = velocity + Physics.gravity * deltaTime;
			Vector3 p = transform.position, q = p + velocity * deltaTime;
			if (q.y < 0f && p.y >= 0f)
			{
				q.y = 0f;
				velocity = Vector3.zero;
			}
			transform.position = q;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static HashSet<long> touching = new HashSet<long>();

		internal static float C(Vector3 v, int k)
		{
			return k == 0 ? v.x : k == 1 ? v.y : v.z;
		}

		internal static Bounds Box(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 s = t.lossyScale;
			Quaternion q = t.rotation;
			Vector3 a = q * new Vector3(size.x * s.x * 0.5f, 0f, 0f), b = q * new Vector3(0f, size.y * s.y * 0.5f, 0f), c = q * new Vector3(0f, 0f, size.z * s.z * 0.5f);
			Vector3 e = new Vector3(Math.Abs(a.x) + Math.Abs(b.x) + Math.Abs(c.x), Math.Abs(a.y) + Math.Abs(b.y) + Math.Abs(c.y), Math.Abs(a.z) + Math.Abs(b.z) + Math.Abs(c.z));
			return new Bounds(t.TransformPoint(center), e * 2f);
		}

		/// <summary>
		/// Unlike Unity, overlap is AABB against AABB here, and only the Enter messages are sent.
		/// There is no Stay or Exit and no push-apart.
		/// </summary>
		internal static void EngineStep()
		{
			List<Collider> all = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				if (c.enabled)
					all.Add(c);
			}
			int n = all.Count;
			Vector3[] lo = new Vector3[n], hi = new Vector3[n];
			Rigidbody[] rb = new Rigidbody[n];
			bool[] dyn = new bool[n];
			for (int i = 0; i < n; i++)
			{
				Bounds b = all[i].bounds;
				lo[i] = b.min;
				hi[i] = b.max;
				rb[i] = all[i].attachedRigidbody;
				dyn[i] = rb[i] != null || all[i] is CharacterController;
			}
			HashSet<long> now = new HashSet<long>();
			List<Collider> enter = new List<Collider>();
			for (int i = 0; i < n; i++)
			{
				if (!dyn[i])
					continue;
				for (int j = 0; j < n; j++)
				{
					if (j == i || (dyn[j] && j < i) || all[i].gameObject == all[j].gameObject || (rb[i] != null && rb[i] == rb[j]))
						continue;
					bool trigger = all[i].isTrigger || all[j].isTrigger;
					if (!trigger && !Pushes(rb[i]) && !Pushes(rb[j]))
						continue;
					if (lo[i].x > hi[j].x || lo[j].x > hi[i].x || lo[i].y > hi[j].y || lo[j].y > hi[i].y || lo[i].z > hi[j].z || lo[j].z > hi[i].z)
						continue;
					int a = Math.Min(all[i].id, all[j].id), z = Math.Max(all[i].id, all[j].id);
					long key = ((long)a << 32) | (uint)z;
					if (now.Add(key) && !touching.Contains(key))
					{
						enter.Add(all[i]);
						enter.Add(all[j]);
					}
				}
			}
			touching = now;
			for (int i = 0; i < enter.Count; i += 2)
			{
				bool trigger = enter[i].isTrigger || enter[i + 1].isTrigger;
				Send(enter[i], enter[i + 1], trigger);
				Send(enter[i + 1], enter[i], trigger);
			}
		}

		static bool Pushes(Rigidbody r)
		{
			return r != null && !r.isKinematic;
		}

		static void Send(Collider to, Collider other, bool trigger)
		{
			if (to == null || other == null || !to.gameObject.activeInHierarchy)
				return;
			if (trigger)
				to.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
			else
				to.gameObject.SendMessage("OnCollisionEnter", new Collision(other), SendMessageOptions.DontRequireReceiver);
		}
	}
}
