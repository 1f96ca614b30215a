/*
 * A value shown on the HUD while enabled: a translated header and the last value given to
 * SetValues, written through a format key (e.g. "{0}%").
 */
using UnityEngine;

public class HudInfoDisplay : MonoBehaviour
{
	public string headerKey = "hud_damage";
	public string valueKey = "hud_damage_value";
	public GUILink_hud headerRect = GUILink_hud.gameprogress_header;
	public GUILink_hud valueRect = GUILink_hud.gameprogress_counter;
	public GUIStyleAsset counterGuiStyle;
	public GUIStyleAsset textGuiStyle;

	private int value;

	public void SetValues(int value)
	{
		this.value = value;
	}

	private void OnGUI()
	{
		TextUtils.LabelWithShadow(GUIMaster.Get(valueRect), Localization.Translate(valueKey, value.ToString()), counterGuiStyle);
		TextUtils.LabelWithShadow(GUIMaster.Get(headerRect), StickyStrings.ToStickyUpper(Localization.Translate(headerKey)), textGuiStyle);
	}
}
