// Stand-in for the engine's physics step: integrates rigidbodies, then finds colliders whose shapes start, keep
// or stop overlapping and sends OnTrigger*/OnCollision* to both sides, where one side has a Rigidbody.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static partial class Physics
	{
		/// <summary>
		/// Fixed and internal here, unlike Unity's Physics.gravity, which scripts can read and set.
		/// </summary>
		internal static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset() { touching.Clear(); }

		static bool Live(Component c) { return c != null && !c.destroyed && c.gameObject.activeInHierarchy; }

		internal static void Step(float dt)
		{
			var all = EngineHost.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToArray();
			foreach (SpringJoint joint in all.OfType<SpringJoint>()) if (!joint.destroyed) joint.Apply();
			foreach (Rigidbody rb in all.OfType<Rigidbody>()) if (!rb.destroyed) rb.Integrate(dt);
			Collider[] colliders = all.OfType<Collider>().Where(c => !c.destroyed && c.enabled).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					// Overlaps only send messages: bodies are never pushed apart, and isKinematic
					// is not checked, whereas Unity sends no collision messages between a
					// kinematic body and a static collider.
					if ((ra == null && rb == null) || ra == rb || !Overlap(a, b)) continue;
					now.Add((a, b));
					Send(a, b, touching.Contains((a, b)) ? "Stay" : "Enter");
				}
			foreach ((Collider a, Collider b) in touching)
				if (!now.Contains((a, b)) && Live(a) && Live(b) && a.enabled && b.enabled) Send(a, b, "Exit");
			touching = now;
		}

		static void Send(Collider a, Collider b, string phase)
		{
			bool trigger = a.isTrigger || b.isTrigger;
			SendTo(a, b, trigger, phase);
			SendTo(b, a, trigger, phase);
		}

		static void SendTo(Collider self, Collider other, bool trigger, string phase)
		{
			Rigidbody body = self.attachedRigidbody;
			object arg = trigger ? (object)other : new Collision { collider = other, self = self };
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
			var targets = new List<GameObject> { self.gameObject };
			if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
			foreach (GameObject go in targets)
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed && mb.awakened) Messages.SendSafe(mb, message, arg);
		}

		/// A shape as a segment with a radius (sphere, capsule) or an oriented box.
		struct Shape
		{
			public bool box;
			public Vector3 p, q, center;
			public float radius;
			public Vector3[] axes;
		}

		static Shape ShapeOf(Collider c)
		{
			Transform t = c.transform;
			if (c is BoxCollider bc)
			{
				Vector3 half = Vector3.Scale(bc.size * 0.5f, t.lossyScale);
				return new Shape { box = true, center = t.TransformPoint(bc.center), axes = new[] { t.right * Mathf.Abs(half.x), t.up * Mathf.Abs(half.y), t.forward * Mathf.Abs(half.z) } };
			}
			if (c is CapsuleCollider cc)
			{
				float r = cc.radius * c.Scale;
				Vector3 axis = cc.direction == 0 ? t.right : cc.direction == 2 ? t.forward : t.up;
				Vector3 mid = t.TransformPoint(cc.center);
				float reach = Mathf.Max(cc.height * 0.5f * c.Scale - r, 0f);
				return new Shape { p = mid - axis * reach, q = mid + axis * reach, radius = r };
			}
			var sc = (SphereCollider)c;
			Vector3 centre = t.TransformPoint(sc.center);
			return new Shape { p = centre, q = centre, radius = sc.radius * c.Scale };
		}

		internal static bool Overlap(Collider a, Collider b)
		{
			if (!(a is SphereCollider || a is BoxCollider || a is CapsuleCollider) || !(b is SphereCollider || b is BoxCollider || b is CapsuleCollider)) return false;
			Shape sa = ShapeOf(a), sb = ShapeOf(b);
			if (sa.box && sb.box) return BoxesOverlap(sa, sb);
			if (sa.box || sb.box)
			{
				Shape box = sa.box ? sa : sb, seg = sa.box ? sb : sa;
				Vector3 p = ClosestOnSegment(seg.p, seg.q, box.center);
				for (int i = 0; i < 4; i++) p = ClosestOnSegment(seg.p, seg.q, ClosestOnBox(box, p));
				return (ClosestOnBox(box, p) - p).sqrMagnitude <= seg.radius * seg.radius;
			}
			float reach = sa.radius + sb.radius;
			return SegmentDistanceSqr(sa.p, sa.q, sb.p, sb.q) <= reach * reach;
		}

		static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 x)
		{
			Vector3 ab = b - a;
			float len = ab.sqrMagnitude;
			return len < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(x - a, ab) / len);
		}

		static Vector3 ClosestOnBox(Shape box, Vector3 x)
		{
			Vector3 result = box.center, d = x - box.center;
			foreach (Vector3 axis in box.axes)
			{
				float half = axis.magnitude;
				if (half < 1e-9f) continue;
				result += axis / half * Mathf.Clamp(Vector3.Dot(d, axis / half), -half, half);
			}
			return result;
		}

		static float SegmentDistanceSqr(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2)
		{
			Vector3 x = ClosestOnSegment(p1, q1, p2);
			for (int i = 0; i < 4; i++) x = ClosestOnSegment(p1, q1, ClosestOnSegment(p2, q2, x));
			return (ClosestOnSegment(p2, q2, x) - x).sqrMagnitude;
		}

		static bool BoxesOverlap(Shape a, Shape b)
		{
			var tests = new List<Vector3>(a.axes.Concat(b.axes));
			foreach (Vector3 u in a.axes) foreach (Vector3 v in b.axes) tests.Add(Vector3.Cross(u, v));
			Vector3 d = b.center - a.center;
			foreach (Vector3 l in tests)
			{
				if (l.sqrMagnitude < 1e-12f) continue;
				float ra = a.axes.Sum(x => Mathf.Abs(Vector3.Dot(x, l))), rb = b.axes.Sum(x => Mathf.Abs(Vector3.Dot(x, l)));
				if (Mathf.Abs(Vector3.Dot(d, l)) > ra + rb) return false;
			}
			return true;
		}
	}
}
