// Stand-in for the engine's ray casts (Ray, RaycastHit, Physics.Raycast): sphere tracing against the live colliders.
using System.Linq;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }

		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public static partial class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = default(RaycastHit);
			hitInfo.distance = float.PositiveInfinity;
			foreach (Collider c in EngineHost.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>())
			{
				if (c.destroyed || !c.enabled || !(c is SphereCollider || c is BoxCollider || c is CapsuleCollider)) continue;
				Shape s = ShapeOf(c);
				float t = 0;
				// Tracing stops after 256 steps or at 10000 units, whereas Unity's Raycast without
				// a distance reaches any length.
				for (int i = 0; i < 256 && t < hitInfo.distance && t < 10000f; i++)
				{
					float d = Distance(s, ray.GetPoint(t));
					if (d < 1e-4f)
					{
						if (t > 0) hitInfo = new RaycastHit { point = ray.GetPoint(t), distance = t, collider = c };
						break;
					}
					t += d;
				}
			}
			return hitInfo.collider != null;
		}

		static float Distance(Shape s, Vector3 x)
		{
			if (!s.box) return (ClosestOnSegment(s.p, s.q, x) - x).magnitude - s.radius;
			Vector3 d = x - s.center, q = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				float half = s.axes[i].magnitude;
				q[i] = half < 1e-9f ? Mathf.Abs(Vector3.Dot(d, s.axes[i])) : Mathf.Abs(Vector3.Dot(d, s.axes[i] / half)) - half;
			}
			Vector3 outside = new Vector3(Mathf.Max(q.x, 0), Mathf.Max(q.y, 0), Mathf.Max(q.z, 0));
			return outside.magnitude + Mathf.Min(Mathf.Max(q.x, Mathf.Max(q.y, q.z)), 0);
		}
	}
}
