/*
 * Cubic Bezier segment implementing Curve: origin and destination are the end points, the two
 * control points shape it. Arc length is integrated with 5-point Gauss-Legendre quadrature; times
 * run 0 to 1 in the curve's own (not arc-length) parameter, Reparameterize maps a share of the
 * length to that parameter.
 */
using UnityEngine;

public class Bezier : Curve
{
	public Vector3 origin;
	public Vector3 controlPoint1;
	public Vector3 controlPoint2;
	public Vector3 destination;

	private float len;

	static readonly float[] gaussX = { -0.9061798f, -0.5384693f, 0f, 0.5384693f, 0.9061798f };
	static readonly float[] gaussW = { 0.2369269f, 0.4786287f, 0.5688889f, 0.4786287f, 0.2369269f };

	public Bezier(Vector3 origin, Vector3 controlPoint1, Vector3 controlPoint2, Vector3 destination)
	{
		this.origin = origin;
		this.controlPoint1 = controlPoint1;
		this.controlPoint2 = controlPoint2;
		this.destination = destination;
		len = ArcLength(1f);
	}

	public float length { get { return len; } }
	public Vector3 curveOrigin { get { return origin; } }
	public Vector3 curveDestination { get { return destination; } }

	public Vector3 Evaluate(float time)
	{
		float u = 1f - time;
		return u * u * u * origin + 3f * u * u * time * controlPoint1 + 3f * u * time * time * controlPoint2 + time * time * time * destination;
	}

	public Vector3 Derivative(float time)
	{
		float u = 1f - time;
		return 3f * u * u * (controlPoint1 - origin) + 6f * u * time * (controlPoint2 - controlPoint1) + 3f * time * time * (destination - controlPoint2);
	}

	/// <summary>
	/// Length of the curve from time 0 to t, over four spans of quadrature.
	/// </summary>
	public float ArcLength(float t)
	{
		float sum = 0;
		float span = t / 4f;
		for (int s = 0; s < 4; s++)
		{
			float mid = span * (s + 0.5f);
			for (int i = 0; i < 5; i++)
				sum += gaussW[i] * Derivative(mid + gaussX[i] * span * 0.5f).magnitude;
		}
		return sum * span * 0.5f;
	}

	public float Reparameterize(float s, int iterations)
	{
		// Newton steps on ArcLength(t) = s * length, starting from t = s.
		s = Mathf.Clamp01(s);
		if (len <= 0)
			return s;
		float target = s * len;
		float t = s;
		for (int i = 0; i < iterations; i++)
		{
			float speed = Derivative(t).magnitude;
			if (speed <= 0)
				break;
			t = Mathf.Clamp01(t - (ArcLength(t) - target) / speed);
		}
		return t;
	}

	public Vector3 MoveOverCurve(float currentTime, ref float distance, int iterations, out float time)
	{
		float travelled = ArcLength(Mathf.Clamp01(currentTime)) + distance;
		float clamped = Mathf.Clamp(travelled, 0, len);
		distance -= travelled - clamped;
		time = Reparameterize(len > 0 ? clamped / len : 0, iterations);
		return Evaluate(time);
	}

	public Vector3 ClosestPointOnCurve(Vector3 v, int iterations, out float time)
	{
		// Nearest of iterations + 1 evenly spaced samples.
		int n = Mathf.Max(iterations, 1);
		time = 0;
		float best = float.PositiveInfinity;
		for (int i = 0; i <= n; i++)
		{
			float t = (float)i / n;
			float d = (Evaluate(t) - v).sqrMagnitude;
			if (d < best)
			{
				best = d;
				time = t;
			}
		}
		return Evaluate(time);
	}

	public Vector3 ClosestPointOnCurveBinary(Vector3 v, int iterations, out float time)
	{
		// A coarse pass over 10 spans, then each iteration halves the step around the best time.
		ClosestPointOnCurve(v, 10, out time);
		float step = 0.05f;
		for (int i = 0; i < iterations; i++)
		{
			float lo = Mathf.Clamp01(time - step), hi = Mathf.Clamp01(time + step);
			float dt = (Evaluate(time) - v).sqrMagnitude;
			float dlo = (Evaluate(lo) - v).sqrMagnitude, dhi = (Evaluate(hi) - v).sqrMagnitude;
			if (dlo < dt && dlo <= dhi)
				time = lo;
			else if (dhi < dt)
				time = hi;
			step *= 0.5f;
		}
		return Evaluate(time);
	}

	public Bounds Boundingbox(int iterations)
	{
		Bounds ret = Math.GetEmptyBox();
		int n = Mathf.Max(iterations, 1);
		for (int i = 0; i <= n; i++)
			ret.Encapsulate(Evaluate((float)i / n));
		return ret;
	}

	public Curve Flipped()
	{
		return new Bezier(destination, controlPoint2, controlPoint1, origin);
	}

	public void DrawGizmos(Vector3 position, int density)
	{
		Gizmos.color = new Color(0.0f, 0.0f, 0.7f, 1);
		Vector3 last = position + origin;
		for (int i = 1; i <= density; i++)
		{
			Vector3 p = position + Evaluate((float)i / density);
			Gizmos.DrawLine(last, p);
			last = p;
		}
	}
}
