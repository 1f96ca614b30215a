/*
 * Chooses idle, walk, walk-back or strafe animations from how a target transform moves. A
 * coroutine samples the target's position every frame and derives a movement type and a horizontal
 * direction from the displacement. It cross-fades to the matching clip only when that clip
 * changes.
 */
using UnityEngine;

using System.Collections;

public class CharacterMovementAnimation : MonoBehaviour {
    Transform target;
	public Animation animation;
	public string walkAnimation;
	public string walkBackAnimation;
	public string strafeLeftAnimation;
	public string strafeRightAnimation;
	public string idleAnimation;

	protected Vector3 velocityVector;
	protected Vector3 pos;
	protected string currentAnimation = string.Empty;

	public enum HorizontalDirection { none, forward, backward, right, left }
	public enum MovementType { none, idle, walk }

	public MovementType movementType { get; protected set; }
	public HorizontalDirection horizontalDirection { get; protected set; }
	public Vector3 velocity { get { return velocityVector; } }
	public float idleThreshold = 0.1f;
	public float strafeThreshold = 0.7f;

    void Start() {
        animation.CrossFade(idleAnimation);
		StartCoroutine("CheckState");
    }

	void OnEnable() {
        // Resets the reference position on enable so the first sample does not register a jump.
        target = Hierarchy.GetComponentWithTag<Transform>("FirstPersonTarget").parent;
		pos = target.position;
	}

	IEnumerator CheckState() {
		while (true) {
			var newPos = target.position;
			// This is displacement since the last frame, not per-second velocity; FindType divides
			// by deltaTime.
			velocityVector = newPos - pos;
			movementType = FindType();
			horizontalDirection = FindDirectionHorizontal();

			var correctAnimation = string.Empty;
			// Coroutines keep running while the component is disabled, so disabling leaves the
			// name empty and fades the current clip to zero weight.
			if (enabled) correctAnimation = FindAnimation();

			if (correctAnimation != currentAnimation) {
                // A clip name the Animation lacks is treated as empty.
                if (animation[correctAnimation] == null) correctAnimation = string.Empty;
				if (correctAnimation == string.Empty) {
					if (!string.IsNullOrEmpty(currentAnimation))
					animation.Blend(currentAnimation, 0);
				} else animation.CrossFade(correctAnimation);
				currentAnimation = correctAnimation;
			}

			pos = newPos;

			yield return null;
		}
	}

	private MovementType FindType() {
		// Moving 0.002 units in 0.016 s gives 0.125 per second, which is above the 0.1 threshold,
		// so the type is walk.
		var vel = velocityVector.magnitude / Time.deltaTime;
		if (vel < idleThreshold) return MovementType.idle;
		return MovementType.walk;
	}

	private Vector3 moveDirection = Vector3.forward;

	private HorizontalDirection FindDirectionHorizontal() {
		// A flattened displacement shorter than 0.01 (squared, 0.0001) counts as no direction, and
		// FindAnimation then picks idle.
		if (Math.FlattenY(velocityVector).sqrMagnitude < 0.0001f)
			return HorizontalDirection.none;
		moveDirection = Math.FlattenY(velocityVector).normalized;
		var dot = Vector3.Dot(target.forward, moveDirection);
		// A dot above 0.7 means within about 45 degrees of forward. Between the thresholds, the
		// sign of the right-vector dot picks the strafe side.
		if (dot > strafeThreshold) return HorizontalDirection.forward;
		if (dot < -strafeThreshold) return HorizontalDirection.backward;
		dot = Vector3.Dot(target.right, moveDirection);
		if (dot > 0) return HorizontalDirection.right;
		return HorizontalDirection.left;
	}

	private string FindAnimation() {
		string correctAnimation;
		if (movementType == MovementType.idle)
			correctAnimation = idleAnimation;
		else if (horizontalDirection == HorizontalDirection.forward)
			correctAnimation = walkAnimation;
		else if (horizontalDirection == HorizontalDirection.backward)
			correctAnimation = walkBackAnimation;
		else if (horizontalDirection == HorizontalDirection.right)
			correctAnimation = strafeRightAnimation;
		else if (horizontalDirection == HorizontalDirection.left)
			correctAnimation = strafeLeftAnimation;
		else
			correctAnimation = idleAnimation;
		return correctAnimation;
	}
}
