/*
 * Draws a virtual button while it is enabled. When pressed, it uses the pressed texture at full
 * alpha in a rectangle taken from GUIMaster. When released, it uses the normal texture at 0.9
 * alpha in the button's own rectangle. The GUI colour is restored afterwards.
 */
using UnityEngine;

public class VirtualButtonDisplay : MonoBehaviour
{
	public VirtualButton button;
	public GUILink_hud rectangleId;
	public Texture2D normalTexture;
	public Texture2D pressedTexture;
	
	protected void OnGUI()
	{
		if (!button.enabled)
			return;

		var saveColor = GUI.color;

		var drawColor = saveColor;
		// Alpha is set from the button state, and the colour's other components are kept.
		drawColor.a = button.pressed ? 1f : 0.9f;
		GUI.color = drawColor;

		Rect rec = new Rect(button.screenRectangle);
		if (button.pressed) {
			// This extends the button when touched.
			rec = GUIMaster.Get(rectangleId);
		}

		GUI.DrawTexture(rec, button.pressed ? pressedTexture : normalTexture, ScaleMode.ScaleToFit);
		
		GUI.color = saveColor;
    }
}
