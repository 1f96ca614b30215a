/*
 * Maps a virtual stick and four right-hand buttons to six input slots. Right up and down give slot
 * 0 (up wins), the left stick's x and y fill slots 1–2, right and left give slot 3 (right wins),
 * and slots 4–5 are always 0. Stick, buttons and their displays are enabled or disabled together
 * with this component.
 */
using UnityEngine;

public class JoystickController : InputController
{
	public VirtualJoystick leftStick;
	public VirtualJoystickDisplay leftStickDisplay;
	
	public VirtualButton rightLeftButton;
	public VirtualButtonDisplay rightLeftButtonDisplay;
	
	public VirtualButton rightUpButton;
	public VirtualButtonDisplay rightUpButtonDisplay;
	
	public VirtualButton rightRightButton;
	public VirtualButtonDisplay rightRightButtonDisplay;
	
	public VirtualButton rightDownButton;
	public VirtualButtonDisplay rightDownButtonDisplay;
	
	private float[] _input = new float[6];
	
	public override float[] input {
		get {
			if(rightUpButton.pressed)
				_input[0] = 1.0f;
			else if(rightDownButton.pressed)
				_input[0] = -1.0f;
			else
				_input[0] = 0.0f;
			
			// Stick values pass through unchanged. The values are cubed and scaled later by the
			// input controller.
			_input[1] = leftStick.input.x;
			_input[2] = leftStick.input.y;
			
			if(rightRightButton.pressed)
				_input[3] = 1.0f;
			else if(rightLeftButton.pressed)
				_input[3] = -1.0f;
			else
				_input[3] = 0.0f;
			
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
		leftStick.enabled = enabled;
		leftStickDisplay.enabled = enabled;
		
		rightLeftButton.enabled = enabled;
		rightUpButton.enabled = enabled;
		rightRightButton.enabled = enabled;
		rightDownButton.enabled = enabled;

		rightLeftButtonDisplay.enabled = enabled;
		rightUpButtonDisplay.enabled = enabled;
		rightRightButtonDisplay.enabled = enabled;
		rightDownButtonDisplay.enabled = enabled;
	}
}
