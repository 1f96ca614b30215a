/*
 * Draws a full-screen multiplayer objective and ranking panel on every GUI pass with Unity's
 * immediate-mode GUI. It shows a background, an objective title and description, and a three-row
 * ranking table with awards, photo frames, avatars, names and win-point values. It also draws a
 * page counter with PREV/NEXT buttons and exit and ready buttons. Each rectangle comes from
 * GUIMaster.Get keyed by a GUILink entry, so layout is held outside this class, which supplies
 * only textures, styles and strings. The one field set at runtime is defaultUserIcon, which Awake
 * loads before OnGUI draws it as every row's photo.
 */
using UnityEngine;

using Lang = Localization.Language;

public class MultiplayerJoinAfterObjectiveCompleteScreen : MonoBehaviour {
	
	public GUIStyleAsset objectiveTitleText;
	public GUIStyleAsset objectiveDescText;
	
	public GUIStyleAsset rankingTable;
	public Texture2D rankingBarEmpty;
	public Texture2D doneCheck;
	public GUIStyleAsset rankingPlayerHighlightBackground;
	public GUIStyleAsset genericButton;
	
		
	public Texture2D background;
	
	public Texture2D rankingSeparator;
	
	public Texture2D photoFrame;
	public GUIStyleAsset tableText;
	public Texture2D overlay;
	public Texture2D rankingBarFull;
	
	public GUIStyleAsset rankingTitle;
	
	public Texture2D firstPlaceAward;
	public Texture2D secondPlaceAward;
	public Texture2D thirdPlaceAward;
	
	/// <summary>
	/// Filled in Awake from a Resources asset; the as-cast leaves it null if nothing loads or the
	/// asset is not a Texture2D.
	/// </summary>
	private Texture2D defaultUserIcon;
	
	public GUIStyleAsset counterText;
	
	
	void Awake(){
		defaultUserIcon = Resources.Load("default_usericon") as Texture2D;
	}
	
	void OnGUI(){
		
		// ScaleToFit keeps the background's aspect ratio, so bars can appear on screens of another
		// shape. Immediate-mode GUI paints in call order, so drawing this first puts everything
		// after it on top.
		GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), background, ScaleMode.ScaleToFit);
		
		
		TextUtils.Label(GUIMaster.Get(GUILink_multiplayerobjectivescreen.objective_title), "OBJECTIVE TEXT", objectiveTitleText.guiStyle, ScreenType.fontMultiplier);
		TextUtils.Label(GUIMaster.Get(GUILink_multiplayerobjectivescreen.objective_desc), "FIND A SAFE SPOT BEFORE THE SPACE DEBRIS HITS THE ISS.", objectiveDescText.guiStyle, ScreenType.fontMultiplier);
		
		//table block-rectangle
		TextUtils.Label(GUIMaster.Get(GUILink_multiplayerobjectivescreen.ranking_block), string.Empty, rankingTable.guiStyle, 1f);
		
		// The same rectangle is passed twice to TextUtils.Button, and its position comes from the
		// GUILink_options set rather than this screen's own links.
		TextUtils.Button(GUIMaster.Get(GUILink_options.settings_button_exit_game_session),
					GUIMaster.Get(GUILink_options.settings_button_exit_game_session),
					"EXIT GAME SESSION",
					genericButton.guiStyle, ScreenType.fontMultiplier);
		
		TextUtils.Button(GUIMaster.Get(GUILink_options.settings_button_resume_game),
				GUIMaster.Get(GUILink_options.settings_button_resume_game),
				"I AM READY",
				genericButton.guiStyle, ScreenType.fontMultiplier);
		
		
		// The highlight is drawn before the table rows, so the bars, frames and labels that
		// overlap it paint over it.
		TextUtils.Label(GUIMaster.Get(GUILink_multiplayerobjectivescreen.selection_2), string.Empty, rankingPlayerHighlightBackground.guiStyle, 1f);
		
		// Only rows 2 and 3 get a bar here, and both use the empty-bar texture.
		GUI.DrawTexture(GUIMaster.Get(GUILink_multiplayerobjectivescreen.rank_2_bar), rankingBarEmpty);
		
		GUI.DrawTexture(GUIMaster.Get(GUILink_multiplayerobjectivescreen.rank_3_bar), rankingBarEmpty);
		
		GUI.DrawTexture(GUIMaster.Get(GUILink_multiplayerobjectivescreen.player_1_check), doneCheck);
		GUI.DrawTexture(GUIMaster.Get(GUILink_multiplayerobjectivescreen.player_2_check), doneCheck);
		GUI.DrawTexture(GUIMaster.Get(GUILink_multiplayerobjectivescreen.player_3_check), doneCheck);
		
		GUI.DrawTexture(GUIMaster.Get(GUILink_multiplayerobjectivescreen.reward_1), firstPlaceAward);
		
		GUI.DrawTexture(GUIMaster.Get(GUILink_multiplayerobjectivescreen.reward_2), secondPlaceAward);
		
		GUI.DrawTexture(GUIMaster.Get(GUILink_multiplayerobjectivescreen.reward_3), thirdPlaceAward);
		
		// Frames come before photos, so wherever a photo rectangle overlaps its frame the photo
		// shows on top.
		GUI.DrawTexture(GUIMaster.Get(GUILink_multiplayerobjectivescreen.player_1_photoframe), photoFrame);
		GUI.DrawTexture(GUIMaster.Get(GUILink_multiplayerobjectivescreen.player_2_photoframe), photoFrame);
		GUI.DrawTexture(GUIMaster.Get(GUILink_multiplayerobjectivescreen.player_3_photoframe), photoFrame);
		
		GUI.DrawTexture(GUIMaster.Get(GUILink_multiplayerobjectivescreen.player_1_photo), defaultUserIcon);
		GUI.DrawTexture(GUIMaster.Get(GUILink_multiplayerobjectivescreen.player_2_photo), defaultUserIcon);
		GUI.DrawTexture(GUIMaster.Get(GUILink_multiplayerobjectivescreen.player_3_photo), defaultUserIcon);
		
		TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerobjectivescreen.player_1_name), "PLAYER 1 NAME", tableText.guiStyle, overlay, ScreenType.fontMultiplier);
		TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerobjectivescreen.player_2_name), "PLAYER 2 NAME", tableText.guiStyle, overlay, ScreenType.fontMultiplier);
		TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerobjectivescreen.player_3_name), "PLAYER 3 NAME", tableText.guiStyle, overlay, ScreenType.fontMultiplier);
		
		TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerobjectivescreen.player_1_winpoints), "+3", tableText.guiStyle, overlay, ScreenType.fontMultiplier);
		TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerobjectivescreen.player_2_winpoints), "+1", tableText.guiStyle, overlay, ScreenType.fontMultiplier);
		TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerobjectivescreen.player_3_winpoints), "+5", tableText.guiStyle, overlay, ScreenType.fontMultiplier);
		
		TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerobjectivescreen.rank_title), "RANK", tableText.guiStyle, overlay, ScreenType.fontMultiplier);
		TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerobjectivescreen.player_title), "PLAYER", tableText.guiStyle, overlay, ScreenType.fontMultiplier);
		TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerobjectivescreen.win_points_title), "WIN-POINTS", tableText.guiStyle, overlay, ScreenType.fontMultiplier);
		TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerobjectivescreen.ranking_number_title), "#", tableText.guiStyle, overlay, ScreenType.fontMultiplier);
		
		// The counter and the PREV/NEXT buttons below are the only elements placed through
		// GUILink_multiplayerjoinafterobjectivecomplete; everything else reuses the objective
		// screen's links.
		TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerjoinafterobjectivecomplete.counter), "1/2", counterText.guiStyle, overlay, ScreenType.fontMultiplier);
		
		// These use plain GUI.Button with no font multiplier, so their text size does not follow
		// ScreenType.fontMultiplier the way the TextUtils buttons do.
		GUI.Button(GUIMaster.Get(GUILink_multiplayerjoinafterobjectivecomplete.prev_button), "PREV", genericButton.guiStyle);
		GUI.Button(GUIMaster.Get(GUILink_multiplayerjoinafterobjectivecomplete.next_button), "NEXT", genericButton.guiStyle);
		
		TextUtils.Label(GUIMaster.Get(GUILink_multiplayerobjectivescreen.ranking_title),"RANKING: PREVIOUS MISSION", rankingTitle.guiStyle, ScreenType.fontMultiplier);
		
		// StretchToFill forces each separator to fill its rectangle exactly, ignoring aspect
		// ratio, unlike the background's ScaleToFit.
		GUI.DrawTexture(GUIMaster.Get(GUILink_multiplayerobjectivescreen.separator_1), rankingSeparator, ScaleMode.StretchToFill);
		GUI.DrawTexture(GUIMaster.Get(GUILink_multiplayerobjectivescreen.separator_2), rankingSeparator, ScaleMode.StretchToFill);
		
	}
}
