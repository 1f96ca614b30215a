/*
 * Joins several curves end to end into one path addressed by a single time in [0,1]. Each segment
 * stores its start as the summed length of the segments added before it. A public time is clamped,
 * multiplied by the total length, matched to a segment by FindCurve, and turned into that
 * segment's own parameter by InnerTime; OuterTime and a division by the total length map results
 * back. Segments must be added in path order, because the running total len fixes every start.
 */
using UnityEngine;
using System.Collections.Generic;

public class CompoundedCurve  : Curve
{

	/// <summary>
	/// Wraps one curve together with its start position along the whole path, measured in distance
	/// units rather than normalized time.
	/// </summary>
	internal class CurveSegment
	{
		public Curve curve;
		public float startTime;
		public float radius;
		public Vector3 center;
		
		public CurveSegment(Curve c, float d)
		{
			curve = c;
			startTime = d;
		}

		/// <summary>
		/// Maps a path distance to this segment's local parameter; with startTime 4 and length 6,
		/// distance 5 gives (5-4)/6 ≈ 0.17.
		/// </summary>
		public float InnerTime(float t)
		{
			return (t - startTime) / curve.length;
		}

		/// <summary>
		/// Inverse of InnerTime: local 0.5 on that same segment gives 4 + 0.5*6 = 7.
		/// </summary>
		public float OuterTime(float t)
		{
			return startTime + t * curve.length;
		}
	}
	
	List<CurveSegment> curves;
	public static int boundingSpherePrecision = 50;
	
	private float len;
	
	public CompoundedCurve()
	{
		curves = new List<CurveSegment>();
		len = 0;		
	}

	public CompoundedCurve(List<Curve> input)
	{
		curves = new List<CurveSegment>();
		len = 0;
		
		foreach (var c in input)
		{
			Add(c);
		}
	}

	public Vector3 curveOrigin { get { return curves[0].curve.curveOrigin; } }
	public Vector3 curveDestination { get { return curves[curves.Count - 1].curve.curveDestination; } }

	public float length
	{
		get 
		{
			return len;
		}
	}
	
	public void Add(Curve c)
	{
		// The new segment starts at the current total length, which grows only after the segment
		// is stored.
		CurveSegment segment = new CurveSegment(c, len); 
		// find bounding sphere 
		// Samples the curve at precision evenly spaced parameters from 0 to 1 inclusive and keeps
		// their axis-aligned box; center is the box center and radius holds the squared
		// half-diagonal.
		float precision = boundingSpherePrecision;
		Bounds box = Math.GetEmptyBox();
		for (float i=0; i < precision; i++)
		{
			box.Encapsulate(c.Evaluate(i / (precision - 1)));
		}
		
		segment.center = box.center;
		segment.radius = box.extents.sqrMagnitude;
		
		curves.Add(segment);
		
		if (c != null)
			len += c.length;
	} 
		
	public Curve Segment(float time)
	{
		return FindCurve(time).curve;
	}
		
	private CurveSegment FindCurve(float time) 
	{
		// Walks consecutive start pairs; the i == 0 case lets distances before the first start
		// fall to the first segment, while anything at or past the last start, or a single-segment
		// path, falls through to the last segment.
		for (int i=0; i < curves.Count - 1; i++)
		{
			if (time >= curves[i].startTime || i == 0) 
			{
				if (time < curves[i + 1].startTime)
				{
					return curves[i];
				}
			}
		}
		return curves [curves.Count-1];
	}
	
	public Vector3 Evaluate(float time) 
	{
		// Example: with segments of length 4 and 6, time 0.5 becomes distance 5, which selects the
		// second segment at local 0.17.
		time = Mathf.Clamp01(time) * length;
		var c = FindCurve(time);
		return c.curve.Evaluate(c.InnerTime(time));
	}
	
	public Vector3 Derivative(float time) 
	{	
		time = Mathf.Clamp01(time) * length;
		var c = FindCurve(time);
		return c.curve.Derivative(c.InnerTime(time));
	}
		
	public float Reparameterize(float time, int iterations) 
	{
		time = Mathf.Clamp01(time) * length;
		CurveSegment c = FindCurve(time);
		float newTime = c.curve.Reparameterize(c.InnerTime(time), iterations);
		// Converts the segment's reparameterized local time back to a path distance and then to
		// whole-path time.
		return (c.startTime + newTime * c.curve.length) / length;
	}

	public Vector3 ClosestPointOnCurve(Vector3 v, int iterations, out float time)
	{
		Vector3 cpoc = Vector3.zero;
		float distSqr = float.PositiveInfinity;
		float t = 0f;//in local timeframe of curve
		time = 0f;//in time of compoundedCurve
		
		
		// Asks every segment for its own nearest point and keeps the closest; on a tie the earlier
		// segment wins, because only a strictly smaller distance replaces it.
		foreach (var c in curves)
		{
			Vector3 cpoc2 = c.curve.ClosestPointOnCurve(v, iterations, out t);
			float distSqr2 = (v - cpoc2).sqrMagnitude;
			
			if (distSqr2 < distSqr)
			{
				time = c.OuterTime(t) / length;
				cpoc = cpoc2;
				distSqr = distSqr2;
			}
		}

		return cpoc;
	}
	
	public Vector3 ClosestPointOnCurveBinary(Vector3 v, int iterations, out float time)
	{
		Vector3 cpoc = Vector3.zero;
		float distSqr = float.PositiveInfinity;
		float t = 0f;//in local timeframe of curve
		time = 0f;//in time of compoundedCurve
		foreach (var c in curves)
		{
			Vector3 cpoc2 = c.curve.ClosestPointOnCurveBinary(v, iterations, out t);
			float distSqr2 = (v - cpoc2).sqrMagnitude;
			
			if (distSqr2 < distSqr)
			{
				time = c.OuterTime(t) / length;
				cpoc = cpoc2;
				distSqr = distSqr2;
			}
		}
		
		return cpoc;
	}


	public void ReplaceStraightBeziersByLines(float approx)
	{
		// Segment objects are references, so assigning c.curve changes the stored segment in place
		// during the loop.
		foreach (var c in curves)
		{
			if (c.curve is Bezier)
			{
				Bezier b = (Bezier)c.curve;

				//check for colinearity,  if so replace curve by line
				Vector3 startCP = (b.controlPoint1 - b.origin).normalized;
				Vector3 endCP = (b.destination - b.controlPoint2).normalized;
				Vector3 direction = (b.destination - b.origin).normalized;

				if (Vector3.Dot(startCP, endCP) > 1f - approx && Vector3.Dot(startCP, direction) > 1f - approx 
				    && Vector3.Dot(endCP, direction) > 1f - approx)
				{
					c.curve = new Line(b.origin, b.destination);
				}
			}

		}
	}
	
	public void DrawGizmos(Vector3 position, int density)
	{
		foreach (CurveSegment c in curves)
		{
			Gizmos.color = Color.blue;
			c.curve.DrawGizmos(position, density);
		}
	}

	public Vector3 MoveOverCurve(float currentTime, ref float distance, int iterations, out float time)
	{
		// Current whole-path time is converted to a distance and the requested distance is added;
		// the ref distance is left unchanged here.
		float curveTime = currentTime * length + distance;
		CurveSegment c = FindCurve(curveTime);
		float newTime = c.curve.Reparameterize(c.InnerTime(curveTime), iterations);
		time = c.OuterTime(newTime) / length;
		
		return c.curve.Evaluate(newTime);
	}
	
	public Bounds Boundingbox(int iterations) 
	{
		Bounds ret = Math.GetEmptyBox();
		
		foreach (var c in curves) 
		{
			ret.Encapsulate(c.curve.Boundingbox(iterations));
		}
		
		return ret;
	}
	
	public Curve Flipped() 
	{
		// Reverses segment order and flips each segment, so Add rebuilds the start distances from
		// zero.
		CompoundedCurve compoundedCurve = new CompoundedCurve();

		for (int i = curves.Count-1; i >= 0; i--)
		{
			compoundedCurve.Add(curves[i].curve.Flipped());
		}

		return compoundedCurve;
	}
}
