/*
 * Maps ten on-screen buttons to six input slots as -1, 0 or 1. Slot 0 is accelerate or decelerate,
 * slots 1–2 are the left cluster's horizontal and vertical, slots 3–4 are the right cluster's, and
 * slot 5 is always 0. When both buttons of a pair are pressed, the first one checked wins. Button
 * enabled states follow this component through Awake, OnEnable and OnDisable.
 */
using UnityEngine;

public class ButtonController : InputController
{
	public VirtualButton leftLeftButton;
	public VirtualButton leftUpButton;
	public VirtualButton leftRightButton;
	public VirtualButton leftDownButton;
	
	public VirtualButton rightLeftButton;
	public VirtualButton rightUpButton;
	public VirtualButton rightRightButton;
	public VirtualButton rightDownButton;
	
	public VirtualButton accelerateButton;
	public VirtualButton deccelerateButton;
	
	private float[] _input = new float[6];
	
	public override float[] input {
		get {
			
			// Accelerate takes priority when both it and decelerate are pressed.
			if(accelerateButton.pressed)
				_input[0] = 1.0f;
			else if(deccelerateButton.pressed)
				_input[0] = -1.0f;
			else
				_input[0] = 0.0f;
			
			if(leftRightButton.pressed)
				_input[1] = 1.0f;
			else if(leftLeftButton.pressed)
				_input[1] = -1.0f;
			else
				_input[1] = 0.0f;
			
			if(leftUpButton.pressed)
				_input[2] = 1.0f;
			else if(leftDownButton.pressed)
				_input[2] = -1.0f;
			else
				_input[2] = 0.0f;

			if(rightRightButton.pressed)
				_input[3] = 1.0f;
			else if(rightLeftButton.pressed)
				_input[3] = -1.0f;
			else
				_input[3] = 0.0f;

			if(rightUpButton.pressed)
				_input[4] = 1.0f;
			else if(rightDownButton.pressed)
				_input[4] = -1.0f;
			else
				_input[4] = 0.0f;

			_input[5] = 0.0f;
			
			return _input;
		}
	}
	
	protected void Awake() {
		UpdateState();
	}
	
	protected void OnEnable() {
		UpdateState();
	}
	
	protected void OnDisable() {
		UpdateState();
	}
	
	private void UpdateState()
	{
		leftLeftButton.enabled = enabled;
		leftUpButton.enabled = enabled;
		leftRightButton.enabled = enabled;
		leftDownButton.enabled = enabled;
		
		rightLeftButton.enabled = enabled;
		// The right up and right down buttons are switched off whatever this component's state is.
		rightUpButton.enabled = false;
		rightRightButton.enabled = enabled;
		rightDownButton.enabled = false;
		
		accelerateButton.enabled = enabled;
		deccelerateButton.enabled = enabled;
	}
}
