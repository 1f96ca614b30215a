/*
 * Scales this object between closeScale and farScale according to its distance from the main
 * camera, found through the "CameraControl" tag. The distance is mapped linearly from
 * closeDistance to farDistance and clamped, so the scale holds steady beyond either end.
 */
using UnityEngine;

public class ShrinkOnProximity : MonoBehaviour {

	#region Member Variables

	[SerializeField] private Vector3 farScale = Vector3.one;
	[SerializeField] private float farDistance = 100f;

	[SerializeField] private Vector3 closeScale = Vector3.one;
	[SerializeField] private float closeDistance = 10f;

	private Transform _cameraTrans;
	private Transform cameraTrans {
		get {
			if (_cameraTrans == null) {
				_cameraTrans = GameObject.FindWithTag("CameraControl").GetComponentInChildren<CameraControl>().mainCamera.transform;
			}
			return _cameraTrans;
		}
	}

	private Transform _trans;
	private Transform trans {
		get {
			if (_trans == null) {
				_trans = transform;
			}
			return _trans;
		}
	}

	#endregion

	#region Unity Messages

	private void Update() {
		var distance = Vector3.Distance(cameraTrans.position, trans.position);

		var span = farDistance - closeDistance;
		var offset = distance - closeDistance;
		// With the defaults of 10 and 100, a distance of 55 gives t = 45 / 90 = 0.5, halfway
		// between the two scales; a distance of 5 clamps to closeScale.
		var t = offset / span;
		t = Mathf.Clamp(t, 0f, 1f);

		trans.localScale = Vector3.Lerp(closeScale, farScale, t);
	}

	#endregion

}
