// Stand-in for Unity's Rigidbody, colliders, Collision, RaycastHit and Physics (plain AABB overlap; the only collision response: a falling body
// rests on a solid collider that has no Rigidbody).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Simulate moves each live Rigidbody by Time.fixedDeltaTime, then pairs live colliders whose
	/// world boxes overlap. It compares these pairs with those kept from the last step to send
	/// Exit, Enter and Stay messages, and raycasts test the same boxes.
	/// </summary>
	[Flags]
	public enum RigidbodyConstraints
	{
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float drag;
		public float angularDrag = 0.05f;
		public RigidbodyConstraints constraints;

		private bool _hasMovePos, _hasMoveRot;
		private Vector3 _movePos;
		private Quaternion _moveRot;

		public void MovePosition(Vector3 position) { _movePos = position; _hasMovePos = true; }
		public void MoveRotation(Quaternion rot) { _moveRot = rot; _hasMoveRot = true; }

		private bool Has(RigidbodyConstraints c) { return (constraints & c) != 0; }

		private Vector3 Mask(Vector3 v, RigidbodyConstraints x, RigidbodyConstraints y, RigidbodyConstraints z)
		{
			return new Vector3(Has(x) ? 0f : v.x, Has(y) ? 0f : v.y, Has(z) ? 0f : v.z);
		}

		internal void Step(float dt)
		{
			Transform t = transform;
			if (_hasMovePos) { t.position = _movePos; _hasMovePos = false; }
			if (_hasMoveRot) { t.rotation = _moveRot; _hasMoveRot = false; }
			if (isKinematic) return;
			Vector3 v = velocity;
			if (useGravity) v += Physics.gravity * dt;
			v *= Mathf.Clamp01(1f - drag * dt);
			velocity = Mask(v, RigidbodyConstraints.FreezePositionX, RigidbodyConstraints.FreezePositionY, RigidbodyConstraints.FreezePositionZ);

			Vector3 w = angularVelocity * Mathf.Clamp01(1f - angularDrag * dt);
			angularVelocity = Mask(w, RigidbodyConstraints.FreezeRotationX, RigidbodyConstraints.FreezeRotationY, RigidbodyConstraints.FreezeRotationZ);

			t.position += velocity * dt;
			float speed = angularVelocity.magnitude;
			if (speed > 0f)
				t.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, angularVelocity / speed) * t.rotation;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		// World axis-aligned box around a local box of the given centre and size.
		internal Bounds WorldBox(Vector3 center, Vector3 size)
		{
			Transform t = transform;
			Vector3 s = t.lossyScale;
			Vector3 e = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) * 0.5f;
			Quaternion r = t.rotation;
			Vector3 ax = r * new Vector3(e.x, 0f, 0f), ay = r * new Vector3(0f, e.y, 0f), az = r * new Vector3(0f, 0f, e.z);
			Vector3 ext = new Vector3(
				Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
				Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
				Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
			return new Bounds(t.TransformPoint(center), ext * 2f);
		}

		public virtual Bounds bounds { get { return WorldBox(Vector3.zero, Vector3.one); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds { get { return WorldBox(center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		/// <summary>
		/// A sphere is bounded by a cube whose side is twice the radius times the largest absolute
		/// axis scale. Raycasts and overlap checks test that cube, so, unlike Unity, they can
		/// register hits near its corners, outside the sphere.
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
				return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * r));
			}
		}
	}

	public class Collision
	{
		internal Collision(Collider other)
		{
			collider = other;
		}

		public Collider collider { get; private set; }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}

	public struct RaycastHit
	{
		public float distance { get; set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, maxDistance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default(RaycastHit);
			float len = direction.magnitude;
			if (len <= 0f) return false;
			Vector3 dir = direction / len;
			bool found = false;
			float best = maxDistance;
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t;
				if (!RayBox(origin, dir, c.bounds, out t) || t > best) continue;
				best = t;
				found = true;
				hitInfo = new RaycastHit { distance = t, collider = c };
			}
			return found;
		}

		// Slab test; a ray starting inside a box does not hit it, as in Unity.
		private static bool RayBox(Vector3 o, Vector3 d, Bounds b, out float hitT)
		{
			float[] O = { o.x, o.y, o.z }, D = { d.x, d.y, d.z }, lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
			float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
			int axis = -1;
			hitT = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(D[i]) < 1e-9f)
				{
					if (O[i] < lo[i] || O[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - O[i]) / D[i], t2 = (hi[i] - O[i]) / D[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tNear) { tNear = t1; axis = i; }
				tFar = Math.Min(tFar, t2);
				if (tNear > tFar) return false;
			}
			if (axis < 0 || tNear < 0f) return false;
			hitT = tNear;
			return true;
		}

		private struct Pair
		{
			public Collider A, B;
			public bool Trigger;
		}

		private static Dictionary<long, Pair> touching = new Dictionary<long, Pair>();

		private static bool Live(Collider c)
		{
			return c != null && c.IsAlive && c.enabled && c.gameObject.activeInHierarchy;
		}

		private static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
		}

		private static void Tell(Collider self, Collider other, string message, bool trigger)
		{
			object arg = trigger ? (object)other : new Collision(other);
			GameObject go = self.gameObject;
			Engine.Send(go, message, arg);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && body.gameObject != go)
				Engine.Send(body.gameObject, message, arg);
		}

		// a body falling under gravity onto a collider without a Rigidbody stops on top of it
		private static void Rest(Collider c, Collider ground)
		{
			Rigidbody b = c.attachedRigidbody;
			if (b == null || b.isKinematic || !b.useGravity || ground.attachedRigidbody != null || b.velocity.y > 0f) return;
			b.velocity = Vector3.zero;
			b.transform.position += Vector3.up * (ground.bounds.max.y - c.bounds.min.y);
		}

		private static void Both(Pair p, string phase)
		{
			string m = (p.Trigger ? "OnTrigger" : "OnCollision") + phase;
			if (Live(p.A) && Live(p.B)) Tell(p.A, p.B, m, p.Trigger);
			if (Live(p.A) && Live(p.B)) Tell(p.B, p.A, m, p.Trigger);
		}

		internal static void Simulate()
		{
			float dt = Time.fixedDeltaTime;
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
				if (body.IsAlive) body.Step(dt);

			List<Collider> cols = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (Live(c)) cols.Add(c);
			cols.Sort((x, y) => x.GetInstanceID().CompareTo(y.GetInstanceID()));

			Bounds[] box = new Bounds[cols.Count];
			Rigidbody[] rb = new Rigidbody[cols.Count];
			for (int i = 0; i < cols.Count; i++) { box[i] = cols[i].bounds; rb[i] = cols[i].attachedRigidbody; }

			Dictionary<long, Pair> now = new Dictionary<long, Pair>();
			List<Pair> entered = new List<Pair>(), stayed = new List<Pair>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					if (rb[i] == null && rb[j] == null) continue;
					if (rb[i] != null && rb[i] == rb[j]) continue;
					bool trigger = cols[i].isTrigger || cols[j].isTrigger;
					bool dynamic = (rb[i] != null && !rb[i].isKinematic) || (rb[j] != null && !rb[j].isKinematic);
					if (!trigger && !dynamic) continue;
					if (!Overlap(box[i], box[j])) continue;
					long key = ((long)cols[i].GetInstanceID() << 32) ^ (uint)cols[j].GetInstanceID();
					Pair p = new Pair { A = cols[i], B = cols[j], Trigger = trigger };
					now[key] = p;
					Pair old;
					if (touching.TryGetValue(key, out old) && old.Trigger == trigger) stayed.Add(p);
					else entered.Add(p);
				}

			List<Pair> exited = new List<Pair>();
			foreach (KeyValuePair<long, Pair> kv in touching)
			{
				Pair p;
				if (!now.TryGetValue(kv.Key, out p) || p.Trigger != kv.Value.Trigger) exited.Add(kv.Value);
			}
			touching = now;
			foreach (Pair p in now.Values)
				if (!p.Trigger) { Rest(p.A, p.B); Rest(p.B, p.A); }

			foreach (Pair p in exited) Both(p, "Exit");
			foreach (Pair p in entered) Both(p, "Enter");
			foreach (Pair p in stayed) Both(p, "Stay");
		}
	}
}
