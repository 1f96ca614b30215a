/*
 * Copies the world position and rotation of the transform looked up for boneName onto this object
 * after animation each frame. ForceUpdate does the same immediately.
 */
using UnityEngine;


public class FollowBone : MonoBehaviour {
	public string boneName;
	Transform bone;
	Transform trans;

	void Awake() {
		trans = transform;
		bone = Hierarchy.GetComponentInParents<LimbLookup>(trans).GetLimb(boneName);
	}

	void LateUpdate() {
		trans.position = bone.position;
		trans.rotation = bone.rotation;
	}

	public void ForceUpdate() { LateUpdate(); }
}
