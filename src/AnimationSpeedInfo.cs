/*
 * Describes the speed scaling of one animation and keeps the resolved state with its unscaled
 * speed, which defaults to 1 when there is no state.
 */
using UnityEngine;

using System;

[Serializable]
public class AnimationSpeedInfo {
	public string animation;
	public float speedMultiplier;
	internal AnimationState state;
	internal float originalSpeed;

	public AnimationSpeedInfo(string animation) : this(animation, 1) { }
	public AnimationSpeedInfo(string animation, float speedMultiplier) : this(animation, speedMultiplier, null) { }
	public AnimationSpeedInfo(string animation, float speedMultiplier, AnimationState state) {
		this.animation = animation;
		this.speedMultiplier = speedMultiplier;
		this.state = state;
		originalSpeed = state == null ? 1 : state.speed;
	}
}
