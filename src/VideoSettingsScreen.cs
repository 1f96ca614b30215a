/*
 * The camera option: first- or third-person view outside the station. The choice is static, so
 * every CameraSwitcher reads it, and a change raises CameraViewChanged with the new first-person
 * flag. The two choices work as radio buttons.
 */
using System;
using UnityEngine;

public class VideoSettingsScreen : SettingsScreen
{
	public static bool isFirstCameraOn;
	public static event Action<bool> CameraViewChanged;

	public GUIStyleAsset radio;
	public GUIStyleAsset settingsItemsLabel;
	public GUIStyleAsset settingsItemsLabelLow;

	void SetFirstCamera(bool first)
	{
		isFirstCameraOn = first;
		if (CameraViewChanged != null)
			CameraViewChanged(first);
	}

	protected override void OnGUI()
	{
		base.OnGUI();

		TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_options.settings_eva_camera), Localization.Translate("eva_camera").ToUpper(), settingsItemsLabel.guiStyle, fontGradient);

		if (TextUtils.Toggle(GUIMaster.Get(GUILink_options.settings_eva_camera_first_person_radio), isFirstCameraOn, Localization.Translate("first_person").ToUpper(), radio.guiStyle, Vector2.one) && !isFirstCameraOn)
			SetFirstCamera(true);
		if (TextUtils.Toggle(GUIMaster.Get(GUILink_options.settings_eva_camera_third_person_radio), !isFirstCameraOn, Localization.Translate("third_person").ToUpper(), radio.guiStyle, Vector2.one) && isFirstCameraOn)
			SetFirstCamera(false);

		TextUtils.Label(GUIMaster.Get(GUILink_options.settings_eva_camera_first_person_desc), Localization.Translate("first_person_desc"), settingsItemsLabelLow.guiStyle);
		TextUtils.Label(GUIMaster.Get(GUILink_options.settings_eva_camera_third_person_desc), Localization.Translate("third_person_desc"), settingsItemsLabelLow.guiStyle);
	}
}
