/*
 * Counts how many registered repair spots are fixed and draws that count as a HUD label. Screens
 * register as spots and mark themselves fixed or not fixed. The label only shows while at least
 * one screen has requested the HUD. Every change recounts finished from the dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Phase8FixedMonitor : MonoBehaviour
{
	public GUIStyleAsset counterGuiStyle;
	public GUIStyleAsset textGuiStyle;
	public Texture2D gradientOverlay;

	/// <summary>
	/// Number of true entries in required, shown against required.Count.
	/// </summary>
	private int finished = 0;

	/// <summary>
	/// Screens currently asking for the HUD; the list is kept free of duplicates.
	/// </summary>
	private List<InterfaceScreen> requesters = new List<InterfaceScreen>();
	private Dictionary<InterfaceScreen, bool> required = new Dictionary<InterfaceScreen, bool>();

	bool showOnScreen { get { return this.requesters.Count > 0; } }

	void Awake()
	{
		this.requesters.Clear();
	}

	///<summary>
	///marks all spots as not fixed
	///</summary>
	public void Reset()
	{
		this.requesters.Clear();

		// Keys are copied first because assigning through the indexer while enumerating the
		// dictionary itself can invalidate the enumerator.
		var temp = new List<InterfaceScreen>();
		foreach (var req in this.required)
		{
			temp.Add(req.Key);
		}
		foreach(var req in temp)
		{
			// Spots stay registered, so the total shown is unchanged and only the fixed count
			// drops to 0.
			this.required[req] = false;
		}
        Debug.Log(this + " " + Time.frameCount + " RESET...");

        RecalcFinished();
	}

	///<summary>
	///adds a spot to fix
	///</summary>
	public void Register(InterfaceScreen screen)
	{
		if (!this.required.ContainsKey(screen))
		{
			this.required.Add(screen, false);
		}
		else
		{
			this.required[screen] = false;
		}
		RecalcFinished();
	}

	private void RecalcFinished()
	{
		finished = 0;
		foreach (var kvp in this.required)
		{
			if (kvp.Value)
			{
				++finished;
			}
		}
	}

	///<summary>
	///marks a spot as fixed
	///</summary>
	public void Finish(InterfaceScreen screen)
	{
		// The indexer adds a screen that was never registered, so finishing an unknown screen also
		// raises the total.
		required[screen] = true;

		RecalcFinished();
	}

	///<summary>
	///marks a spot as not fixed
	///</summary>
	public void UnFinish(InterfaceScreen screen)
	{
		required[screen] = false;

		RecalcFinished();
	}

	///<summary>
	///show the HUD icon
	///</summary>
	public void RequestHUD(InterfaceScreen requester)
	{
		if (!this.requesters.Contains(requester))
		{
			this.requesters.Add(requester);
		}
		RecalcFinished();
	}

	///<summary>
	///close the HUD icon
	///</summary>
	public void ReleaseHUD(InterfaceScreen requester)
	{
		this.requesters.Remove(requester);
		RecalcFinished();
	}

	private void OnGUI()
	{
		if (!this.showOnScreen)
		{
			return;
		}

		// Passes fixed and total as arguments; for example, two of five registered spots finished
		// gives 2 and 5.
		var firstLine = Localization.Translate("iss_spots_fixed", finished.ToString(), required.Count.ToString());
		firstLine = StickyStrings.ToStickyUpper(firstLine);
		TextUtils.LabelWithShadow(GUIMaster.Get(GUILink_hud.countercount), firstLine, counterGuiStyle);

		TextUtils.LabelWithShadow(GUIMaster.Get(GUILink_hud.countertext), StickyStrings.ToStickyUpper(Localization.Translate("iss_fixed_desc")), textGuiStyle);
		//DIFFERENT  overlay for the fixed monitor
		TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_hud.countertext), StickyStrings.ToStickyUpper(Localization.Translate("iss_fixed_desc")), textGuiStyle, this.gradientOverlay, 1f);
	}
}
