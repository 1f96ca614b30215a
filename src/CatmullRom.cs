/*
 * Turns a list of control points into a smooth Catmull-Rom curve. GetCurve walks each inner
 * segment and samples it through PointOnCurve, which blends four neighbouring points with cubic
 * weights.
 */
using System.Collections.Generic;
using UnityEngine;

public class CatmullRom
{
	public static bool GetCurve(Vector3[] inCoordinates, out Vector3[] outCoordinates, int samples)
	{
		if (inCoordinates.Length < 4)
		{
			outCoordinates = null;
			return false;
		}

		var newCoords = new List<Vector3>();

		// With n points only the segments from point 1 to point n-2 are sampled, so the first and
		// last points only shape the tangents. For example, 5 points with 4 samples give 2*4+1 = 9
		// outputs.
		for (int j = 1; j < inCoordinates.Length - 2; j++)
		{
			for (int i = 0; i < samples; i++)
			{
				newCoords.Add(PointOnCurve(inCoordinates[j - 1], inCoordinates[j], inCoordinates[j + 1], inCoordinates[j + 2], (1.0f / samples) * i));
			}
		}

		// t stops at (samples-1)/samples, so the end of the last segment is appended here.
		newCoords.Add(inCoordinates[inCoordinates.Length - 2]);
		outCoordinates = newCoords.ToArray();
		return true;
	}

	public static Vector3 PointOnCurve(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		Vector3 p = new Vector3();

		float t2 = t * t;
		float t3 = t * t * t;

		// At t=0 the weights are 0,1,0,0 and at t=1 they are 0,0,1,0, so each segment runs exactly
		// from p1 to p2.
		float f1 = (-t3 + (2.0f * t2) - t) * 0.5f;
		float f2 = (3 * t3 - 5 * t2 + 2) * 0.5f;
		float f3 = (-3 * t3 + 4 * t2 + t) * 0.5f;
		float f4 = (t3 - t2) * 0.5f;

		p.x = p0.x * f1 + p1.x * f2 + p2.x * f3 + p3.x * f4;
		p.y = p0.y * f1 + p1.y * f2 + p2.y * f3 + p3.y * f4;
		p.z = p0.z * f1 + p1.z * f2 + p2.z * f3 + p3.z * f4;

		return p;
	}
}
