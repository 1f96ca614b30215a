/*
 * Maps logical animation names to clip names per mode and forwards play, blend and query calls to
 * the child Animation using the mapped name. Unknown names pass through unchanged unless
 * generateExceptions is set. Calls without a fade time take it from AnimationProperties for the
 * mapped clip.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

public class CharacterAnimationSets : MonoBehaviour, System.Collections.IEnumerable {
	Animation _anim;
	AnimationProperties _props;

	public bool generateExceptions = false;
	public enum AnimationMode { DEFAULT, OFFENSE, ANY = 99 }

	[Serializable]
	public class AnimationForMode {
		public AnimationMode mode;
		public string name;
	}

	[Serializable]
	public class AnimationEntry {
		public string animationName;
		public AnimationForMode[] animationsPerMode;

		public string Get(AnimationMode am, string def) {
			foreach (var ad in animationsPerMode) {
				// The first element matching either ANY or the current mode wins, so array order
				// decides between them.
				if (ad.mode == AnimationMode.ANY) return ad.name;
				if (ad.mode == am) return ad.name;
			}
			return def;
		}
	}

	Animation anim {
		get {
			if (_anim == null) _anim = GetComponentInChildren<Animation>();
			return _anim;
		}
	}

	AnimationProperties props {
		get {
			if (_props == null) _props = GetComponentInChildren<AnimationProperties>();
			return _props;
		}
	}

	public AnimationMode mode;
	public AnimationEntry[] animations;

	Dictionary<object, AnimationMode> objects = new Dictionary<object, AnimationMode>();
	Dictionary<string, AnimationEntry> anims = new Dictionary<string, AnimationEntry>();

	void Awake() {
		foreach (var a in animations) {
			// Only the first entry for each logical name is kept.
			if (!anims.ContainsKey(a.animationName)) anims.Add(a.animationName, a);
		}
	}

	public virtual AnimationState this[string name] {
		get { return anim[GetName(name)]; }
	}

	public string GetName(string name) {
		if (!anims.ContainsKey(name)) {
			if (generateExceptions) throw new System.Exception("CharacterAnimationSets does not contain an animation called '"+name+"'");
			else return name;
		}
		// With generateExceptions off, the logical name is the fallback, so a missing mode entry
		// uses the clip of that name.
		var animForMode = anims[name].Get(mode, generateExceptions ? null : name);
		if (animForMode == null) {
			if (generateExceptions) throw new System.Exception("CharacterAnimationSets does not contain a entry for mode '"+mode+" for animation '"+name+"'");
			return name;
		}
		return animForMode;
	}

	/// <summary>
	/// Remembers the last mode seen by each caller. A new caller starts at DEFAULT, so its first
	/// call returns true only when the mode is not DEFAULT.
	/// </summary>
	public bool Changed(object o) {
		if (!objects.ContainsKey(o)) objects.Add(o, AnimationMode.DEFAULT);
		var changed = mode != objects[o];
		objects[o] = mode;
		return changed;
	}

	public bool IsPlaying(string name) {
		return anim.IsPlaying(GetName(name));
	}

	public void Stop(string name) {
		anim.Stop(GetName(name));
	}

	public void Blend(string name, float value) {
		name = GetName(name);
		anim.Blend(name, value, props.GetFadeInTime(name));
	}

	public void Blend(string name, float value, float fadeTime) {
		name = GetName(name);
		anim.Blend(name, value, fadeTime);
	}

	public void CrossFade(string name) {
		name = GetName(name);
		anim.CrossFade(name, props.GetFadeInTime(name));
	}

	public void CrossFade(string name, float fadeTime) {
		name = GetName(name);
		anim.CrossFade(name, fadeTime);
	}

	public void SyncLayer(int layer) {
		anim.SyncLayer(layer);
	}

	public void Sample() {
		anim.Sample();
	}

	/// <summary>
	/// Delegates to the Animation, so foreach yields AnimationState objects.
	/// </summary>
	public IEnumerator GetEnumerator() {
		return anim.GetEnumerator();
	}
}
