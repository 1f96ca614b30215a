/*
 * Supplies a camera pose that slowly turns its forward toward the target's velocity from a
 * VelocityTracker. It then eases the position to sit offset.z behind and offset.y above the
 * target.
 */
using UnityEngine;

public class AstronautFollowVelocityCam : CameraScript
{
	public Transform initialTarget;

	private VelocityTracker tracker;

	public Vector3 offset = new Vector3(0, 0, 10);

	private void Awake()
	{
		StartTracking(initialTarget);
	}

	public void StartTracking(Transform t)
	{
		tracker = new VelocityTracker(t);
	}

	public override void GetPositionAndLookVector(ref Vector3 pos, ref Vector3 forward, ref Vector3 up)
	{
		if (tracker.velocity.magnitude > 0.01f)
		{
			forward = Vector3.Slerp(forward, tracker.velocity, Time.deltaTime * 0.5f);
		}

		pos = Vector3.Lerp(pos, tracker.target.position - forward*offset.z + up*offset.y, Time.deltaTime*3);
	}
}
