// Stand-in for the Unity engine's physics and navigation: colliders as spheres, upright capsules and boxes; rigidbodies; triggers; raycasts; a straight-line nav agent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		static int count;
		[NonSerialized] internal readonly int id = ++count;
		public bool isTrigger;
		public bool enabled = true;
		public Vector3 center;
		/// <summary>Signed distance from a world point to the surface (negative inside).</summary>
		internal virtual float Distance(Vector3 p)
		{
			Vector3 a, b;
			float r;
			Segment(out a, out b, out r);
			return (p - new Vector3(a.x, Mathf.Clamp(p.y, a.y, b.y), a.z)).magnitude - r;
		}
		/// <summary>An upright segment and radius: the shape of spheres, capsules and controllers.</summary>
		internal virtual void Segment(out Vector3 low, out Vector3 high, out float radius)
		{
			low = high = transform.position + center;
			radius = 0f;
		}
		internal void Upright(float radius, float height, out Vector3 low, out Vector3 high)
		{
			Vector3 c = transform.position + center;
			float half = Mathf.Max(0f, height / 2f - radius);
			low = c - Vector3.up * half;
			high = c + Vector3.up * half;
		}
		internal Vector3 Normal(Vector3 p)
		{
			const float e = 1e-3f;
			return new Vector3(Distance(p + Vector3.right * e) - Distance(p - Vector3.right * e),
				Distance(p + Vector3.up * e) - Distance(p - Vector3.up * e),
				Distance(p + Vector3.forward * e) - Distance(p - Vector3.forward * e)).normalized;
		}
		/// <summary>A sphere around the whole shape, for skipping pairs that are far apart.</summary>
		internal void Bounds(out Vector3 middle, out float extent)
		{
			BoxCollider box = this as BoxCollider;
			if (box != null)
			{
				middle = transform.position + transform.rotation * center;
				extent = box.size.magnitude / 2;
				return;
			}
			Vector3 a, b;
			float r;
			Segment(out a, out b, out r);
			middle = (a + b) / 2;
			extent = (b - a).magnitude / 2 + r;
		}
		internal bool Solid { get { return !isTrigger && this is BoxCollider && GetComponent<Rigidbody>() == null; } }
		internal bool Moving { get { return GetComponent<Rigidbody>() != null || GetComponent<CharacterController>() != null; } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override void Segment(out Vector3 low, out Vector3 high, out float r)
		{
			// The radius ignores the transform's scale here; Unity scales it by the largest scale
			// axis.
			low = high = transform.position + center;
			r = radius;
		}
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2f;
		internal override void Segment(out Vector3 low, out Vector3 high, out float r)
		{
			// Capsules stay upright here whatever the transform's rotation, and ignore scale;
			// Unity orients them by their direction and the rotation.
			Upright(radius, height, out low, out high);
			r = radius;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		/// <summary>The box turns with its object, so a tilted box is a slope.</summary>
		internal override float Distance(Vector3 p)
		{
			// Box size here ignores the transform's scale, which Unity applies.
			Vector3 q = Quaternion.Inverse(transform.rotation) * (p - transform.position) - center;
			Vector3 d = new Vector3(Math.Abs(q.x) - size.x / 2, Math.Abs(q.y) - size.y / 2, Math.Abs(q.z) - size.z / 2);
			Vector3 outside = new Vector3(Mathf.Max(d.x, 0), Mathf.Max(d.y, 0), Mathf.Max(d.z, 0));
			return outside.magnitude + Mathf.Min(Mathf.Max(d.x, Mathf.Max(d.y, d.z)), 0f);
		}
	}

	public enum CollisionFlags { None = 0, Below = 4 }

	public class ControllerColliderHit
	{
		public Collider collider;
		public Vector3 point, normal;
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f, height = 2f;
		public bool isGrounded { get; private set; }
		internal override void Segment(out Vector3 low, out Vector3 high, out float r)
		{
			Upright(radius, height, out low, out high);
			r = radius;
		}

		/// <summary>Moves, then stands the lower sphere on any solid box it sinks into and reports the hit.</summary>
		public CollisionFlags Move(Vector3 motion)
		{
			// The motion is applied all at once and only solid boxes push back, so fast moves can
			// cross thin boxes; Unity sweeps the capsule against all non-trigger colliders.
			transform.position += motion;
			isGrounded = false;
			Vector3 low, high;
			float r;
			Segment(out low, out high, out r);
			foreach (Collider box in Physics.Ground())
			{
				if (box.destroyed || box.gameObject == gameObject)
				{
					continue;
				}
				float d = box.Distance(low) - r;
				if (d >= 0.01f)
				{
					continue;
				}
				Vector3 n = box.Normal(low);
				if (d < 0)
				{
					transform.position += n * -d;
					low += n * -d;
				}
				if (n.y > 0.1f)
				{
					isGrounded = true;
				}
				gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = box, normal = n, point = low - n * r }, SendMessageOptions.DontRequireReceiver);
			}
			// Only Below is reported here; Unity also reports Sides and Above.
			return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
		}
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public Vector3 velocity;
		public bool freezeRotation;
		public void AddForce(Vector3 force) { velocity += force / mass * Time.fixedDeltaTime; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point, normal;
		public float distance;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public const int DefaultRaycastLayers = -5;
		static readonly Dictionary<long, Collider[]> touching = new Dictionary<long, Collider[]>();
		static List<Collider> ground = new List<Collider>();
		static int groundFrame = -1;

		internal static IEnumerable<Collider> Live() { return Engine.Live<Collider>().Where(c => c.enabled); }

		/// <summary>The solid boxes, gathered once a frame.</summary>
		internal static List<Collider> Ground()
		{
			if (groundFrame != Engine.frame)
			{
				ground = Live().Where(c => c.Solid).ToList();
				groundFrame = Engine.frame;
			}
			return ground;
		}

		internal static void Step(float dt)
		{
			List<Collider> live = Live().ToList();
			List<Collider> solid = Ground();
			HashSet<Collider> moving = new HashSet<Collider>(live.Where(c => c.Moving)), present = new HashSet<Collider>(live);
			Vector3[] middle = new Vector3[live.Count];
			float[] extent = new float[live.Count];
			for (int i = 0; i < live.Count; i++)
			{
				live[i].Bounds(out middle[i], out extent[i]);
			}
			foreach (Rigidbody body in Engine.Live<Rigidbody>().ToList())
			{
				// Every body falls here, with no useGravity, isKinematic, drag or rotation, and it
				// is pushed out of solid boxes only; Unity has all of these.
				body.velocity += gravity * dt;
				body.transform.position += body.velocity * dt;
				Collider own = body.GetComponent<Collider>();
				if (own == null)
				{
					continue;
				}
				foreach (Collider s in solid)
				{
					Vector3 low, high;
					float r;
					own.Segment(out low, out high, out r);
					float d = s.Distance(low) - r;
					if (d >= 0)
					{
						continue;
					}
					Vector3 n = s.Normal(low);
					body.transform.position += n * -d;
					body.velocity -= n * Mathf.Min(0f, Vector3.Dot(body.velocity, n));
				}
			}
			Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
			int[] order = Enumerable.Range(0, live.Count).OrderBy(k => middle[k].x - extent[k]).ToArray();
			for (int oi = 0; oi < order.Length; oi++)
			{
				for (int oj = oi + 1; oj < order.Length && middle[order[oj]].x - extent[order[oj]] <= middle[order[oi]].x + extent[order[oi]]; oj++)
				{
					int i = order[oi], j = order[oj];
					Collider a = live[i], b = live[j];
					if (!(a.isTrigger || b.isTrigger) || !(moving.Contains(a) || moving.Contains(b)) || a.gameObject == b.gameObject)
					{
						continue;
					}
					if ((middle[i] - middle[j]).sqrMagnitude > (extent[i] + extent[j] + 0.01f) * (extent[i] + extent[j] + 0.01f) || !Overlap(a, b))
					{
						continue;
					}
					long key = ((long)Math.Min(a.id, b.id) << 32) | (long)Math.Max(a.id, b.id);
					now[key] = new[] { a, b };
					Send(touching.ContainsKey(key) ? "OnTriggerStay" : "OnTriggerEnter", a, b);
				}
			}
			foreach (KeyValuePair<long, Collider[]> old in touching)
			{
				if (!now.ContainsKey(old.Key) && present.Contains(old.Value[0]) && present.Contains(old.Value[1]))
				{
					Send("OnTriggerExit", old.Value[0], old.Value[1]);
				}
			}
			touching.Clear();
			foreach (KeyValuePair<long, Collider[]> pair in now)
			{
				touching[pair.Key] = pair.Value;
			}
		}

		static void Send(string message, Collider a, Collider b)
		{
			if (!a.destroyed && !b.destroyed)
			{
				a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
			}
			if (!a.destroyed && !b.destroyed)
			{
				b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
			}
		}

		internal static bool Overlap(Collider a, Collider b)
		{
			if (a is BoxCollider && b is BoxCollider)
			{
				return a.Distance(b.transform.position + b.center) <= 0 || b.Distance(a.transform.position + a.center) <= 0;
			}
			if (a is BoxCollider)
			{
				Collider t = a;
				a = b;
				b = t;
			}
			Vector3 low, high;
			float r;
			a.Segment(out low, out high, out r);
			if (b is BoxCollider)
			{
				for (int k = 0; k <= 4; k++)
				{
					if (b.Distance(Vector3.Lerp(low, high, k / 4f)) - r <= 1e-3f)
					{
						return true;
					}
				}
				return false;
			}
			Vector3 low2, high2;
			float r2;
			b.Segment(out low2, out high2, out r2);
			float gap = Mathf.Max(0f, Mathf.Max(low.y - high2.y, low2.y - high.y));
			float dx = low.x - low2.x, dz = low.z - low2.z;
			return Mathf.Sqrt(dx * dx + dz * dz + gap * gap) <= r + r2 + 1e-3f;
		}

		/// <summary>Marches the ray by each collider's distance; colliders the ray starts inside are passed over.</summary>
		internal static bool Trace(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, Func<Collider, bool> filter)
		{
			hit = new RaycastHit();
			direction = direction.normalized;
			List<Collider> candidates = Live().Where(c => filter(c) && c.Distance(origin) > 0).ToList();
			float t = 0f;
			// The march stops after 512 steps, so a ray grazing a surface may report no hit within
			// range; Unity casts exactly.
			for (int step = 0; step < 512 && t <= maxDistance && candidates.Count > 0; step++)
			{
				Vector3 p = origin + direction * t;
				Collider nearest = candidates.OrderBy(c => c.Distance(p)).First();
				float d = nearest.Distance(p);
				if (d < 1e-3f)
				{
					hit = new RaycastHit { collider = nearest, point = p, normal = nearest.Normal(p), distance = t };
					return true;
				}
				t += Mathf.Max(d, 1e-3f);
			}
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Trace(origin, direction, out hit, maxDistance, c => ((1 << c.gameObject.layer) & layerMask) != 0);
		}
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Live().Where(c => c.Distance(position) <= radius).ToArray();
		}
	}

	public struct NavMeshHit
	{
		public Vector3 position;
		public bool hit;
		public float distance;
	}

	public static class NavMesh
	{
		/// <summary>Projects the point straight down (or up) onto the nearest solid ground.</summary>
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			RaycastHit ground;
			hit = new NavMeshHit();
			// The area mask is ignored and the search runs only vertically, onto solid boxes;
			// Unity looks for the nearest navmesh point in any direction.
			if (!Physics.Trace(sourcePosition + Vector3.up * maxDistance, -Vector3.up, out ground, 2 * maxDistance, c => c.Solid))
			{
				return false;
			}
			hit = new NavMeshHit { position = ground.point, hit = true, distance = Mathf.Abs(ground.point.y - sourcePosition.y) };
			return hit.distance <= maxDistance;
		}
	}

	/// <summary>Walks its object straight toward the destination over the ground plane, turning to face the way it goes.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, stoppingDistance, baseOffset, radius = 0.5f, acceleration = 8f;
		public bool autoBraking = true;
		public int avoidancePriority = 50;
		public Vector3 velocity { get; private set; }
		public bool hasPath { get; private set; }
		Vector3 target;
		public Vector3 destination
		{
			get { return target; }
			set { SetDestination(value); }
		}
		public bool SetDestination(Vector3 point)
		{
			target = point;
			// Any point is accepted here; Unity returns false when the agent cannot request a
			// path.
			hasPath = true;
			return true;
		}

		internal void Tick()
		{
			Vector3 to = target - transform.position;
			to.y = 0;
			float distance = to.magnitude;
			if (!hasPath || distance <= Mathf.Max(stoppingDistance, 1e-3f))
			{
				velocity = Vector3.zero;
				return;
			}
			velocity = to / distance * speed;
			// Height never changes, and acceleration, braking, radius, base offset and avoidance
			// are not read here; Unity follows a computed path on the navmesh and applies those
			// settings.
			transform.position += to / distance * Mathf.Min(speed * Time.deltaTime, distance);
			transform.rotation = Quaternion.Euler(0, (float)Math.Atan2(to.x, to.z) * Mathf.Rad2Deg, 0);
		}
	}
}
