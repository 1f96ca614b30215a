/*
 * Draws a horizontal slider for a virtual joystick while the joystick is enabled. The background
 * is 2 × screenMoveRange wide and 5% of that tall, centered on the joystick. The square thumb is
 * thumbSize of that width, following the thumb's x position on the background's centre line. For a
 * range of 100, the background is 200 × 10 and the thumb is 50 × 50.
 */
using UnityEngine;

public class HSliderDisplay : MonoBehaviour
{
	public VirtualJoystick joystick;
	public Texture2D backgroundTexture;
	public Texture2D thumbTexture;
	
	public float backgroundAlpha = 0.35f;
	public float thumbAlpha = 0.75f;
	public float thumbSize = 0.25f;
	
	protected void OnGUI()
	{
		if (!joystick.enabled)
			return;

        float scale = 2f * joystick.screenMoveRange;
        Rect backgroundRect = new Rect(0, 0, scale, scale * 0.05f);
        backgroundRect.center = joystick.screenCenterPosition;

        Vector2 thumbCenter = joystick.screenThumbPosition;
        thumbCenter.y = backgroundRect.center.y;

        Rect thumbRect = backgroundRect;
        thumbRect.width *= thumbSize;
        thumbRect.height = thumbRect.width;
        thumbRect.center = thumbCenter;
		
		Color originalColor = GUI.color;
		
		// Alpha is multiplied onto the current GUI colour, once for the background and once for
		// the thumb.
		GUI.color = new Color(originalColor.r, originalColor.g, originalColor.b, originalColor.a * backgroundAlpha);
		GUI.DrawTexture(backgroundRect, backgroundTexture);
		
		GUI.color = new Color(originalColor.r, originalColor.g, originalColor.b, originalColor.a * thumbAlpha);
        GUI.DrawTexture(thumbRect, thumbTexture);
	}
}
