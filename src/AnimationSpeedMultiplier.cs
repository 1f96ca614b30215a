/*
 * Scales the listed animations every frame by a per-animation multiplier and a global one, both
 * clamped to 0–3, relative to the speed captured at Awake. FadeGlobalSpeed interpolates the global
 * value over a duration.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class AnimationSpeedMultiplier : MonoBehaviour {
	public const float MIN_MULTIPLIER = 0;
	public const float MAX_MULTIPLIER = 3;

	CharacterAnimationSets _anim;

	public List<AnimationSpeedInfo> anims = new List<AnimationSpeedInfo>();
	public float globalSpeedMultiplier = 1;

	public CharacterAnimationSets anim {
		get {
			if (_anim == null) _anim = GetComponentInChildren<CharacterAnimationSets>();
			return _anim;
		}
	}

	void Awake() {
		foreach (var asi in anims) {
			if (string.IsNullOrEmpty(asi.animation)) continue;
			// The lookup goes through CharacterAnimationSets, so the logical name maps to the clip
			// for the mode active at Awake.
			asi.state = this.anim[asi.animation];
			asi.originalSpeed = asi.state.speed;
		}
	}

	void Update() {
		globalSpeedMultiplier = Mathf.Clamp(globalSpeedMultiplier, MIN_MULTIPLIER, MAX_MULTIPLIER);
		foreach (var asi in anims) {
			if (asi.state == null) continue;
			asi.speedMultiplier = Mathf.Clamp(asi.speedMultiplier, MIN_MULTIPLIER, MAX_MULTIPLIER);
			// An original speed of 1 with a local multiplier of 1.5 and a global one of 2 gives 3.
			asi.state.speed = asi.originalSpeed * asi.speedMultiplier * globalSpeedMultiplier;
		}
	}

	internal struct FadeInfo {
		public float targetValue;
		public float duration;

		public FadeInfo(float targetValue, float duration) {
			this.targetValue = targetValue;
			this.duration = duration;
		}
	}

	public Coroutine FadeGlobalSpeed(float targetValue, float duration) {
		// The coroutine is started by name so that a new fade can stop the running one. FadeInfo
		// bundles both values because only one argument can be passed.
		StopCoroutine("_FadeGlobalSpeed");
		return StartCoroutine("_FadeGlobalSpeed", new FadeInfo(targetValue, duration));
	}

	IEnumerator _FadeGlobalSpeed(FadeInfo info) {
		var start = globalSpeedMultiplier;
		var t = new Timer(info.duration);
		while (t) {
			globalSpeedMultiplier = Mathf.Lerp(start, info.targetValue, t.progress);
			yield return null;
		}
		globalSpeedMultiplier = info.targetValue;
	}
}
