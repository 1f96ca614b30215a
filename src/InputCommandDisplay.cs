using System;
using UnityEngine;

/// <summary>
/// This class describes the current input state.
/// Used during Phase 1. Should show active commands and some of their description in the GUI
/// </summary>
public class InputCommandDisplay : MonoBehaviour
{
	public AstronautInputController inputController;
	public GUIStyleAsset textStyle;

	public enum InputType
	{
		None,
		Positive,
		Negative
	}

	private InputType[] prevInputs = new InputType[6];
	private InputType[] inputs = new InputType[6];

	private bool isMultiplayer;

	private void Awake()
	{
		isMultiplayer = Application.loadedLevelName.Contains("Multiplayer");
	}

	protected  void OnGUI()
	{
		if (!inputController.enabled || isMultiplayer) return;
		int inputId = RefreshInputs();
		
		string inputDescription = inputId >= 0 ? GetInputDescription(inputController.axis[inputId],inputs[inputId] == InputType.Positive) : string.Empty;
		TextUtils.Label(GUIMaster.Get(GUILink_options.options_buttons), inputDescription, textStyle, 1.0f);
	}
	
	private int RefreshInputs()
	{
		//store latest and return new command
		int inputId = -1;
		for(int i=0 ; i<6 ; i++)
		{
			prevInputs[i] = inputs[i];
			inputs[i] = InputValueToInputType(inputController.rawInput[i]);
			
			if(inputs[i] != InputType.None && inputs[i] != prevInputs[i])
				inputId = i;
		}
		
		//if none of them were changes but we have inputs on, return one of them.
		if(inputId < 0)
		{
			for(int i=0 ; i<6 ; i++)
			{
				if(inputs[i] != InputType.None) inputId = i;
			}
		}
		
		return inputId;
	}

	
	private string GetInputDescription(AstronautInputController.InputTarget type, bool positive)
	{
		string translationKey = string.Format("{0}_{1}", type.KeyFromEnum(), positive? "pos" : "neg");
		return Localization.Translate(translationKey).ToStickyUpper();
	}
	
	private const float deadZoneRadius = 0.05f;
	private static InputType InputValueToInputType(float inputValue)
	{
		if(inputValue < -deadZoneRadius) return InputType.Negative;
		if(inputValue >  deadZoneRadius) return InputType.Positive;
		return InputType.None;
	}
}
