using UnityEngine;

/// <summary>
/// Smooths a networked pose: received poses are written with their time and applied each frame.
/// </summary>
public interface IInterpolation
{
	void Write(Vector3 pos, Quaternion rot, double timestamp);
	void Apply(Transform trans, double currentTime);
}
