/*
 * The options screens' host, found by tag "OptionsManager". Menus hide themselves while it is enabled.
 * Enabling it shows its SettingsScreen children under the options title; its back button disables
 * it again, which hides them and lets them store their settings.
 */
using UnityEngine;

public class SettingsManager : MonoBehaviour
{
	public GUIStyleAsset titleStyle;
	public GUIStyleAsset buttonStyle;

	SettingsScreen[] screens;

	void Awake()
	{
		screens = GetComponentsInChildren<SettingsScreen>(true);
	}

	void OnEnable()
	{
		foreach (SettingsScreen s in screens)
			s.enabled = true;
	}

	void OnDisable()
	{
		foreach (SettingsScreen s in screens)
			s.enabled = false;
	}

	void OnGUI()
	{
		GUI.depth = SettingsScreen.guiDepth;
		TextUtils.Label(GUIMaster.Get(GUILink_options.options_title), Localization.Translate("options").ToUpper(), titleStyle);
		if (TextUtils.Button(GUIMaster.Get(GUILink_options.settings_button_resume_game), Localization.Translate("back").ToUpper(), buttonStyle, ScreenType.fontMultiplier))
			enabled = false;
	}
}
