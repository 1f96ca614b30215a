/*
 * Editor drawing helpers built from gizmo lines: flat rings in a plane of the axes and arrows with a
 * two-line head.
 */
using UnityEngine;

public static class GizmosUtils
{
	private const int ringSegments = 32;

	public static void DrawRingXY(Vector3 center, float innerRadius, float outerRadius)
	{
		DrawRing(center, innerRadius, outerRadius, Vector3.right, Vector3.up);
	}

	public static void DrawRingXZ(Vector3 center, float innerRadius, float outerRadius)
	{
		DrawRing(center, innerRadius, outerRadius, Vector3.right, Vector3.forward);
	}

	public static void DrawRingYZ(Vector3 center, float innerRadius, float outerRadius)
	{
		DrawRing(center, innerRadius, outerRadius, Vector3.up, Vector3.forward);
	}

	private static void DrawRing(Vector3 center, float innerRadius, float outerRadius, Vector3 a, Vector3 b)
	{
		for (int i = 0; i < ringSegments; i++)
		{
			float from = i * 360f / ringSegments * Mathf.Deg2Rad, to = (i + 1) * 360f / ringSegments * Mathf.Deg2Rad;
			Vector3 d0 = a * Mathf.Cos(from) + b * Mathf.Sin(from), d1 = a * Mathf.Cos(to) + b * Mathf.Sin(to);
			Gizmos.DrawLine(center + d0 * innerRadius, center + d1 * innerRadius);
			Gizmos.DrawLine(center + d0 * outerRadius, center + d1 * outerRadius);
			Gizmos.DrawLine(center + d0 * innerRadius, center + d0 * outerRadius);
		}
	}

	/// <summary>
	/// A line from origin along vector with a head of the given length and width, spread across up.
	/// </summary>
	public static void DrawArrow(Vector3 origin, Vector3 vector, float headLength, float headWidth, Vector3 up)
	{
		Vector3 end = origin + vector;
		Gizmos.DrawLine(origin, end);
		Vector3 back = end - vector.normalized * headLength;
		Vector3 side = Vector3.Cross(vector, up).normalized * headWidth * 0.5f;
		Gizmos.DrawLine(end, back + side);
		Gizmos.DrawLine(end, back - side);
	}

	/// <summary>
	/// An arrow of the given length from pos along dir, flattened onto the horizontal plane.
	/// </summary>
	public static void DrawArrowXZ(Vector3 pos, Vector3 dir, float size)
	{
		DrawArrow(pos, Math.FlattenY(dir).normalized * size, size * 0.25f, size * 0.25f, Vector3.up);
	}
}
