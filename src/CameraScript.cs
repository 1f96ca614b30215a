/*
 * A camera pose source for CameraControl: given the camera's current position, forward and up, it
 * writes the pose the camera should take this frame.
 */
using UnityEngine;

public abstract class CameraScript : MonoBehaviour
{
	public abstract void GetPositionAndLookVector(ref Vector3 pos, ref Vector3 forward, ref Vector3 up);
}
