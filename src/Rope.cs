/*
 * A rope between the bodies of two spring joints: a chain of small rigidbody nodes spaced evenly
 * from the first joint's body to the second's, each held to the one before by a spring joint that
 * lets it go no farther than its share of the rope's length. A link pulled harder than BreakForce
 * breaks; Broken then gets, once, the nodes before the break and the nodes after it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Rope
{
	private const float LinkSpring = 30f;
	private const float LinkDamper = 0.2f;
	private const float BreakForce = 10f;

	public event Action<List<Transform>, List<Transform>> Broken = (a, b) => {};

	public List<Transform> Nodes { get; private set; }
	private bool isBroken;

	public bool UseGravity { set { foreach(Rigidbody b in Bodies()) b.useGravity = value; } }
	public float Drag { set { foreach(Rigidbody b in Bodies()) b.drag = value; } }
	public float AngularDrag { set { foreach(Rigidbody b in Bodies()) b.angularDrag = value; } }
	public float Mass { set { foreach(Rigidbody b in Bodies()) b.mass = value; } }

	public Rope(SpringJoint start, SpringJoint end, int segments)
	{
		Vector3 from = start.transform.position, to = end.transform.position;
		float linkLength = Vector3.Distance(from, to) / Mathf.Max(segments - 1, 1);
		Nodes = new List<Transform>();
		for(int i = 0; i < segments; i++)
		{
			var node = new GameObject("RopeNode" + i);
			node.transform.position = Vector3.Lerp(from, to, segments > 1 ? i / (segments - 1f) : 0.5f);
			node.AddComponent<Rigidbody>();
			if(i > 0)
			{
				var link = node.AddComponent<SpringJoint>();
				link.connectedBody = Nodes[i - 1].rigidbody;
				link.spring = LinkSpring;
				link.damper = LinkDamper;
				link.maxDistance = linkLength;
				link.breakForce = BreakForce;
			}
			node.AddComponent<RopeNode>().Attach(this, i);
			Nodes.Add(node.transform);
		}
	}

	/// <summary>
	/// The link that held the node at index to the one before has broken.
	/// </summary>
	public void Break(int index)
	{
		if(isBroken) return;
		isBroken = true;
		Broken(Nodes.GetRange(0, index), Nodes.GetRange(index, Nodes.Count - index));
	}

	/// <summary>
	/// Destroys the rope's nodes.
	/// </summary>
	public void Remove()
	{
		foreach(Transform node in Nodes)
			if(node != null) UnityEngine.Object.Destroy(node.gameObject);
	}

	private IEnumerable<Rigidbody> Bodies()
	{
		foreach(Transform node in Nodes)
			if(node != null) yield return node.rigidbody;
	}
}
