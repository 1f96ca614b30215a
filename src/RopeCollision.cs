/*
 * Keeps a rope's nodes out of the sphere and box colliders on one layer: each Update (run from
 * FixedUpdate) a node found inside such a collider is moved to its nearest face and loses the part
 * of its velocity that points inward.
 */
using UnityEngine;

public class RopeCollision
{
	public int Layer;

	private Rope rope;

	public RopeCollision(Rope rope)
	{
		this.rope = rope;
	}

	public void Update()
	{
		if(rope == null) return;
		Collider[] colliders = Object.FindObjectsOfType<Collider>();
		foreach(Transform node in rope.Nodes)
		{
			if(node == null) continue;
			foreach(Collider c in colliders)
			{
				if(!c.enabled || c.isTrigger || c.gameObject.layer != Layer) continue;
				Vector3 normal;
				Vector3 surface;
				if(!Inside(c, node.position, out surface, out normal)) continue;
				node.position = surface;
				Rigidbody body = node.rigidbody;
				float inward = Vector3.Dot(body.velocity, normal);
				if(inward < 0) body.velocity -= normal * inward;
			}
		}
	}

	private static bool Inside(Collider c, Vector3 p, out Vector3 surface, out Vector3 normal)
	{
		surface = normal = Vector3.zero;
		Transform t = c.transform;
		var sphere = c as SphereCollider;
		if(sphere != null)
		{
			Vector3 center = t.TransformPoint(sphere.center);
			Vector3 s = t.lossyScale;
			float radius = sphere.radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			Vector3 d = p - center;
			if(d.sqrMagnitude >= radius * radius) return false;
			normal = d.sqrMagnitude > 0 ? d.normalized : Vector3.up;
			surface = center + normal * radius;
			return true;
		}
		var box = c as BoxCollider;
		if(box == null) return false;
		Vector3 local = t.InverseTransformPoint(p) - box.center;
		Vector3 half = box.size * 0.5f;
		int axis = -1;
		float least = float.MaxValue;
		for(int i = 0; i < 3; i++)
		{
			float depth = half[i] - Mathf.Abs(local[i]);
			if(depth <= 0) return false;
			if(depth < least) { least = depth; axis = i; }
		}
		Vector3 n = Vector3.zero;
		n[axis] = local[axis] < 0 ? -1 : 1;
		local[axis] = half[axis] * n[axis];
		surface = t.TransformPoint(local + box.center);
		normal = t.TransformDirection(n);
		return true;
	}
}
