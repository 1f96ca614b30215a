/*
 * Leaves the position, forward and up references unchanged, so callers get back what they passed
 * in.
 */
using UnityEngine;

public class TestCameraScript : CameraScript {
	
	// pos and rotation
	public override void GetPositionAndLookVector (ref Vector3 pos, ref Vector3 forward, ref Vector3 up) {
		
	}
}
