/*
 * Geometry helpers for rects, bounds, the horizontal (y) plane and aiming. Being global, this class
 * is what `Math.` names in every game file, also where `using System;` is in scope.
 */
using UnityEngine;

public static class Math
{
	/// <summary>
	/// Scales the rect about its centre.
	/// </summary>
	public static Rect ScaleRect(Rect r, Vector2 scale)
	{
		float w = r.width * scale.x;
		float h = r.height * scale.y;
		return new Rect(r.center.x - w / 2, r.center.y - h / 2, w, h);
	}

	public static Rect ScaleRect(Rect r, float scale)
	{
		return ScaleRect(r, new Vector2(scale, scale));
	}

	public static Rect MoveRect(Rect r, Vector2 offset)
	{
		return new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);
	}

	public static Rect Lerp(Rect a, Rect b, float t)
	{
		return new Rect(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.width, b.width, t), Mathf.Lerp(a.height, b.height, t));
	}

	/// <summary>
	/// The point in units of the bounds: its top left corner is (0,0), its bottom right (1,1).
	/// </summary>
	public static Vector2 TransformToBoundsSpace(Vector2 p, Rect bounds)
	{
		return new Vector2((p.x - bounds.x) / bounds.width, (p.y - bounds.y) / bounds.height);
	}

	public static Rect TransformToBoundsSpace(Rect r, Rect bounds)
	{
		Vector2 min = TransformToBoundsSpace(new Vector2(r.x, r.y), bounds);
		return new Rect(min.x, min.y, r.width / bounds.width, r.height / bounds.height);
	}

	public static Vector2 TransformFromBoundsSpace(Vector2 p, Rect bounds)
	{
		return new Vector2(bounds.x + p.x * bounds.width, bounds.y + p.y * bounds.height);
	}

	/// <summary>
	/// A box with min at +infinity and max at -infinity, so the first Encapsulate makes it that point.
	/// </summary>
	public static Bounds GetEmptyBox()
	{
		return new Bounds(Vector3.zero, Vector3.one * float.NegativeInfinity);
	}

	public static Vector2 ToYPlane(Vector3 v)
	{
		return new Vector2(v.x, v.z);
	}

	public static Vector3 FlattenY(Vector3 v)
	{
		return new Vector3(v.x, 0, v.z);
	}

	/// <summary>
	/// Angle in degrees from a to b, signed by the turn about the up axis.
	/// </summary>
	public static float SignedAngle(Vector3 a, Vector3 b)
	{
		return Vector3.Angle(a, b) * Mathf.Sign(Vector3.Dot(Vector3.up, Vector3.Cross(a, b)));
	}

	/// <summary>
	/// Where to aim a shot of the given speed so it meets a target moving at constant velocity.
	/// Without a solution it aims at the target's current position.
	/// </summary>
	public static Vector3 FirstOrderIntercept(Vector3 shooterPosition, Vector3 shooterVelocity, float shotSpeed, Vector3 targetPosition, Vector3 targetVelocity)
	{
		Vector3 p = targetPosition - shooterPosition;
		Vector3 v = targetVelocity - shooterVelocity;
		float a = v.sqrMagnitude - shotSpeed * shotSpeed;
		float b = 2f * Vector3.Dot(v, p);
		float c = p.sqrMagnitude;
		float t = 0;
		if (Mathf.Abs(a) < 0.001f)
		{
			if (b != 0)
				t = Mathf.Max(-c / b, 0);
		}
		else
		{
			float d = b * b - 4f * a * c;
			if (d >= 0)
			{
				float r = Mathf.Sqrt(d);
				float t1 = (-b + r) / (2f * a);
				float t2 = (-b - r) / (2f * a);
				t = t1 > 0 && t2 > 0 ? Mathf.Min(t1, t2) : Mathf.Max(Mathf.Max(t1, t2), 0);
			}
		}
		return targetPosition + v * t;
	}
}
