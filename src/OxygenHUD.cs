/*
 * Reads the tank of the tagged Oxygen each frame into the texts and colour the oxygen displays show:
 * the level in percent and a description that turns into a warning below the alert level.
 */
using UnityEngine;

public class OxygenHUD : MonoBehaviour
{
	public string normalOxygenKey = "oxygen_normal";
	public string lowOxygenKey = "oxygen_low";
	public float alertLevel = 0.25f;
	public Color normalColor = Color.white;
	public Color alertColor = Color.red;
	public GUIStyleAsset textStyle;

	public Color oxygenTextColor { get; private set; }
	public bool oxygenAlert { get; private set; }
	public string oxygenText { get; private set; }
	public string oxygenPercentage { get; private set; }

	private Oxygen oxygen;

	private void Awake()
	{
		oxygen = Hierarchy.GetComponentWithTag<Oxygen>("Oxygen");
		Update();
	}

	private void Update()
	{
		oxygenAlert = oxygen.remaining < alertLevel;
		oxygenTextColor = oxygenAlert ? alertColor : normalColor;
		oxygenText = Localization.Translate(oxygenAlert ? lowOxygenKey : normalOxygenKey);
		oxygenPercentage = Mathf.RoundToInt(oxygen.remaining * 100f) + "%";
	}

	private void OnGUI()
	{
		if (!oxygen.activated)
			return;
		TextUtils.Label(GUIMaster.Get(GUILink_hud.oxygen_counter), oxygenPercentage, textStyle);
		TextUtils.Label(GUIMaster.Get(GUILink_hud.oxygen_text), StickyStrings.ToStickyUpper(oxygenText), textStyle);
	}
}
