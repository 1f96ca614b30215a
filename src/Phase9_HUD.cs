/*
 * Holds serialized background and thumb textures for a left and a right virtual joystick plus a
 * JoystickController; its OnGUI draws nothing.
 */
using UnityEngine;

public class Phase9_HUD : MonoBehaviour
{
	[System.Serializable]
	public class JoystickDisplayInfo
	{
		public Texture2D backgroundTexture;
		public Texture2D thumbTexture;
		
		public VirtualJoystickDisplay display { get; set; }
	}
	
	public JoystickDisplayInfo leftStick;
	public JoystickDisplayInfo rightStick;

	public JoystickController input;
	
	protected void OnGUI()
	{
	}
}
