/*
 * Draws a rope through a list of transforms with a LineRenderer on its own object: each Update
 * samples a Catmull-Rom curve through the transforms' positions, NumberSamples points a span.
 */
using System.Collections.Generic;
using UnityEngine;

public class RopeGraphics
{
	public LineRenderer line { get; private set; }
	public int NumberSamples = 4;
	public Color startColor = Color.white;
	public Color endColor = Color.white;

	private List<Transform> nodes;
	private float width = 0.1f;

	public float Width
	{
		get { return width; }
		set { width = value; line.SetWidth(value, value); }
	}

	public RopeGraphics(List<Transform> nodes)
	{
		line = new GameObject("RopeGraphics").AddComponent<LineRenderer>();
		line.useWorldSpace = true;
		line.SetWidth(width, width);
		SetNodes(nodes);
	}

	public void SetMaterial(Material material)
	{
		line.sharedMaterial = material;
	}

	public void SetNodes(List<Transform> nodes)
	{
		this.nodes = new List<Transform>(nodes);
	}

	public void Update()
	{
		var points = new List<Vector3>();
		foreach(Transform node in nodes)
			if(node != null) points.Add(node.position);
		if(points.Count == 0) return;
		points.Insert(0, points[0]);
		points.Add(points[points.Count - 1]);

		Vector3[] curve;
		if(!CatmullRom.GetCurve(points.ToArray(), out curve, Mathf.Max(NumberSamples, 1)))
			curve = points.GetRange(1, points.Count - 2).ToArray();
		line.SetColors(startColor, endColor);
		line.SetVertexCount(curve.Length);
		for(int i = 0; i < curve.Length; i++)
			line.SetPosition(i, curve[i]);
	}

	public void Hide()
	{
		line.enabled = false;
	}

	public void Unhide()
	{
		line.enabled = true;
	}

	/// <summary>
	/// Destroys the line's object.
	/// </summary>
	public void Remove()
	{
		UnityEngine.Object.Destroy(line.gameObject);
	}
}
