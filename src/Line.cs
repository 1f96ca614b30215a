/*
 * Straight segment implementing the same curve interface as the Bezier segments. Parameter 0 to 1
 * maps linearly from origin to destination, so arc length is proportional to parameter and
 * reparameterization is the identity.
 */
using UnityEngine;

public class Line : Curve 
{
	public Vector3 origin;
	public Vector3 destination;
	
	private float len;
	
	public Line(Vector3 org, Vector3 dest) 
	{
		origin = org;
		destination = dest;
		len = (dest - org).magnitude;
	}
	
	public float length { get { return len; } }
	public Vector3 curveOrigin { get { return origin; } }
	public Vector3 curveDestination { get { return destination; } }

	public Vector3 Evaluate(float time)
	{
		return origin + (destination - origin) * time;
	}

	public Vector3 Derivative(float time)
	{
		return destination - origin;
	}

	public float Reparameterize(float s, int iterations)
	{
		return s;
	}

	public Vector3 ClosestPointOnCurve(Vector3 v, int iterations, out float time)
	{
		float len2 = this.length * this.length;
		// Projects v onto the line; time is the unclamped projection and can leave [0,1], while
		// the returned point is clamped to the segment.
		time = -Vector3.Dot(origin - v, destination - origin) / len2;
		
		return origin + (destination - origin) * Mathf.Clamp01(time);
	}

	public Vector3 ClosestPointOnCurveBinary(Vector3 v, int iterations, out float time)
	{
		return ClosestPointOnCurve(v, iterations, out time);
	}

	public Vector3 MoveOverCurve(float currentTime, ref float distance, int iterations, out float time)
	{
		// Advances by distance along the line and leaves in distance whatever overshoots the end;
		// length 10, time 0.8 and distance 5 give time 1 with 2 left over.
		float travelTime = distance / length;
		float condTime = Mathf.Clamp01(currentTime + travelTime);
		float diff = currentTime + travelTime - condTime;

		distance -= diff * length;
		time = condTime;
		
		return Evaluate(condTime);
	}
	public Bounds Boundingbox(int iterations) 
	{
		Bounds ret = Math.GetEmptyBox();
		
		
		ret.Encapsulate(origin);
		ret.Encapsulate(destination);
		
		return ret;
	}
	
	public void DrawGizmos(Vector3 position, int density) 
	{
		
		Gizmos.color = new Color(0.0f, 0.7f, 0.0f, 1);
		Gizmos.DrawLine(position + origin, position + destination);
	}

	public Curve Flipped()
	{
		return new Line(destination, origin);
	}

	public static Vector3 ClosestPointOnLineSegment(Vector3 v, Vector3 origin, Vector3 destination, out float time)
	{
		float len2 = (origin - destination).sqrMagnitude;
		
		// Same projection as ClosestPointOnCurve, but for two bare endpoints.
		time = -Vector3.Dot(origin - v, destination - origin) / len2;
		
		return origin + (destination - origin) * Mathf.Clamp01(time);
	}
}
