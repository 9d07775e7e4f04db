// Engine stand-in (Unity): plain physics: rigidbodies integrate velocity, box colliders overlap into trigger and collision messages, rays hit the nearest box.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1;
		public float drag;
		public float angularDrag = 0.05f;
		public RigidbodyConstraints constraints;
		public Vector3 centerOfMass;
		Vector3 force, torque;

		public void AddForce(Vector3 f) { force += f / mass; }
		public void AddTorque(Vector3 t) { torque += t / mass; }

		/// <summary>
		/// No gravity is added to the velocity here, unlike Unity, where a rigidbody falls under
		/// gravity by default.
		/// </summary>
		internal void Integrate(float dt)
		{
			velocity += force * dt;
			angularVelocity += torque * dt;
			force = torque = Vector3.zero;
			velocity *= Mathf.Clamp01(1 - drag * dt);
			angularVelocity *= Mathf.Clamp01(1 - angularDrag * dt);
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
			if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) angularVelocity.x = 0;
			if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) angularVelocity.y = 0;
			if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) angularVelocity.z = 0;
			transform.position += velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 1e-6f) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	public class PhysicMaterial : Object
	{
		public PhysicMaterial() { }
		public PhysicMaterial(string name) { this.name = name; }
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 min { get { return center - size / 2; } }
		public Vector3 max { get { return center + size / 2; } }
		public bool Contains(Vector3 p) { Vector3 a = min, b = max; return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z; }
		public bool Intersects(Bounds o) { Vector3 a = min, b = max, c = o.min, d = o.max; return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z; }
	}

	/// <summary>An axis-aligned box in world space.</summary>
	public class Collider : Component
	{
		bool _enabled = true;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public bool isTrigger;
		public PhysicMaterial sharedMaterial;

		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }

		public Bounds bounds
		{
			get
			{
				Vector3 c = transform.TransformPoint(LocalCenter), s = Vector3.Scale(LocalSize, transform.lossyScale);
				// The box turned with the object, boxed again along the world axes.
				Vector3 r = transform.rotation * Vector3.right * s.x, u = transform.rotation * Vector3.up * s.y, f = transform.rotation * Vector3.forward * s.z;
				Vector3 size = new Vector3(Math.Abs(r.x) + Math.Abs(u.x) + Math.Abs(f.x), Math.Abs(r.y) + Math.Abs(u.y) + Math.Abs(f.y), Math.Abs(r.z) + Math.Abs(u.z) + Math.Abs(f.z));
				return new Bounds(c, size);
			}
		}

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		internal bool Live { get { return _enabled && !destroyed && gameObject.activeInHierarchy && !gameObject.isPrefab; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	/// <summary>A wheel: motorTorque pushes its rigidbody forward, steerAngle turns it, rpm follows the speed.</summary>
	public class WheelCollider : Collider
	{
		public float radius = 0.5f;
		public float motorTorque;
		public float brakeTorque;
		public float steerAngle;
		public float rpm { get; private set; }

		/// <summary>
		/// The wheel pushes, brakes and turns its body whether or not it touches anything, and has
		/// no suspension or tyre friction, unlike Unity, where a wheel applies torque only while it
		/// is grounded.
		/// </summary>
		internal void Drive(float dt)
		{
			Rigidbody body = attachedRigidbody;
			if (body == null) return;
			Transform car = body.transform;
			float speed = Vector3.Dot(body.velocity, car.forward);
			Vector3 along = Quaternion.AngleAxis(steerAngle, car.up) * car.forward;
			body.velocity += along * (motorTorque / Math.Max(radius, 0.01f) / Math.Max(body.mass, 0.01f) * dt);
			// The brake takes speed off along the car's forward axis, down to a stop and never past it.
			float rolling = Vector3.Dot(body.velocity, car.forward);
			float braked = Math.Min(Math.Abs(rolling), brakeTorque / Math.Max(radius, 0.01f) / Math.Max(body.mass, 0.01f) * dt);
			body.velocity -= car.forward * (Math.Sign(rolling) * braked);
			// Turning: a wheelbase of about 2.5 m.
			if (steerAngle != 0)
			{
				Quaternion turn = Quaternion.AngleAxis(speed * (float)Math.Tan(steerAngle * Mathf.Deg2Rad) / 2.5f * dt * Mathf.Rad2Deg / 2, car.up);
				car.rotation = turn * car.rotation;
				body.velocity = turn * body.velocity;
			}
			rpm = Vector3.Dot(body.velocity, car.forward) / (2 * Mathf.PI * Math.Max(radius, 0.01f)) * 60;
		}
	}

	public struct ContactPoint
	{
		public Collider otherCollider;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
	}

	public struct Ray
	{
		public Vector3 origin;
		Vector3 _direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; _direction = direction.normalized; }
		public Vector3 direction { get { return _direction; } set { _direction = value.normalized; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
		internal static void Reset() { touching.Clear(); }

		static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.objects)
				foreach (Component c in go.components)
					if (c is Collider && ((Collider)c).Live) list.Add((Collider)c);
			return list;
		}

		/// <summary>One fixed step: wheels, rigidbodies, then overlaps into messages.</summary>
		internal static void Step(float dt)
		{
			List<Collider> colliders = LiveColliders();
			foreach (Collider c in colliders) if (c is WheelCollider) ((WheelCollider)c).Drive(dt);
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is Rigidbody && !c.destroyed) ((Rigidbody)c).Integrate(dt);
			colliders = LiveColliders();
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			Bounds[] boxes = colliders.ConvertAll(c => c.bounds).ToArray();
			Rigidbody[] bodies = colliders.ConvertAll(c => c.attachedRigidbody).ToArray();
			// Overlapping solid colliders are only reported and never pushed apart in this stub,
			// unlike Unity, which resolves contact between non-trigger colliders.
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					if (bodies[i] == null && bodies[j] == null) continue;
					if (bodies[i] == bodies[j]) continue;
					if (colliders[i] is WheelCollider || colliders[j] is WheelCollider) continue;
					if (!boxes[i].Intersects(boxes[j])) continue;
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(colliders[i], colliders[j]);
					now.Add(pair);
					if (!touching.Contains(pair)) Enter(colliders[i], colliders[j]);
				}
			// Only trigger pairs get an exit message here. No OnCollisionExit, OnCollisionStay or
			// OnTriggerStay is ever sent, unlike Unity, which sends all of them.
			foreach (var pair in touching)
				if (!now.Contains(pair) && (pair.Key.isTrigger || pair.Value.isTrigger) && pair.Key.Live && pair.Value.Live)
				{
					Send(pair.Key, "OnTriggerExit", pair.Value);
					Send(pair.Value, "OnTriggerExit", pair.Key);
				}
			touching = now;
		}

		static void Enter(Collider a, Collider b)
		{
			if (a.isTrigger || b.isTrigger)
			{
				Send(a, "OnTriggerEnter", b);
				Send(b, "OnTriggerEnter", a);
				return;
			}
			Send(a, "OnCollisionEnter", Hit(b));
			Send(b, "OnCollisionEnter", Hit(a));
		}

		static Collision Hit(Collider other)
		{
			return new Collision { collider = other, contacts = new[] { new ContactPoint { otherCollider = other } } };
		}

		// To the collider's object, and to its rigidbody's object when that is another.
		static void Send(Collider c, string message, object arg)
		{
			if (c.destroyed) return;
			c.gameObject.SendMessage(message, arg);
			Rigidbody r = c.attachedRigidbody;
			if (r != null && r.gameObject != c.gameObject) r.gameObject.SendMessage(message, arg);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance = float.PositiveInfinity)
		{
			hit = new RaycastHit();
			Vector3 dir = direction.normalized;
			float best = distance;
			bool found = false;
			foreach (Collider c in LiveColliders())
			{
				if (c is WheelCollider) continue;
				float d;
				// The ray is tested against the collider's world-axis bounding box, not its turned
				// shape, so a rotated box can be hit in its empty corners, unlike Unity.
				if (Slab(c.bounds, origin, dir, out d) && d <= best)
				{
					best = d;
					found = true;
					hit.collider = c;
				}
			}
			return found;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance = float.PositiveInfinity) { return Raycast(ray.origin, ray.direction, out hit, distance); }

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit) { return Raycast(start, end - start, out hit, (end - start).magnitude); }

		// Entry distance of a ray into a box; a ray that starts inside the box does not hit it.
		static bool Slab(Bounds b, Vector3 o, Vector3 d, out float t)
		{
			t = 0;
			if (b.Contains(o)) return false;
			float tmin = 0, tmax = float.PositiveInfinity;
			Vector3 min = b.min, max = b.max;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < min[i] || o[i] > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				tmin = Math.Max(tmin, t1);
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			t = tmin;
			return true;
		}
	}
}
