/*
 * Provides the multiplayer main menu as an InterfaceScreen. It refreshes the session when the
 * screen is activated and draws only while isActive is set. Its buttons log an analytics design
 * event where one is given, then send a navigation event (Previous, Next, NextAlternative,
 * Leaderboard or Share) through SendEvent. Non-guest sessions also see their rank, games won, win
 * points and games ended last, plus leaderboard and share buttons. These values are read from
 * SessionManager.session.data on every GUI pass, so changes to them show without reactivating the
 * screen.
 */
using UnityEngine;

using Lang = Localization.Language;

public class MultiplayerJoinCreateRoom : InterfaceScreen {
	
	public GUIStyleAsset objectiveTitleText;
	
	public GUIStyleAsset rankingTable;
	public GUIStyleAsset genericButton;
	
		
	public Texture2D background;
	public GUIStyleAsset tableText;
	public GUIStyleAsset descriptionText;
	public Texture2D overlay;
	public Texture2D horizontalSeparator;
		
	/// <summary>
	/// Runs the base activation first and then asks SessionManager for a refresh. The refresh
	/// therefore happens once each time the screen becomes active rather than on every OnGUI pass.
	/// </summary>
	protected override void Activate ()
	{
		base.Activate ();
		
		SessionManager.RefreshSession();
	}
	
	
	void OnGUI(){
		
		// OnGUI runs on every GUI event whether or not the screen is active; this check keeps an
		// inactive screen from drawing or handling clicks.
		if(isActive){
			
		GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), background, ScaleMode.ScaleToFit);
		// Keys are translated and uppercased on every pass, so a change of language shows on the
		// next frame.
		TextUtils.Label(GUIMaster.Get(GUILink_multiplayerobjectivescreen.objective_title), Localization.Translate("multiplayer_game").ToUpper(), objectiveTitleText.guiStyle, ScreenType.fontMultiplier);
		TextUtils.Label(GUIMaster.Get(GUILink_gamelobby.desc_text), Localization.Translate("multiplayer_description").ToUpper(), descriptionText.guiStyle, ScreenType.fontMultiplier);
		
		
		// TextUtils.Button returns true on the click, and only then is the named event handed to
		// the screen flow through SendEvent.
		if(TextUtils.Button(GUIMaster.Get(GUILink_options.settings_button_exit_game_session),
					GUIMaster.Get(GUILink_options.settings_button_exit_game_session),
					Localization.Translate("back").ToUpper(),
					genericButton.guiStyle, ScreenType.fontMultiplier)){
			SendEvent("Previous");
		}
		
		if(TextUtils.Button(GUIMaster.Get(GUILink_multiplayermainmenu.join_room),
					GUIMaster.Get(GUILink_multiplayermainmenu.join_room),
					Localization.Translate("join_room").ToUpper(),
					genericButton.guiStyle, ScreenType.fontMultiplier)){
			// Each menu button logs its own design event name before navigating, so the analytics
			// call runs even when the transition then replaces this screen.
			GA.API.Design.NewEvent("BTN_Multiplayer_JoinGame");
			SendEvent("Next");
		}
		
		if(TextUtils.Button(GUIMaster.Get(GUILink_multiplayermainmenu.create_room),
					GUIMaster.Get(GUILink_multiplayermainmenu.create_room),
					Localization.Translate("create_room").ToUpper(),
					genericButton.guiStyle, ScreenType.fontMultiplier)){
			GA.API.Design.NewEvent("BTN_Multiplayer_CreateGame");
			SendEvent("NextAlternative");
		}
		
		// Guest sessions skip every stat row, the leaderboard and share buttons and separator_2;
		// separator_1 below is drawn for both kinds of session.
		if(!SessionManager.session.isGuest){
			TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayermainmenu.current_rank_label), Localization.Translate("current_rank").ToUpper()+":", tableText.guiStyle, overlay, ScreenType.fontMultiplier);
			// The title's ToString, uppercased, is the key looked up in the ranks sheet, so the
			// keys in that sheet must be in upper case to match.
			TextUtils.Label(GUIMaster.Get(GUILink_multiplayermainmenu.current_rank), Localization.TranslateSheet("ranks", SessionManager.session.data.title.ToString().ToUpper()), tableText.guiStyle, ScreenType.fontMultiplier);
			
			TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayermainmenu.games_won_label), Localization.Translate("games_won").ToUpper()+":", tableText.guiStyle, overlay, ScreenType.fontMultiplier);
			// The counts are plain numbers, so ToUpper leaves their digits unchanged.
			TextUtils.Label(GUIMaster.Get(GUILink_multiplayermainmenu.games_won), SessionManager.session.data.gamesWon.ToString().ToUpper(), tableText.guiStyle, ScreenType.fontMultiplier);
			
			TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayermainmenu.win_pointlabel), Localization.Translate("win_points").ToUpper()+":", tableText.guiStyle, overlay, ScreenType.fontMultiplier);
			TextUtils.Label(GUIMaster.Get(GUILink_multiplayermainmenu.win_points), SessionManager.session.data.winPoints.ToString().ToUpper(), tableText.guiStyle, ScreenType.fontMultiplier);
			
			TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayermainmenu.ended_last_label), Localization.Translate("ended_last").ToUpper()+":", tableText.guiStyle, overlay, ScreenType.fontMultiplier);
			TextUtils.Label(GUIMaster.Get(GUILink_multiplayermainmenu.ended_last), SessionManager.session.data.gamesEndedLast.ToString().ToUpper(), tableText.guiStyle, ScreenType.fontMultiplier);
			
			if(TextUtils.Button(GUIMaster.Get(GUILink_multiplayermainmenu.highscore_button),
						GUIMaster.Get(GUILink_multiplayermainmenu.highscore_button),
						Localization.Translate("leaderboards_title").ToUpper(),
						genericButton.guiStyle, ScreenType.fontMultiplier)){
				GA.API.Design.NewEvent("BTN_Multiplayer_Leaderboard");
				SendEvent("Leaderboard");
			}
			
			
			if(TextUtils.Button(GUIMaster.Get(GUILink_multiplayermainmenu.share_button),
						GUIMaster.Get(GUILink_multiplayermainmenu.share_button),
						Localization.Translate("share").ToUpper(),
						genericButton.guiStyle, ScreenType.fontMultiplier)){
				GA.API.Design.NewEvent("BTN_Multiplayer_Share");
				SendEvent("Share");
			}
			
			GUI.DrawTexture(GUIMaster.Get(GUILink_multiplayermainmenu.separator_2), horizontalSeparator);
		}
			
		// Drawn outside the guest check, so this separator appears for guests and signed-in
		// players alike.
		GUI.DrawTexture(GUIMaster.Get(GUILink_multiplayermainmenu.separator_1), horizontalSeparator);
		}
	}

}
