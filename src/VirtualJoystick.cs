/*
 * Turns touches on a HUD rectangle into a joystick value of -1..1 per axis. The input property
 * computes this at most once per frame. It picks a touch, measures the touch from the rectangle's
 * centre in units of 70% of the half-width, clamps it to the unit circle and maps each axis
 * through its sensitivity curve. The finger chosen last frame stays in control while it is down,
 * even outside the bounds. Otherwise the nearest touch within the half-width circle is taken.
 */
using System;
using UnityEngine;

public class VirtualJoystick : MonoBehaviour
{
	public Vector2 centerPosition;
	public float moveRange;
	public float inputBounds;
	public bool lockToSingleAxis;

	//Keep values continuous, use MoveTowards otherwise
	public AnimationCurve horizontalSensitivityCurve;
	public AnimationCurve verticalSensitivityCurve;
	public bool invertHorizontal;
	public bool invertVertical;

	public GUILink_hud rectangleId;

	private Vector2 _input = Vector2.zero;

	/// <summary>
	/// Finger chosen on the previous calculation, or -1 when none.
	/// </summary>
	private int currentInputId = -1;

	private int lastFrame = int.MinValue;

	public Vector2 screenCenterPosition
	{
		get
		{
            return GUIMaster.Get(rectangleId).center;
		}
	}

	public Vector2 screenThumbPosition
	{
		get
		{
			// Reverses the y flip and the inversions from CalculateInput so the thumb is drawn
			// toward the finger. The offset follows the curve output, not the raw touch.
			var inputCopy = new Vector2(input.x, -input.y);
			if (invertHorizontal) inputCopy.x = -inputCopy.x;
			if (invertVertical) inputCopy.y = -inputCopy.y;
			return screenCenterPosition + (screenMoveRange * inputCopy);
		}
	}

	public float screenMoveRange
	{
		get { return (GUIMaster.Get(rectangleId).width / 2) * 0.7f; }
	}

	public float screenInputBounds
	{
		get { return GUIMaster.Get(rectangleId).width / 2; }
	}

	public Vector2 input
	{
		get
		{
			if (enabled)
			{
				// Caches the result per frame, so repeated reads in one frame neither recalculate
				// nor change the tracked finger.
				if (Time.frameCount != this.lastFrame)
				{
					this._input = this.CalculateInput();
					this.lastFrame = Time.frameCount;
				}

				// The single-axis lock is applied on read; the cached value keeps both axes.
				return lockToSingleAxis
					? ClampInputVector(_input)
					: _input;
			}

			return Vector2.zero;
		}
	}

	protected void Start()
	{
	}

	protected Vector2 CalculateInput()
	{
		var currentInput = this.GetCurrentInputPosition(this.screenCenterPosition, this.IsWithinBounds);
		if (currentInput != null)
		{
			// For a 200-wide rectangle the unit is 70 px. A touch 35 px right of centre gives x =
			// 0.5, and 90 px gives 1.29, which is clamped to 1.
			var pos = ((Vector2)currentInput - this.screenCenterPosition) / this.screenMoveRange;
			// Touch y is already measured from the top, so the sign is flipped to make upward
			// positive.
			pos.y = -pos.y;
			pos = Vector2.ClampMagnitude(pos, 1.0f);

			var ret = new Vector2(this.horizontalSensitivityCurve.Evaluate(pos.x), this.verticalSensitivityCurve.Evaluate(pos.y));
			if (invertHorizontal) ret.x = -ret.x;
			if (invertVertical) ret.y = -ret.y;

			return ret;
		}
		else
		{
			return Vector2.zero;
		}
	}

	protected bool IsWithinBounds(Vector2 pos)
	{
		// Bounds are the full half-width, wider than the 70% movement range.
		return (pos - this.screenCenterPosition).sqrMagnitude <= this.screenInputBounds * this.screenInputBounds;
	}

	protected Vector2? GetCurrentInputPosition(Vector2 relativeTo, Func<Vector2, bool> rangeCheck)
	{
		Vector2? currentPos = null;
		var currentId = -1;
		var currentDistSqr = float.MaxValue;
		Action<Vector2, int, float> MakeCurrent = (pos, inputId, distSqr) =>
		{
			currentPos = pos;
			currentId = inputId;
			currentDistSqr = distSqr;
		};

		Action<Vector2, int> CheckPos = (inputPos, inputId) =>
		{
			var pos = new Vector2(inputPos.x, Screen.height - inputPos.y);

			// The tracked finger is taken with distance 0 and skips the bounds check. No later
			// touch can beat 0, so it keeps control.
			if (inputId == currentInputId)
			{
				MakeCurrent(pos, inputId, 0);
			}
			else
			{
				if (rangeCheck(pos))
				{
					var dist = (pos - relativeTo).sqrMagnitude;
					if (dist < currentDistSqr)
					{
						MakeCurrent(pos, inputId, dist);
					}
				}
			}
		};

		foreach (var t in Input.touches)
		{
			CheckPos(t.position, t.fingerId);
		}

		// Stored so the next frame can keep following the same finger.
		this.currentInputId = currentPos != null ? currentId : -1;
		return currentPos;
	}

	/// <summary>
	/// Zeroes the weaker axis; on a tie such as (0.5, -0.5), y is kept.
	/// </summary>
	private static Vector2 ClampInputVector(Vector2 input)
	{
		//Confusing naming. We're using the axis aligned on the x axis as the "single axis".
		if (Mathf.Abs(input.x) > Mathf.Abs(input.y))
		{
			input.y = 0;
		}
		else
		{
			input.x = 0;
		}

		return input;
	}
}
