/*
 * Holds the textures and display for a left and a right virtual joystick, plus their controller;
 * its OnGUI draws nothing.
 */
using UnityEngine;

using System;

public class Phase3_HUD : MonoBehaviour
{
	[Serializable]
	public class JoystickDisplayInfo
	{
		public Texture2D backgroundTexture;

		public Texture2D thumbTexture;

		public VirtualJoystickDisplay display { get; set; }
	}
	
	public JoystickDisplayInfo	leftStick;

	public JoystickDisplayInfo	rightStick;

	public JoystickController	input;
	
	protected void OnGUI ()
	{
	}
}
