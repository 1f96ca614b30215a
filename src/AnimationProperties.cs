/*
 * Owns the AnimationEntry settings for the child Animation, keeps a lazily built name index over
 * them, and applies every entry at Awake. Reading properties reloads the list when its length no
 * longer matches the clip count. Reload and CopyFrom invalidate the index.
 */
using UnityEngine;

using System;
using System.Xml.Serialization;
using System.Collections.Generic;

[AddComponentMenu("Animation/Animation Properties")]
public class AnimationProperties : MonoBehaviour {
	public Animation _anim;
	public List<AnimationEntry> propertyList;

	Dictionary<string, AnimationEntry> _indexByName;

	public Animation anim {
		get {
			if (_anim == null) _anim = GetComponentInChildren<Animation>(); return _anim;
		}
	}

	public List<Transform> affectedTransforms = new List<Transform>();

	public Dictionary<string, AnimationEntry> indexByName {
		get {
			if (_indexByName == null && propertyList != null) {
				_indexByName = new Dictionary<string, AnimationEntry>(propertyList.Count);
				foreach (var item in propertyList) {
					// The first entry for a name wins, and later duplicates are not indexed.
					if (!_indexByName.ContainsKey(item.name)) _indexByName.Add(item.name, item);
				}
			}
			return _indexByName;
		}
	}

	public List<AnimationEntry> properties {
		get {
			if (propertyList == null || propertyList.Count != anim.GetClipCount()) {
				Reload();
			}
			return propertyList;
		}
	}

	public bool HasAnimation(string state) {
		if (indexByName == null) return false;
		else return indexByName.ContainsKey(state);
	}

	public void Reload() {
		propertyList = AnimationEntry.GetList(this, propertyList);
		propertyList.Sort(CompareEntriesByName);
		_indexByName = null;
	}

	static int CompareEntriesByName(AnimationEntry x, AnimationEntry y) {
		return x.name.CompareTo(y.name);
	}

	void Awake() {
		if (propertyList != null) {
			foreach (var item in propertyList) {
				item.props = this;
				item.Apply();
			}
		}
	}

	AnimationEntry GetEntry(string state) {
		try {
			if (indexByName != null) {
				return indexByName[state];
			}
		} catch (Exception e) {
			throw new Exception("Animation entry '" + state + "' not found in properties of: " + name + "\n" + e);
		}
		return null;
	}

	public float GetFadeInTime(string state) {
		// fadeInTime is a fraction of the clip's duration at base speed, so 0.2 × (2 s / speed 1)
		// gives 0.4 seconds.
		return GetEntry(state).fadeInTime * (anim[state].length / GetBaseSpeed(state));
	}

	public float GetBaseSpeed(string state) {
		return GetEntry(state).speed;
	}

	public void MultiplyAllSpeed(float mul) {
		foreach (var ae in propertyList) {
			// Sets the multiplier rather than compounding it, so calling with 2 twice leaves it at
			// 2.
			ae.speedMultiplier = mul;
		}
	}

	public void MultiplyAnimSpeed(float mul, string nm) {
		foreach (var ae in propertyList) {
			if (ae.name == nm) {
				ae.speedMultiplier = mul;
			}
		}
	}

	public void CopyFrom(AnimationProperties other) {
		_indexByName = null;

		List<AnimationEntry> newList = new List<AnimationEntry>();
		foreach (var ae in other.propertyList) {
			// HasAnimation rebuilds the index from this component's current list, so only
			// animations this object already has are copied. The index is cleared again below
			// because the list has been replaced.
			if (HasAnimation(ae.name)) {
				newList.Add(new AnimationEntry(ae, this));
			}
		}
		propertyList = newList;
		_indexByName = null;
	}
}
