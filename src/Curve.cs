using UnityEngine;

public interface Curve {
	//approximate length of the curve
	float length{get;}
	
	/// <summary>
	/// Position some time along this curve. Not guaranteed to have constant speed.
	/// </summary>
	Vector3 Evaluate(float time);
	/// <summary>
	/// Velocity some time along this curve. Not guaranteed to have constant speed.
	/// </summary>
	Vector3 Derivative(float time);

	/// <summary>
	/// Reparameterize the given time using the given amount of iterations for better accuracy. Returns a new time.
	/// </summary>
	float Reparameterize(float time, int iterations);
	
	/// <summary>
	/// Given a time on the curve, move a given distance along the curve.
	/// Reparamatizes for uniform speed using the given number of iterations.
	/// Negative distance go backward along the curve, greater than one distance can make the new time be at the destination.
	/// Returns the reparamatized position on the curve and also the new time along the curve in the out parameter time.
	/// </summary>
	Vector3 MoveOverCurve(float currentTime, ref float distance, int iterations, out float time);
	
	/// <summary>
	/// Gives the point on this curve closest to the provided one, and it's corresponding time.
	/// Iterations valid between 0 and maxValue for int.
	/// More iterations is more accurate in estimate. If you don't need accuracy, use ClosestPointOnCurve.
	/// </summary>
	Vector3 ClosestPointOnCurve(Vector3 v, int iterations, out float time);
	
	/// <summary>
	/// Gives the closest point on this curve, and it's corresponding time, using binary search.
	/// Fast and accurate (not perfectly accurate, but iterations can be raised for better accuracy)
	/// Iterations valid between 0 and 30. Good values in the range of 5-15
	/// </summary>
	Vector3 ClosestPointOnCurveBinary(Vector3 v, int iterations, out float time);

	/// <summary>
	/// Gives a bounding box. Iterations should be between 0 and maxValue for int.
	/// </summary>
	Bounds Boundingbox(int iterations);
	
	/// <summary>
	/// Creates a clone of the curve, with the beginning and end flipped
	/// </summary>
	Curve Flipped();
	
	/// <summary>
	/// Gets the first point on this curve
	/// </summary>
	Vector3 curveOrigin{get;}
	
	/// <summary>
	/// Gets the last point on this curve
	/// </summary>
	Vector3 curveDestination{get;}

	/// <summary>
	/// Draws gizmos in the scene representing this curve, so you can see it.
	/// </summary>
	/// <param name="position">position to draw starting from.</param>
	/// <param name="density">density, or detail. a value of 15 is a good choice for a quick gizmo, 30 is good for editing.</param>
	void DrawGizmos(Vector3 position, int density);
}
