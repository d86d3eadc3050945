// Stand-in for Unity's engine: colliders, bodies, the character controller, the navmesh agent and the
// physics queries, computed over the colliders' world bounds. Contacts are delivered by the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.gameObject.rigidbody; if (r) return r; } return null; }
		}
		internal virtual Vector3 Size { get { return Vector3.one; } }
		internal virtual Vector3 Center { get { return Vector3.zero; } }
		public Bounds bounds
		{
			get
			{
				// A rotated box spans, along each world axis, the sum of its rotated half sizes.
				Vector3 s = Vector3.Scale(transform.lossyScale, Size);
				Quaternion q = transform.rotation;
				Vector3 x = q * new Vector3(s.x, 0, 0), y = q * new Vector3(0, s.y, 0), z = q * new Vector3(0, 0, s.z);
				Vector3 size = new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
				return new Bounds(transform.position + q * Vector3.Scale(transform.lossyScale, Center), size);
			}
		}
	}
	public class BoxCollider : Collider { }
	/// <summary>
	/// Bounds here are a unit box scaled and turned with the transform, whatever the mesh, since
	/// only Size and Center shape a collider.
	/// </summary>
	public class MeshCollider : Collider { public bool convex { get; set; } }
	/// <summary>
	/// A fixed 1 by 2 by 1 box before scaling, unlike Unity's capsule, whose radius, height and
	/// direction shape it.
	/// </summary>
	public class CapsuleCollider : Collider { internal override Vector3 Size { get { return new Vector3(1, 2, 1); } } }
	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		internal override Vector3 Size { get { return Vector3.one * radius * 2; } }
	}

	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class CharacterController : Collider
	{
		Vector3 m_velocity;
		bool grounded;
		public float height { get; set; } = 2f;
		public Vector3 center { get; set; }
		internal float radius = 0.5f;
		internal override Vector3 Size { get { return new Vector3(radius * 2, height, radius * 2); } }
		internal override Vector3 Center { get { return center; } }
		public bool isGrounded { get { return grounded; } }
		public Vector3 velocity { get { return m_velocity; } }
		// Moves one world axis at a time, stopped where a solid collider (not its own) begins; what it ran into
		// hears of it through OnControllerColliderHit. Grounded while a collider lies just under its feet.
		public CollisionFlags Move(Vector3 motion)
		{
			if (!enabled) return CollisionFlags.None;
			Vector3 start = transform.position;
			Collider[] solid = Physics.Colliders(-1).Where(c => !c.isTrigger && !c.transform.IsChildOf(transform)).ToArray();
			List<Collider> hits = new List<Collider>();
			CollisionFlags flags = Step(0, motion.x, solid, hits, CollisionFlags.Sides) | Step(2, motion.z, solid, hits, CollisionFlags.Sides)
				| Step(1, motion.y, solid, hits, motion.y > 0 ? CollisionFlags.Above : CollisionFlags.Below);
			m_velocity = Time.deltaTime > 0 ? (transform.position - start) / Time.deltaTime : Vector3.zero;
			float[] min = Coords(bounds.min), max = Coords(bounds.max);
			grounded = solid.Any(c =>
			{
				float[] cmin = Coords(c.bounds.min), cmax = Coords(c.bounds.max);
				return Across(0, min, max, cmin, cmax) && Across(2, min, max, cmin, cmax) && cmax[1] <= min[1] + Touch && cmax[1] >= min[1] - SkinWidth;
			});
			foreach (Collider c in hits)
				gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { hit = c, direction = motion.normalized }, SendMessageOptions.DontRequireReceiver);
			return flags;
		}

		const float Touch = 1e-3f, SkinWidth = 0.08f;
		static float[] Coords(Vector3 v) { return new[] { v.x, v.y, v.z }; }
		// The two boxes overlap across an axis by more than a touch.
		static bool Across(int axis, float[] min, float[] max, float[] cmin, float[] cmax) { return cmin[axis] < max[axis] - Touch && cmax[axis] > min[axis] + Touch; }
		CollisionFlags Step(int axis, float delta, Collider[] solid, List<Collider> hits, CollisionFlags flag)
		{
			if (delta == 0) return CollisionFlags.None;
			float[] min = Coords(bounds.min), max = Coords(bounds.max);
			float allowed = delta;
			Collider hit = null;
			foreach (Collider c in solid)
			{
				float[] cmin = Coords(c.bounds.min), cmax = Coords(c.bounds.max);
				if (!Across((axis + 1) % 3, min, max, cmin, cmax) || !Across((axis + 2) % 3, min, max, cmin, cmax)) continue;
				// Signed distance to the collider's near face; one already overlapped along the axis is not in the way.
				float gap = delta > 0 ? cmin[axis] - max[axis] : cmax[axis] - min[axis];
				if (delta > 0 ? gap < -Touch || gap >= allowed : gap > Touch || gap <= allowed) continue;
				allowed = delta > 0 ? Math.Max(0, gap) : Math.Min(0, gap);
				hit = c;
			}
			float[] step = new float[3];
			step[axis] = allowed;
			transform.position += new Vector3(step[0], step[1], step[2]);
			if (hit == null) return CollisionFlags.None;
			hits.Add(hit);
			return flag;
		}
	}

	public enum ForceMode { Force = 0, Impulse = 1 }
	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public RigidbodyConstraints constraints { get; set; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void WakeUp() { }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			velocity += force / mass * (mode == ForceMode.Impulse ? 1 : Time.fixedDeltaTime);
		}
		/// <summary>
		/// The position is ignored, so no torque arises, unlike Unity, where a force off the centre
		/// of mass also spins the body.
		/// </summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { AddForce(force, mode); }
		public void AddTorque(float x, float y, float z) { if (!isKinematic) angularVelocity += new Vector3(x, y, z) / mass * Time.fixedDeltaTime; }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			Vector3 d = transform.position - explosionPosition;
			if (d.magnitude > explosionRadius) return;
			// The upwards modifier is added to the direction here, while Unity instead treats the
			// explosion as centred that many units lower; Unity also measures from the collider's
			// surface rather than its position.
			AddForce((d.normalized + Vector3.up * upwardsModifier).normalized * explosionForce * (1 - d.magnitude / explosionRadius));
		}
	}

	public class Collision
	{
		internal Collision() { }
		internal GameObject other;
		internal Vector3 relative;
		public Vector3 relativeVelocity { get { return relative; } }
		public Rigidbody rigidbody { get { return other.rigidbody; } }
		public Transform transform { get { return other.transform; } }
	}

	public class ControllerColliderHit
	{
		internal ControllerColliderHit() { }
		internal Collider hit;
		internal Vector3 direction;
		public Collider collider { get { return hit; } }
		public Rigidbody rigidbody { get { return hit.attachedRigidbody; } }
		public Vector3 moveDirection { get { return direction; } }
	}

	public struct RaycastHit
	{
		Collider m_collider;
		float m_distance;
		Vector3 m_point;
		internal RaycastHit(Collider c, float d, Vector3 p) { m_collider = c; m_distance = d; m_point = p; }
		public Collider collider { get { return m_collider; } }
		public Transform transform { get { return m_collider == null ? null : m_collider.transform; } }
		public float distance { get { return m_distance; } }
		public Vector3 point { get { return m_point; } }
	}

	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 2);

		internal static IEnumerable<Collider> Colliders(int layerMask)
		{
			foreach (GameObject go in Scene.objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.components)
					if (c is Collider && !c.destroyed && ((Collider)c).enabled) yield return (Collider)c;
			}
		}

		// A ray hits the nearest collider whose bounds it enters; one that holds the origin is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = distance;
			bool any = false;
			foreach (Collider c in Colliders(layerMask))
			{
				Bounds b = c.bounds;
				if (b.Contains(origin)) continue;
				float t = b.Enter(origin, d);
				if (t >= 0 && t <= best) { best = t; any = true; hitInfo = new RaycastHit(c, t, origin + d * t); }
			}
			return any;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
		{
			return Colliders(layerMask).Where(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();
		}
	}

	public class NavMeshAgent : Behaviour
	{
		Vector3 m_destination;
		bool moving, stopped;
		public float speed { get; set; } = 3.5f;
		public float stoppingDistance { get; set; }
		public Vector3 destination { get { return m_destination; } set { SetDestination(value); } }
		public float remainingDistance { get { return moving || m_destination != Vector3.zero ? Vector3.Distance(Flat(transform.position), Flat(m_destination)) : 0; } }
		public bool SetDestination(Vector3 target) { m_destination = target; moving = true; return true; }
		// A stopped agent keeps its path but stands until Resume, whatever destination it is given.
		public void Stop() { stopped = true; }
		public void Resume() { stopped = false; }
		static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }
		// Walks straight to the destination at its speed until just within the stopping distance, as braking leaves it.
		internal override void Advance(float dt)
		{
			if (!enabled || !moving || stopped) return;
			Vector3 to = Flat(m_destination) - Flat(transform.position);
			float left = to.magnitude - Math.Max(0, stoppingDistance - 0.05f);
			if (left <= 0) return;
			float step = Math.Min(speed * Time.deltaTime, left);
			transform.position += to.normalized * step;
			if (to.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(to);
		}
	}
}
