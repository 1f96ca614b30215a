/*
 * Draws a virtual joystick with IMGUI each frame while the joystick is enabled. The background
 * fills a rectangle taken from GUIMaster, and the thumb is drawn at the joystick's screen
 * position. Each is tinted by the current GUI color with its own alpha.
 */
using UnityEngine;

/// <summary>
/// Draws a joystick on the screen. Can control its position, size and have either image.
/// </summary>
public class VirtualJoystickDisplay : MonoBehaviour
{
    public VirtualJoystick joystick;
    public Texture2D backgroundTexture;
    public Texture2D thumbTexture;
	public GUILink_hud rectangleId;
    public float backgroundAlpha = 0.35f;
    public float thumbAlpha = 0.75f;
    public float thumbSize = 0.25f;
    
    protected void OnGUI()
    {
		if (!joystick.enabled) return;

		Rect backgroundRect = GUIMaster.Get(rectangleId);
		Rect thumbRect = backgroundRect;

		// With thumbSize 0.25, a 200 by 120 background gives a 50 by 30 thumb centred on the thumb
		// position.
		thumbRect.width *= thumbSize;
		thumbRect.height *= thumbSize;
		thumbRect.center = joystick.screenThumbPosition;
		
		var previousColor = GUI.color;
		// These alphas multiply the existing GUI alpha, so at full opacity the background draws at
		// 0.35 and the thumb at 0.75.
		GUI.color = new Color(previousColor.r, previousColor.g, previousColor.b, previousColor.a * backgroundAlpha);
		GUI.DrawTexture(backgroundRect, backgroundTexture);
		
		GUI.color = new Color(previousColor.r, previousColor.g, previousColor.b, previousColor.a * thumbAlpha);
		GUI.DrawTexture(thumbRect, thumbTexture);
	}
}
