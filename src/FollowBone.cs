using UnityEngine;


public class FollowBone : MonoBehaviour {
	public string boneName;
	Transform bone;
	Transform trans;

	void Awake() {
		trans = transform;
		var ll = Hierarchy.GetComponentInParents<LimbLookup>(trans);
		bone = ll.GetLimb(boneName);
	}

	void LateUpdate() {
		trans.position = bone.position;
		trans.rotation = bone.rotation;
	}

	public void ForceUpdate() { LateUpdate(); }
}
