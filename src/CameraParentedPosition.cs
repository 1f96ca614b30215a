/*
 * Puts the camera where this transform is, looking along it, so the camera follows the transform
 * (and whatever animates it) as if parented to it.
 */
using UnityEngine;

public class CameraParentedPosition : CameraScript
{
	public override void GetPositionAndLookVector(ref Vector3 pos, ref Vector3 forward, ref Vector3 up)
	{
		pos = transform.position;
		forward = transform.forward;
		up = transform.up;
	}
}
