/*
 * While the debris timer is counting, draws the time left as minutes and zero-padded seconds with
 * a localized header.
 */
using UnityEngine;
using System;

public class DebrisTimerHUD : MonoBehaviour {

	[SerializeField] private DebrisTimer debrisTimer = null;
	
	[SerializeField] private GUIStyleAsset counterGuiStyle = null;
	[SerializeField] private GUIStyleAsset textGuiStyle = null;
	[SerializeField] private Texture2D gradientOverlay = null;
	
	private void OnGUI() {
		if(!debrisTimer.running)
			return;
		// For 95.5 seconds left, span.Minutes is 1 and span.Seconds is 35, giving "1:35".
		TimeSpan span = TimeSpan.FromSeconds(debrisTimer.timeLeft);
		TextUtils.LabelWithShadow(GUIMaster.Get(GUILink_hud.timer), string.Format("{0}:{1}", span.Minutes, span.Seconds.ToString("00")), counterGuiStyle);
		TextUtils.LabelWithShadow(GUIMaster.Get(GUILink_hud.timertext), StickyStrings.ToStickyUpper(Localization.Translate("mp_gametime_header")), textGuiStyle);
		// The header is drawn twice in the same rectangle, first with a shadow and then again with
		// the gradient overlay.
		TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_hud.timertext), StickyStrings.ToStickyUpper(Localization.Translate("mp_gametime_header")), textGuiStyle, gradientOverlay, 1);
	}
}
