/*
 * Draws a gradient-backed, localized skip button each GUI pass and calls Skip when the player
 * clicks an invisible hit area that is larger than the drawn button.
 */
using UnityEngine;

public class BaseMissionCutscene : BaseMissionInterfaceScreen {
	public GUIStyleAsset buttonStyle;
	public Texture2D bgGradient;
	
	protected virtual void OnGUI() {
		Rect buttonrect = GUIMaster.Get(GUILink_options.skip_scene_button);
		buttonrect.height *= ScreenType.fontMultiplier;
		GUI.DrawTexture(buttonrect, bgGradient, ScaleMode.StretchToFill, true);
		TextUtils.Button(buttonrect, Localization.Translate("skip_cutscene").ToUpper(), buttonStyle, Vector2.one * 2, ScreenType.fontMultiplier);
		// The hit area runs from the top of the screen to twice the button's bottom edge; a button
		// at y 10 with height 20 becomes a 0 to 60 hit area.
		buttonrect.yMin = 0f;
		buttonrect.yMax *= 2f;
		if(GUI.Button(buttonrect, string.Empty, GUIStyle.none))
			Skip();
	}
}
