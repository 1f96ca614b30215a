/*
 * Turns the player's controls into rigidbody forces. The on-screen buttons or joysticks, chosen by
 * controlMode, are summed with the keyboard into six input slots, which are then cubed and scaled.
 * The axis array maps each slot to a translation or rotation component. LogicUpdate applies the
 * result as steering-compensated force and relative torque, or as a brake. LogicUpdate runs from
 * FixedUpdate unless UseCustomUpdate is set, in which case the caller must invoke it. Disable
 * requests from several components are counted, so the controller stays off until every requester
 * has released it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AstronautInputController : MonoBehaviour
{
	public JoystickController joystick;
	public ButtonController buttons;
	public KeyboardController keyboard;
	
	public ControlMode controlMode;
	private ControlMode _controlMode;
	
	public bool UseCustomUpdate;
	public bool UseCustomInput;
	
	public enum AxisMode
	{
		NORMAL,
		INVERTED
	}
	
	public float maxVelocity = 50f;
	public float maxAngular = 0.5f;
	
	public float steeringCompensationCoefficient = 10f;
	
	/// <summary>
	/// Per-slot multipliers applied after the input is cubed.
	/// </summary>
	public float[] axisDamp = new float[6] { 1f, 1f, 1f, 1f, 1f, 1f };
	
	/// <summary>
	/// Entry i names the target that input slot i drives. An empty array yields zero translation
	/// and zero rotation.
	/// </summary>
	public InputTarget[] axis = new InputTarget[0];
	
	public static AxisMode axisMode { get; set; }
	
	public bool tomsBrakeButton = true;
	
	private float[] customInput = new float[6];
	
	public float[] rawInput {
		get {
			float[] result = null;
			
			switch (controlMode) {
			case ControlMode.BUTTONS:
				// This is the source controller's own buffer. Keyboard values are added into it in
				// place, which works because both on-screen controllers rewrite all six slots on
				// every read.
				result = buttons.input;
				break;
			case ControlMode.JOYSTICKS:
				result = joystick.input;
				break;
			
			default:
				throw new Exception("Unknown input type");
			}
			
			// Sums can exceed 1. A pressed button (1) plus a full key (1) gives 2.
			for (int i = 0; i < 6; ++i)
				result[i] += keyboard.input[i];
			
			if (axisMode == AxisMode.INVERTED)
				result[2] = -result[2];
			
			return result;
		}
	}
	private float[] dampedInput = new float[6];

	public float[] input {
		get {
			// Custom input is returned as set, with no cubing or damping.
			if (UseCustomInput)
				return customInput;

			var input = rawInput;

			for (int i = 0; i < dampedInput.Length; ++i) {
				float x = input[i];
				// Cubing keeps the sign and softens small inputs. For example, 0.5 becomes 0.125
				// and -1 stays -1, before the damp factor is applied.
				dampedInput[i] = x * x * x * axisDamp[i];
			}

			return dampedInput;
		}
		set {
			customInput = value;
		}
	}

	// This is a manual way to access input
	public float[] GetInput()
	{
		// Unlike the input property, this always reads the real controls, even when custom input
		// is on.
		var input = rawInput;
		
		for (int i = 0; i < dampedInput.Length; ++i) {
			float x = input[i];
			dampedInput[i] = x * x * x * axisDamp[i];
		}
		
		return dampedInput;
	}
	
	private List<MonoBehaviour> disablers = new List<MonoBehaviour>();

	/// <summary>
	/// Duplicate requests from the same component count once. Any outstanding requester keeps the
	/// controller disabled.
	/// </summary>
	public void RequestDisable(MonoBehaviour requester) {
		if (!disablers.Contains(requester))
			disablers.Add(requester);

		if (disablers.Count > 0)
			this.enabled = false;
	}

	public void RequestEnable(MonoBehaviour requester) {
		// The enabled state is recomputed even if the requester was not in the list.
		disablers.Remove(requester);

		this.enabled = disablers.Count == 0;
	}
	
	protected void OnEnable() 
	{
		SetControlMode(controlMode);
	}
	
	protected void OnDisable()
	{
		// Both on-screen controls are hidden while disabled. OnEnable restores the one matching
		// the mode.
		joystick.enabled = false;
		buttons.enabled = false;
	}
	
	private void SetControlMode(ControlMode mode)
	{
		_controlMode = mode;
		controlMode = mode;
		
		switch (mode) 
		{
		case ControlMode.BUTTONS:
			joystick.enabled = false;
            buttons.enabled = true;
			break;
		case ControlMode.JOYSTICKS:
			joystick.enabled = true;
			buttons.enabled = false;
			break;
		default:
			joystick.enabled = false;
			buttons.enabled = false;
			break;
		}
	}
	
	protected void AddForce(Vector3 force)
	{
		Vector3 velocity = rigidbody.velocity;
		// Projecting velocity onto the force direction and subtracting velocity leaves minus the
		// sideways drift. For velocity (3,0,4) and force (0,0,1) this is (-3,0,0), so the applied
		// force becomes (0,0,1) + 1 × (-3,0,0) × 10 = (-30,0,1).
		Vector3 desired = Vector3.Project(velocity, force) - velocity;
		
		rigidbody.AddForce(force + force.magnitude * desired * steeringCompensationCoefficient);
		// Speed is capped at maxVelocity after every push.
		rigidbody.velocity = Vector3.ClampMagnitude(rigidbody.velocity, maxVelocity);
	}
	
	public Vector3 GetTranslation(bool useRawInput = false)
	{
		Vector3 result = Vector3.zero;
		
		float[] inputValues = new float[6];
		
		// Raw input is used only when requested and custom input is off.
		if(UseCustomInput || !useRawInput)
			inputValues = input;
		else
			inputValues = rawInput;
		
		// Targets not listed stay 0. If two slots name the same target, the later slot wins.
		for (int i = 0; i < axis.Length; ++i) {
			switch (axis[i]) 
			{
			case InputTarget.TranslationRight:
				result.x = inputValues[i];
				break;
			case InputTarget.TranslationUp:
				result.y = inputValues[i];
				break;
			case InputTarget.TranslationForward:
				result.z = inputValues[i];
				break;
			}
		}
		
		return result;
	}
	
	public Vector3 GetRotation(bool useRawInput = false)
	{
		Vector3 result = Vector3.zero;
		
		float[] inputValues = new float[6];
		
		if(UseCustomInput || !useRawInput)
			inputValues = input;
		else
			inputValues = rawInput;
		
		for (int i = 0; i < axis.Length; ++i) {
			switch (axis[i]) 
			{
			case InputTarget.RotationPitch:
				result.x = inputValues[i];
				break;
			case InputTarget.RotationYaw:
				result.y = inputValues[i];
				break;
			case InputTarget.RotationRoll:
				// Roll is negated relative to its input slot.
				result.z = -inputValues[i];
				break;
			}
		}
		
		return result;
	}
	
	public enum InputTarget
	{
		TranslationRight,
		TranslationUp,
		TranslationForward,
		
		RotationPitch,
		RotationYaw,
		RotationRoll
	}
	
	public enum ControlMode
	{
		BUTTONS,
		JOYSTICKS
	}
	
	public void LogicUpdate()
	{
		rigidbody.SetMaxAngularVelocity(maxAngular);
		
		// Applies a controlMode changed from outside, for example in the inspector, by switching
		// which on-screen control is enabled.
		if(_controlMode != controlMode)
		{
			SetControlMode(controlMode);
		}
		
		Vector3 translation = GetTranslation();
		
		// With the brake option on, any backward thrust brakes instead. Linear and angular
		// velocity are scaled by 1 - 2·dt (0.96 at dt 0.02), and that step applies no force or
		// torque.
		if(tomsBrakeButton && translation.z < 0)
		{
			translation.z = 0;
			rigidbody.velocity *= (1.0f - Time.deltaTime * 2);
			rigidbody.angularVelocity *= (1.0f - Time.deltaTime * 2);
		}
		else
		{
			AddForce(transform.forward * translation.z + transform.right * translation.x + transform.up * translation.y);
		
			rigidbody.AddRelativeTorque(GetRotation());
		}
	}
	
	protected void FixedUpdate()
	{
		if (!UseCustomUpdate)
		{
			LogicUpdate();
		}
	}
	
	[ContextMenu("Find Controls")]
	private void FindControls()
	{
		joystick = GetComponentInChildren<JoystickController>();
		buttons = GetComponentInChildren<ButtonController>();
		keyboard = GetComponentInChildren<KeyboardController>();
	}
}
