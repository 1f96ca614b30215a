/*
 * Draws the main menu over a black fill: a title, a separator, four stacked buttons and a footer.
 * Nothing but the fill is drawn while the options manager component is enabled. Story mode fades
 * to black and then sends "Next" to the screen flow. Multiplayer loads its scene at once. Options
 * fades and then enables the options manager, which hides this menu. Activate must run before
 * OnGUI because it fetches that options manager.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : InterfaceScreen 
{
	public GUIStyleAsset buttonStyle;
	public GUIStyleAsset footerStyle;
	bool fading;
	SettingsManager options;
	/// <summary>
	/// Fixed colour for the separator strip under the title.
	/// </summary>
	Color separatorColor = new Color(0.235f, 0.282f, 0.333f, 1f); 
	
	protected override void Activate()
	{
		base.Activate();
		fading = false;
		options = Hierarchy.GetComponentWithTag<SettingsManager>("OptionsManager");
		// Caps the frame rate at 60 whenever the menu becomes active.
		Application.targetFrameRate = 60;
	}
	
	void OnGUI()
	{
		Imaging.DrawGUIRect(new Rect(0, 0, Screen.width, Screen.height), Color.black);
		if(options.enabled)
		{
			return;
		}
		// Once the story-mode fade starts, every control below is drawn disabled, so no second
		// choice can be made.
		GUI.enabled = !fading;
		Imaging.DrawTextureAligned(GUIMaster.Get(GUILink_mainmenu.main_title), Localization.GetImage("application", "title_main"), ScaleMode.ScaleToFit, TextAnchor.LowerCenter);
		Imaging.DrawGUIRect(GUIMaster.Get(GUILink_mainmenu.main_separator), separatorColor);
		
		Rect button1 = GUIMaster.Get(GUILink_mainmenu.main_button_1);
		Rect button2 = GUIMaster.Get(GUILink_mainmenu.main_button_2);
		Rect button3 = GUIMaster.Get(GUILink_mainmenu.main_button_3);
		Rect button4 = GUIMaster.Get(GUILink_mainmenu.main_button_4);
		
		// On phones the lower buttons are pulled upward by growing factors, e.g. a second button
		// at y 400 moves to 380.
		button2.y *= ScreenType.type == ScreenType.Type.Phone ? 0.95f : 1f;
		button3.y *= ScreenType.type == ScreenType.Type.Phone ? 0.93f : 1f;
		button4.y *= ScreenType.type == ScreenType.Type.Phone ? 0.91f : 1f;
		
	
		if(TextUtils.Button(button1, Localization.Translate("story_mode").ToUpper(), buttonStyle,new Vector2(2,1), ScreenType.fontMultiplier))
		{
			GA.API.Design.NewEvent("BTN_MainMenu_Singleplayer");
			StartCoroutine(FadeOutAndPlay());
		}
		if(TextUtils.Button(button2, Localization.Translate("multiplayer").ToUpper(), buttonStyle,new Vector2(2,1), ScreenType.fontMultiplier))
		{
			GA.API.Design.NewEvent("BTN_MainMenu_Multiplayer");
			Application.LoadLevel("MultiplayerLobby");
		}
		if(TextUtils.Button(button3, Localization.Translate("options").ToUpper(), buttonStyle,new Vector2(2,1), ScreenType.fontMultiplier))
		{
			GA.API.Design.NewEvent("BTN_MainMenu_Options");
			StartCoroutine(FadeOutAndOptions());
		}
		if(TextUtils.Button(button4, Localization.Translate("exit_game").ToUpper(), buttonStyle,new Vector2(2,1), ScreenType.fontMultiplier))
		{
			Application.Quit();
		}

		GUI.Label(GUIMaster.Get(GUILink_mainmenu.menu_footer), Localization.Translate("copyright_notice"), footerStyle);
		
	}
	
	/// <summary>
	/// This fade does not set fading, so the menu stays clickable until options.enabled hides it.
	/// </summary>
	IEnumerator FadeOutAndOptions()
	{
		var fh = FadeManager.RequestFade(Color.black, 0.5f);
		// Waits until the fade-in has finished before releasing the handle and showing the
		// options.
		yield return fh.WaitforFadeIn();
		fh.Release(0.5f);
		options.enabled = true;
	}
	
	IEnumerator FadeOutAndPlay()
	{
		// Set before the first yield, so the buttons are disabled from the very next OnGUI pass.
		fading = true;
		var fh = FadeManager.RequestFade(Color.black, 0.5f);
		yield return fh.WaitforFadeIn();
		fh.Release(0.5f);
		// Runs only after the screen is fully covered, so the switch to the next screen is hidden
		// by the fade.
		SendEvent("Next");
	}
}
