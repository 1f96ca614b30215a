/*
 * Draws a paged multiplayer leaderboard. Start creates the Leaderboard object, and every OnGUI
 * pass draws the table chrome and then switches on its status: Ready draws the current page and a
 * page counter, while Loading and Error show only a message. The Next and Prev buttons call the
 * Leaderboard's paging methods and are enabled from its hasNextPage and hasPrevPage flags. The
 * entry belonging to the signed-in session's person is tinted green.
 */
using UnityEngine;

public class MultiplayerLeaderboards : InterfaceScreen 
{
	public GUIStyleAsset objectiveTitleText;
	public GUIStyleAsset rankingTable;
	public Texture2D rankingBarEmpty;
 	public GUIStyleAsset genericButton;
	public Texture2D background;
	public Texture2D rankingSeparator;
	public Texture2D photoFrame;
	public GUIStyleAsset tableText;
	public Texture2D overlay;
	public Texture2D rankingBarFull;
	public GUIStyleAsset counterText;
	public GUIStyleAsset selectionBox;
	public GUIStyleAsset tableTop;
	public GUIStyleAsset tableBottom;

	private Leaderboard leaderboard;

	private void Start()
	{
		// Text in tableText can run past its rect instead of being cut off.
		tableText.guiStyle.clipping = TextClipping.Overflow;

		leaderboard = new Leaderboard(5);
	}

	private void OnGUI()
	{
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), background, ScaleMode.ScaleAndCrop);

		TextUtils.Label(GUIMaster.Get(GUILink_multiplayerhighscores.highscore_title), Localization.Translate("leaderboards_title").ToUpper(), objectiveTitleText.guiStyle, ScreenType.fontMultiplier);

		// Table
		TextUtils.Label(GUIMaster.Get(GUILink_multiplayerhighscores.table_top), string.Empty, tableTop.guiStyle);
		TextUtils.Label(GUIMaster.Get(GUILink_multiplayerhighscores.table_bottom), string.Empty, tableBottom.guiStyle);
		TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerhighscores.player_rank_title), Localization.Translate("player_number_title").ToUpper(), tableText.guiStyle, overlay, ScreenType.fontMultiplier);
		TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerhighscores.player_title), Localization.Translate("player_title").ToUpper(), tableText.guiStyle, overlay, ScreenType.fontMultiplier);
		TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerhighscores.rank_title), Localization.Translate("rank_title").ToUpper(), tableText.guiStyle, overlay, ScreenType.fontMultiplier);
		TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerhighscores.win_points), Localization.Translate("winpoints_title").ToUpper(), tableText.guiStyle, overlay, ScreenType.fontMultiplier);

		// Only the Ready state draws rows; the other states leave the table empty with a message
		// in the counter slot.
		switch(leaderboard.status)
		{
			case Leaderboard.Status.Ready:
				DrawLeaderboardPage(leaderboard.currentPage);
				TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerhighscores.counter), Localization.Translate("page_number_separator", leaderboard.currentPageNumber.ToString(), leaderboard.totalPages.ToString()).ToUpper(), counterText.guiStyle, overlay, ScreenType.fontMultiplier);
				break;
			case Leaderboard.Status.Loading:
				TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerhighscores.counter), Localization.Translate("loading").ToUpper(), counterText.guiStyle, overlay, ScreenType.fontMultiplier);
				break;
			case Leaderboard.Status.Error:
				TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerhighscores.counter), Localization.Translate("error_loading").ToUpper(), counterText.guiStyle, overlay, ScreenType.fontMultiplier);
				break;
		}

		if(TextUtils.Button(GUIMaster.Get(GUILink_options.settings_button_exit_game_session), GUIMaster.Get(GUILink_options.settings_button_exit_game_session), Localization.Translate("main_menu").ToUpper(), genericButton.guiStyle, ScreenType.fontMultiplier))
		{
			SendEvent("Back");
		}

		GUI.DrawTexture(GUIMaster.Get(GUILink_multiplayerhighscores.separator_1), rankingSeparator, ScaleMode.StretchToFill);
		GUI.DrawTexture(GUIMaster.Get(GUILink_multiplayerhighscores.separator_2), rankingSeparator, ScaleMode.StretchToFill);

		// Each Push is paired with a Pop, which restores whatever GUI.enabled value was set
		// before.
		GUIUtils.PushGUIEnabled(leaderboard.hasNextPage);
		if(TextUtils.Button(GUIMaster.Get(GUILink_multiplayerhighscores.next), GUIMaster.Get(GUILink_multiplayerhighscores.next), Localization.Translate("next_button").ToUpper(), genericButton.guiStyle, ScreenType.fontMultiplier))
		{
			leaderboard.NextPage();
		}
		GUIUtils.PopGUIEnabled();

		GUIUtils.PushGUIEnabled(leaderboard.hasPrevPage);
		if(TextUtils.Button(GUIMaster.Get(GUILink_multiplayerhighscores.prev), GUIMaster.Get(GUILink_multiplayerhighscores.prev), Localization.Translate("prev_button").ToUpper(), genericButton.guiStyle, ScreenType.fontMultiplier))
		{
			leaderboard.PrevPage();
		}
		GUIUtils.PopGUIEnabled();
	}

	/// <summary>
	/// Row i uses the layout slots named with i + 1; Enum.Parse throws for a name with no enum
	/// member, so page.count must not exceed the slots defined.
	/// </summary>
	private void DrawLeaderboardPage(LeaderboardPage page)
	{
		for(int i = 0; i < page.count; i++)
		{
			DrawLeaderboardEntry(page[i], i);
		}
	}

	private void DrawLeaderboardEntry(LeaderboardEntry entry, int i)
	{
		// Compares the entry's person with the current session's person, and only when a session
		// exists.
		bool isCurrentSession = SessionManager.hasSession && entry.person == SessionManager.session.person;

		// The tint covers the name and number only; it is popped before the photo so the picture
		// is drawn untinted.
		GUIUtils.PushGUIColor(isCurrentSession ? Color.green : Color.white);
		Rect nameR = GUIMaster.Get((GUILink_multiplayerhighscores)System.Enum.Parse(typeof(GUILink_multiplayerhighscores), "player_" + (i+1).ToString() + "_name"));
		TextUtils.LabelWithOverlay(nameR, entry.person.name.ToString().ToUpper(), tableText.guiStyle, overlay, ScreenType.fontMultiplier);	

		Rect nameN = GUIMaster.Get((GUILink_multiplayerhighscores)System.Enum.Parse(typeof(GUILink_multiplayerhighscores), "player_" + (i+1).ToString() + "_number"));
		TextUtils.Label(nameN, entry.number.ToString(), tableText.guiStyle, ScreenType.fontMultiplier);	
		GUIUtils.PopGUIColor();

		Rect framer = GUIMaster.Get((GUILink_multiplayerhighscores)System.Enum.Parse(typeof(GUILink_multiplayerhighscores), "player_" + (i+1).ToString() + "_photoframe"));
		GUI.DrawTexture(framer, photoFrame);
		Rect personr = GUIMaster.Get((GUILink_multiplayerhighscores)System.Enum.Parse(typeof(GUILink_multiplayerhighscores), "player_" + (i + 1).ToString() + "_photo"));
		GUI.DrawTexture(personr, entry.person.picture);

		Rect winr = GUIMaster.Get((GUILink_multiplayerhighscores)System.Enum.Parse(typeof(GUILink_multiplayerhighscores), "player_" + (i+1) + "_winpoints"));
		TextUtils.LabelWithOverlay(winr, entry.winPoints.ToString(), tableText.guiStyle, overlay, ScreenType.fontMultiplier);	

		Rect rankr = GUIMaster.Get((GUILink_multiplayerhighscores)System.Enum.Parse(typeof(GUILink_multiplayerhighscores), "rank_" + (i+1)));
		GUI.DrawTexture(rankr, rankingBarEmpty);
		// The filled bar grows upward from the bottom with entry.rank as its height fraction: for
		// a 100-pixel slot and rank 0.25, it starts 75 pixels down and is 25 pixels tall.
		GUI.DrawTexture(new Rect(rankr.x, rankr.y + (rankr.height - (rankr.height * entry.rank)), rankr.width, rankr.height * entry.rank), rankingBarFull, ScaleMode.ScaleAndCrop);
	}
}
