/*
 * Draws a splash screen: a colour fill, the title logo and a blinking "tap to play" prompt. A tap
 * anywhere sends "Next".
 */
using UnityEngine;

public class SplashIntro : InterfaceScreen 
{
	public GUIStyleAsset textStyle;
	public Color backgroundColor;
	public Texture2D overlay;
	
	protected override void Activate ()
	{
		base.Activate ();
	}
	
	void OnGUI()
	{
		Imaging.DrawGUIRect(new Rect(0, 0, Screen.width, Screen.height), backgroundColor);
		
		Imaging.DrawTextureAligned(GUIMaster.Get(GUILink_splashscreen.logo_splash), Localization.GetImage("application", "title_main"), ScaleMode.ScaleToFit,TextAnchor.UpperCenter);
		
		// The prompt shows in the second half of each 0.8 s cycle, e.g. hidden at 1.0 s (remainder
		// 0.2) and shown at 1.5 s (remainder 0.7).
		if(Time.time % 0.8f > 0.4f)
		{
			TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_splashscreen.splash_text), Localization.Translate("tap_screen_to_play").ToUpper(), textStyle, overlay, ScreenType.fontMultiplier);
		}
		
		// An invisible full-screen button catches a tap anywhere.
		if(GUI.Button(new Rect(0,0,Screen.width, Screen.height), string.Empty, GUIStyle.none))
		{
			SendEvent("Next");
		}
	}
}
