/*
 * Draws the mission list with the main menu's layout rectangles and phone offsets. It has three
 * mission buttons and a back button, and each one fades to black and then loads a named scene.
 * While the options manager component is enabled, only the black fill is drawn. The fading flag
 * both disables the GUI and makes FadeOutAndLoad return early, so only the first choice takes
 * effect. Activate must run before OnGUI because it fetches the options manager.
 */
using UnityEngine;
using System.Collections;

public class StoryModeMissionSelect : InterfaceScreen 
{
	public Texture2D overlayTexture;
	
	public GUIStyleAsset buttonStyle;
	public GUIStyleAsset subtitleStyle;
	public GUIStyleAsset footerStyle;
	public GUIStyleAsset labelStyle;
	bool fading;
	SettingsManager options;
	Color separatorColor = new Color(0.235f, 0.282f, 0.333f, 1f); 
	
	protected override void Activate()
	{
		base.Activate();
		fading = false;
		options = Hierarchy.GetComponentWithTag<SettingsManager>("OptionsManager");
	}
	
	void OnGUI()
	{
		Imaging.DrawGUIRect(new Rect(0, 0, Screen.width, Screen.height), Color.black);
		if(options.enabled)
		{
			return;
		}
		GUI.enabled = !fading;
		Imaging.DrawTextureAligned(GUIMaster.Get(GUILink_mainmenu.main_title), Localization.GetImage("application", "title_main"), ScaleMode.ScaleToFit, TextAnchor.LowerCenter);
		Imaging.DrawGUIRect(GUIMaster.Get(GUILink_mainmenu.main_separator), separatorColor);
		
		Rect button1 = GUIMaster.Get(GUILink_mainmenu.main_button_1);
		Rect button2 = GUIMaster.Get(GUILink_mainmenu.main_button_2);
		Rect button3 = GUIMaster.Get(GUILink_mainmenu.main_button_3);
		Rect button4 = GUIMaster.Get(GUILink_mainmenu.main_button_4);
		
		// On phones the lower buttons are pulled upward by the same factors the main menu uses.
		button2.y *= ScreenType.type == ScreenType.Type.Phone ? 0.95f : 1f;
		button3.y *= ScreenType.type == ScreenType.Type.Phone ? 0.93f : 1f;
		button4.y *= ScreenType.type == ScreenType.Type.Phone ? 0.91f : 1f;
		
		if(TextUtils.Button(button1, Localization.Translate("button_rescue_missions").ToStickyUpper(), buttonStyle,new Vector2(2,1), ScreenType.fontMultiplier))
		{
			// Each mission button logs its own analytics event before the fade; the back button
			// logs none.
			GA.API.Design.NewEvent("Singleplayer_mission1_Started");
			FadeOutAndLoad("SinglePlayerRescueMission");
		}
		if(TextUtils.Button(button2, Localization.Translate("button_repair_iss").ToStickyUpper(), buttonStyle,new Vector2(2,1), ScreenType.fontMultiplier))
		{
			GA.API.Design.NewEvent("Singleplayer_mission2_Started");
			FadeOutAndLoad("SinglePlayerRepairISS");
		}
		if(TextUtils.Button(button3, Localization.Translate("button_soyuz_control").ToStickyUpper(), buttonStyle,new Vector2(2,1), ScreenType.fontMultiplier))
		{
			GA.API.Design.NewEvent("Singleplayer_mission3_Started");
			FadeOutAndLoad("SinglePlayerSoyuzMission");
		}
		if(TextUtils.Button(button4, Localization.Translate("back").ToStickyUpper(), buttonStyle,new Vector2(2,1), ScreenType.fontMultiplier))
		{
			FadeOutAndLoad("MainMenu");
		}
		
		GUI.Label(GUIMaster.Get(GUILink_mainmenu.menu_footer), Localization.Translate("copyright_notice"), footerStyle);
	}
	
	void FadeOutAndLoad(string lvl)
	{
		// Ignores further choices once a fade has begun.
		if(fading) return;
		// Stopping by name matches the string-based start below.
		StopCoroutine("DoFadeOutAndLoad");
		StartCoroutine("DoFadeOutAndLoad", lvl);
	}
	
	IEnumerator DoFadeOutAndLoad(string lvl)
	{
		// The coroutine runs synchronously up to its first yield, so fading is already true for
		// any later button in the same OnGUI pass.
		fading = true;
		var fh = FadeManager.RequestFade(Color.black, 1f);
		yield return fh.WaitforFadeIn();
		fh.Release(1f);
		// The scene loads only after the screen is fully covered.
		Application.LoadLevel(lvl);
	}
}
