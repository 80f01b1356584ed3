// Stand-in for the Unity engine (UnityEngine): plain physics (rigidbody motion, box colliders, trigger messages, box queries).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1
	}

	public enum QueryTriggerInteraction
	{
		Collide = 2
	}

	public struct LayerMask
	{
		int mask;

		public static implicit operator int(LayerMask m)
		{
			return m.mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask m;
			m.mask = intVal;
			return m;
		}
	}

	// Moves with its velocity each fixed step (no gravity, no contacts: only triggers are simulated).
	public class Rigidbody : Component
	{
		[NonSerialized]
		Vector3 force;
		[NonSerialized]
		Vector3 velocityChange;

		public Vector3 velocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void AddForce(Vector3 f)
		{
			AddForce(f, ForceMode.Force);
		}

		public void AddForce(Vector3 f, ForceMode mode)
		{
			if (isKinematic)
			{
				return;
			}
			float m = mass <= 0f ? 1f : mass;
			if (mode == ForceMode.Impulse)
			{
				velocityChange += f / m;
			}
			else
			{
				force += f / m;
			}
		}

		internal void Step(float dt)
		{
			if (!isKinematic)
			{
				velocity = (velocity + force * dt + velocityChange) * (1f / (1f + drag * dt));
				if (velocity != Vector3.zero)
				{
					transform.position += velocity * dt;
				}
			}
			force = Vector3.zero;
			velocityChange = Vector3.zero;
		}
	}

	public class Collider : Component
	{
		bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				enabledValue = value;
				Physics.Forget(this);
			}
		}

		public bool isTrigger { get; set; }

		internal override void OnEngineDeactivated()
		{
			Physics.Forget(this);
		}

		internal static Vector3 Abs(Vector3 v)
		{
			return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
		}
	}

	// The unit box (center zero, size one), scaled and turned with its object.
	public class BoxCollider : Collider
	{
	}

	public static class Physics
	{
		sealed class Body
		{
			internal Collider collider;
			internal Vector3 center;
			internal Quaternion rot;
			internal Vector3 half;
			internal Vector3 min;
			internal Vector3 max;
		}

		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		// Collider poses as the physics scene holds them: taken at each step (transforms are synced before the
		// simulation, as with Unity's autoSyncTransforms off), so a query made after moving a transform still sees
		// its collider where the last step left it. A collider enabled or activated since then is taken as it is.
		static Dictionary<Collider, Body> synced = new Dictionary<Collider, Body>();
		static readonly Vector3[] axes = new Vector3[15];

		internal static void Clear()
		{
			touching.Clear();
			synced.Clear();
		}

		internal static void Forget(Collider c)
		{
			synced.Remove(c);
		}

		static Body Make(Collider c)
		{
			Transform t = c.transform;
			return Bound(new Body { collider = c, center = t.position, rot = t.rotation, half = Collider.Abs(t.lossyScale) * 0.5f });
		}

		// The body's world-axis box (min, max) around its shape.
		static Body Bound(Body b)
		{
			Vector3 e = BoxExtents(b.rot, b.half);
			b.min = b.center - e;
			b.max = b.center + e;
			return b;
		}

		internal static Vector3 BoxExtents(Quaternion rot, Vector3 half)
		{
			Vector3 ax = rot * Vector3.right;
			Vector3 ay = rot * Vector3.up;
			Vector3 az = rot * Vector3.forward;
			return new Vector3(
				Math.Abs(ax.x) * half.x + Math.Abs(ay.x) * half.y + Math.Abs(az.x) * half.z,
				Math.Abs(ax.y) * half.x + Math.Abs(ay.y) * half.y + Math.Abs(az.y) * half.z,
				Math.Abs(ax.z) * half.x + Math.Abs(ay.z) * half.y + Math.Abs(az.z) * half.z);
		}

		static bool AabbOverlap(Body a, Body b)
		{
			return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y && a.min.z <= b.max.z && a.max.z >= b.min.z;
		}

		static bool Overlap(Body a, Body b)
		{
			return AabbOverlap(a, b) && BoxBox(a, b);
		}

		// Separating axis test of two oriented boxes.
		static bool BoxBox(Body a, Body b)
		{
			Vector3 a0 = a.rot * Vector3.right;
			Vector3 a1 = a.rot * Vector3.up;
			Vector3 a2 = a.rot * Vector3.forward;
			Vector3 b0 = b.rot * Vector3.right;
			Vector3 b1 = b.rot * Vector3.up;
			Vector3 b2 = b.rot * Vector3.forward;
			Vector3 d = b.center - a.center;
			int n = 0;
			axes[n++] = a0;
			axes[n++] = a1;
			axes[n++] = a2;
			axes[n++] = b0;
			axes[n++] = b1;
			axes[n++] = b2;
			foreach (Vector3 x in new[] { a0, a1, a2 })
			{
				foreach (Vector3 y in new[] { b0, b1, b2 })
				{
					Vector3 c = Vector3.Cross(x, y);
					if (c.sqrMagnitude > 1e-8f)
					{
						axes[n++] = c;
					}
				}
			}
			for (int i = 0; i < n; i++)
			{
				Vector3 axis = axes[i];
				float ra = Math.Abs(Vector3.Dot(a0, axis)) * a.half.x + Math.Abs(Vector3.Dot(a1, axis)) * a.half.y + Math.Abs(Vector3.Dot(a2, axis)) * a.half.z;
				float rb = Math.Abs(Vector3.Dot(b0, axis)) * b.half.x + Math.Abs(Vector3.Dot(b1, axis)) * b.half.y + Math.Abs(Vector3.Dot(b2, axis)) * b.half.z;
				if (Math.Abs(Vector3.Dot(d, axis)) > ra + rb + 1e-5f)
				{
					return false;
				}
			}
			return true;
		}

		static List<Body> LiveBodies(bool useSynced)
		{
			List<Body> list = new List<Body>();
			foreach (Collider c in EngineHost.LiveComponents<Collider>())
			{
				if (c.enabled)
				{
					Body b;
					list.Add(useSynced && synced.TryGetValue(c, out b) ? b : Make(c));
				}
			}
			return list;
		}

		static (Collider, Collider) Key(Collider a, Collider b)
		{
			return a.serial < b.serial ? (a, b) : (b, a);
		}

		// One fixed step: bodies move, then new trigger overlaps send OnTriggerEnter to both sides.
		internal static void Step(float dt)
		{
			foreach (Rigidbody rb in EngineHost.LiveComponents<Rigidbody>())
			{
				rb.Step(dt);
			}
			List<Body> bodies = LiveBodies(false);
			synced = new Dictionary<Collider, Body>();
			foreach (Body b in bodies)
			{
				synced[b.collider] = b;
			}
			bodies.Sort((p, q) => p.min.x.CompareTo(q.min.x));
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for (int i = 0; i < bodies.Count; i++)
			{
				Body a = bodies[i];
				for (int j = i + 1; j < bodies.Count && bodies[j].min.x <= a.max.x; j++)
				{
					Body b = bodies[j];
					if (!a.collider.isTrigger && !b.collider.isTrigger)
					{
						continue;
					}
					if (!Overlap(a, b))
					{
						continue;
					}
					(Collider, Collider) k = Key(a.collider, b.collider);
					now.Add(k);
					if (!touching.Contains(k))
					{
						entered.Add(k);
					}
				}
			}
			touching = now;
			foreach ((Collider a, Collider b) in entered)
			{
				if (!Usable(a) || !Usable(b))
				{
					continue;
				}
				SendTrigger(a, b);
				// The pair was found in this step: the other side still hears of it when the first one switched itself off.
				if (Usable(b))
				{
					SendTrigger(b, a);
				}
			}
		}

		static bool Usable(Collider c)
		{
			return !c.destroyed && c.enabled && c.gameObject.IsLive;
		}

		static void SendTrigger(Collider self, Collider other)
		{
			GameObject go = self.gameObject;
			Receive(go, other);
			Rigidbody rb = go.GetComponentInParent<Rigidbody>();
			if (!(rb is null) && !ReferenceEquals(rb.gameObject, go))
			{
				Receive(rb.gameObject, other);
			}
		}

		// Trigger messages also reach disabled scripts, as in Unity.
		static void Receive(GameObject go, Collider other)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed && go.IsLive)
				{
					EngineHost.SendTo(mb, "OnTriggerEnter", other);
				}
			}
		}

		// Triggers are hit too (the scripts ask with QueryTriggerInteraction.Collide).
		static List<Collider> Box(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask)
		{
			Body query = Bound(new Body { center = center, rot = orientation, half = Collider.Abs(halfExtents) });
			List<Collider> hits = new List<Collider>();
			foreach (Body b in LiveBodies(true))
			{
				if ((layerMask & (1 << b.collider.gameObject.layer)) != 0 && Overlap(query, b))
				{
					hits.Add(b.collider);
				}
			}
			return hits;
		}

		public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			return Box(center, halfExtents, orientation, layerMask).Count > 0;
		}

		public static int OverlapBoxNonAlloc(Vector3 center, Vector3 halfExtents, Collider[] results, Quaternion orientation, int mask, QueryTriggerInteraction queryTriggerInteraction)
		{
			List<Collider> hits = Box(center, halfExtents, orientation, mask);
			int n = Math.Min(hits.Count, results.Length);
			for (int i = 0; i < n; i++)
			{
				results[i] = hits[i];
			}
			return n;
		}
	}
}
