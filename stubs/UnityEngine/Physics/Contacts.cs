// Stand-in for the engine's contact points of a collision: where the two colliders' shapes meet.
namespace UnityEngine
{
	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
	}

	public partial class Collision
	{
		internal Collider self;

		public ContactPoint[] contacts { get { return new[] { new ContactPoint { point = Physics.Contact(self, collider) } }; } }
	}

	public static partial class Physics
	{
		/// The point between the closest points of the two shapes, split by their radii (on a box's surface for a box).
		internal static Vector3 Contact(Collider a, Collider b)
		{
			Shape sa = ShapeOf(a), sb = ShapeOf(b);
			if (sa.box && sb.box) return (ClosestOnBox(sa, sb.center) + ClosestOnBox(sb, sa.center)) * 0.5f;
			if (sa.box || sb.box)
			{
				Shape box = sa.box ? sa : sb, seg = sa.box ? sb : sa;
				Vector3 p = ClosestOnSegment(seg.p, seg.q, box.center);
				for (int i = 0; i < 4; i++) p = ClosestOnSegment(seg.p, seg.q, ClosestOnBox(box, p));
				return ClosestOnBox(box, p);
			}
			Vector3 x = ClosestOnSegment(sa.p, sa.q, sb.p);
			for (int i = 0; i < 4; i++) x = ClosestOnSegment(sa.p, sa.q, ClosestOnSegment(sb.p, sb.q, x));
			Vector3 y = ClosestOnSegment(sb.p, sb.q, x);
			float reach = sa.radius + sb.radius;
			return reach > 0f ? x + (y - x) * (sa.radius / reach) : x;
		}
	}
}
