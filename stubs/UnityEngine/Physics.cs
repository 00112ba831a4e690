// Stand-in for UnityEngine's physics: box, sphere, capsule and mesh colliders taken as world-space
// boxes, layer masks, Raycast, CheckSphere, OverlapSphere, and Simulate, which moves each
// Rigidbody by its velocity and raises OnTriggerEnter / OnCollisionEnter (and Exit) for pairs that
// start (or stop) overlapping where one side has a Rigidbody.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal bool enabledValue = true;
		public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
		public bool isTrigger;
		public PhysicMaterial material;
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
		// The collider's extent in its own space; every shape is taken as this box.
		internal virtual Bounds LocalBox => new Bounds(Vector3.zero, Vector3.one);
		public Bounds bounds
		{
			get
			{
				Bounds local = LocalBox;
				// The world box around the transformed local box: its centre, and its extents summed
				// from the three transformed half-axes.
				Vector3 scale = transform.lossyScale, e = Vector3.Scale(scale, local.extents);
				Quaternion rotation = transform.rotation;
				Vector3 x = rotation * new Vector3(e.x, 0f, 0f), y = rotation * new Vector3(0f, e.y, 0f), z = rotation * new Vector3(0f, 0f, e.z);
				Vector3 extents = new Vector3(Mathf.Abs(x.x) + Mathf.Abs(y.x) + Mathf.Abs(z.x), Mathf.Abs(x.y) + Mathf.Abs(y.y) + Mathf.Abs(z.y), Mathf.Abs(x.z) + Mathf.Abs(y.z) + Mathf.Abs(z.z));
				return new Bounds(transform.position + rotation * Vector3.Scale(scale, local.center), extents * 2f);
			}
		}
		public Vector3 ClosestPoint(Vector3 position) => bounds.ClosestPoint(position);
		internal bool Live => !destroyed && enabledValue && gameObject.activeInHierarchy;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Bounds LocalBox => new Bounds(center, size);
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Bounds LocalBox => new Bounds(center, Vector3.one * radius * 2f);
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;
		internal override Bounds LocalBox
		{
			get
			{
				Vector3 s = Vector3.one * radius * 2f;
				s[direction] = Mathf.Max(height, radius * 2f);
				return new Bounds(center, s);
			}
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		public bool convex;
		internal override Bounds LocalBox => sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
	}

	public class PhysicMaterial : Object { }

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f;
		public Vector3 centerOfMass;
		/// <summary>
		/// Simulate never reads drag, angularVelocity, centerOfMass or detectCollisions; Unity
		/// damps velocity by drag, spins bodies by angular velocity and skips collisions when
		/// detectCollisions is false.
		/// </summary>
		public float drag;
		public bool detectCollisions = true;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
		/// <summary>
		/// Changes velocity at once; Unity gathers forces and applies them in the next physics
		/// step.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			velocity += mode == ForceMode.Impulse ? force / mass : mode == ForceMode.VelocityChange ? force : force * Time.fixedDeltaTime / (mode == ForceMode.Force ? mass : 1f);
		}
		public void AddExplosionForce(float force, Vector3 position, float radius) => AddExplosionForce(force, position, radius, 0f);
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwards)
		{
			Vector3 d = transform.position - position;
			float falloff = radius > 0f ? Mathf.Clamp01(1f - d.magnitude / radius) : 1f;
			// The upwards value is added to the direction here; in Unity it lowers the explosion's
			// apparent position instead.
			AddForce((d.normalized + Vector3.up * upwards).normalized * force * falloff, ForceMode.Force);
		}
		/// <summary>
		/// Moves the transform at once, where Unity moves the body in the next physics step.
		/// </summary>
		public void MovePosition(Vector3 p) => transform.position = p;
		public void MoveRotation(Quaternion r) => transform.rotation = r;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Transform transform => collider?.transform;
		public Rigidbody rigidbody => collider?.attachedRigidbody;
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		/// <summary>
		/// Contact normals stay zero here; Unity fills them in.
		/// </summary>
		internal Collision(Collider other, Vector3 point) { collider = other; contacts = new[] { new ContactPoint { point = point } }; }
		public Collider collider { get; }
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		public Rigidbody rigidbody => collider.attachedRigidbody;
		public ContactPoint[] contacts { get; }
		/// <summary>
		/// Always zero here; Unity gives the real relative velocity.
		/// </summary>
		public Vector3 relativeVelocity => Vector3.zero;
	}

	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
		/// <summary>
		/// NameToLayer always gives -1 and GetMask always 0, whatever the names; Unity looks them
		/// up in the project's layers.
		/// </summary>
		public static int NameToLayer(string name) => -1;
		public static int GetMask(params string[] names) => 0;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public static bool autoSimulation = true;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		private static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void ResetState()
		{
			autoSimulation = true;
			touching.Clear();
		}

		internal static void Forget(Collider c) => touching.RemoveWhere(p => p.Item1 == (object)c || p.Item2 == (object)c);

		private static IEnumerable<Collider> Colliders(int mask) =>
			Engine.LiveComponents(typeof(Collider)).Cast<Collider>().Where(c => c.enabledValue && (mask & (1 << c.gameObject.layer)) != 0);

		public static bool Raycast(Vector3 origin, Vector3 direction) => Raycast(origin, direction, out RaycastHit _, float.PositiveInfinity, DefaultRaycastLayers);
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, out RaycastHit _, maxDistance, DefaultRaycastLayers);
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Raycast(origin, direction, out RaycastHit _, maxDistance, layerMask);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			Vector3 dir = direction.normalized;
			float best = maxDistance;
			// Triggers are always skipped; Unity's raycast hits triggers by default.
			foreach (Collider c in Colliders(layerMask).Where(c => !c.isTrigger))
			{
				// As in Unity, a collider the ray starts inside is not detected.
				Bounds box = c.bounds;
				if (!box.Contains(origin) && RayBox(origin, dir, box, out float d) && d <= best)
				{
					best = d;
					// The normal is the reversed ray, not the surface normal Unity gives.
					hitInfo = new RaycastHit { collider = c, distance = d, point = origin + dir * d, normal = -dir };
				}
			}
			return hitInfo.collider != null;
		}

		private static bool RayBox(Vector3 o, Vector3 d, Bounds b, out float distance)
		{
			float tmin = 0f, tmax = float.PositiveInfinity;
			Vector3 min = b.min, max = b.max;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < min[i] || o[i] > max[i]) { distance = 0f; return false; }
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			distance = tmin;
			return tmin <= tmax;
		}

		private static bool SphereTouches(Bounds b, Vector3 p, float r) => (b.ClosestPoint(p) - p).sqrMagnitude <= r * r;

		public static bool CheckSphere(Vector3 position, float radius) => CheckSphere(position, radius, DefaultRaycastLayers);
		public static bool CheckSphere(Vector3 position, float radius, int layerMask) => Colliders(layerMask).Any(c => SphereTouches(c.bounds, position, radius));
		public static Collider[] OverlapSphere(Vector3 position, float radius) => OverlapSphere(position, radius, DefaultRaycastLayers);
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
			Colliders(layerMask).Where(c => SphereTouches(c.bounds, position, radius)).ToArray();

		public static void Simulate(float step)
		{
			Collider[] all = Colliders(~0).ToArray();
			Rigidbody[] bodies = all.Select(c => c.attachedRigidbody).ToArray();
			foreach (Rigidbody body in bodies.Where(r => r != null).Distinct())
			{
				if (!body.isKinematic && body.useGravity) body.velocity += gravity * step;
				if (!body.isKinematic || body.velocity != Vector3.zero) body.transform.position += body.velocity * step;
			}
			Bounds[] boxes = all.Select(c => c.bounds).ToArray();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					if (ra == null && rb == null || ra == rb || !boxes[i].Intersects(boxes[j])) continue;
					if (!a.isTrigger && !b.isTrigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
					(Collider, Collider) pair = a.id < b.id ? (a, b) : (b, a);
					now.Add(pair);
					if (!touching.Contains(pair)) Contact(a, b, boxes[i], boxes[j], "Enter");
				}
			foreach ((Collider, Collider) gone in touching.Where(p => !now.Contains(p)).ToArray())
				if (gone.Item1.Live && gone.Item2.Live) Contact(gone.Item1, gone.Item2, gone.Item1.bounds, gone.Item2.bounds, "Exit");
			touching.Clear();
			touching.UnionWith(now);
		}

		private static void Contact(Collider a, Collider b, Bounds ba, Bounds bb, string phase)
		{
			Vector3 point = ba.ClosestPoint(bb.center);
			bool trigger = a.isTrigger || b.isTrigger;
			foreach ((Collider self, Collider other) in new[] { (a, b), (b, a) })
			{
				if (!self.Live) continue;
				HashSet<GameObject> receivers = new HashSet<GameObject> { self.gameObject };
				Rigidbody body = self.attachedRigidbody;
				if (body != null) receivers.Add(body.gameObject);
				foreach (GameObject go in receivers)
					foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
						if (mb.isActiveAndEnabled)
							Engine.Call(mb, (trigger ? "OnTrigger" : "OnCollision") + phase, trigger ? (object)other : new Collision(other, point));
			}
		}
	}
}
