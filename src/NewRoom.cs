/*
 * Runs the pre-game lobby screen built on BaseResultScreen's ready-and-countdown logic. Activate
 * restarts the base timer, has the master client request a random game cartridge, and marks the
 * local player ready. When all entries in the ready dictionary are true, the master shortens the
 * countdown for everyone. OnGUI draws the objective, a paged table of joined players from
 * PlayerList, the countdown once it is small enough, and paging and exit buttons. The objective
 * text comes from MultiplayerCartridgeChanged events, so the shown objective follows whichever
 * cartridge was last announced.
 */
using UnityEngine;

public class NewRoom : BaseResultScreen
{


    public GUIStyleAsset objectiveTitleText;
    public GUIStyleAsset objectiveDescText;
    public GUIStyleAsset rankingTableTop;
    public GUIStyleAsset rankingTableBottom;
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

    private Texture2D defaultUserIcon;

    /// <summary>
    /// The counter text.
    /// </summary>
    public GUIStyleAsset counterText;

    /// <summary>
    /// The player list.
    /// </summary>
    private PlayerList playerList;

    /// <summary>
    /// The time which the countdown is displayed.
    /// </summary>
    [SerializeField]
    private int displayCountDownWhenSmaller = 10;

    /// <summary>
    /// The objective.
    /// </summary>
    private string objective;

    /// <summary>
    /// Gets a value indicating whether this <see cref="NewRoom"/> show count down timer.
    /// </summary>
    /// <value><c>true</c> if show count down timer; otherwise, <c>false</c>.</value>
    private bool showCountDownTimer
    {
        get
        {
            // countDownTime rounds the remaining seconds up, so 2.3 seconds left reads as 3. With
            // the default fields the base timer starts 1000000 seconds out and stays hidden until
            // the all-ready shortcut drops it to 3, which is within 10.
            return countDownTime <= displayCountDownWhenSmaller;
        }
    }
    /// <summary>
    /// Awake this instance.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // Built in Awake so that Activate and the Photon callbacks find the list already present.
        playerList = new PlayerList(3);
        // Paired with the unsubscribe in OnDestroy so the static dispatcher stops calling into
        // this instance once it is destroyed.
        StaticEventDispatcher.Subscribe<MultiplayerCartridgeChanged>(CartridgeChanged);
    }
    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    void OnDestroy()
    {
        StaticEventDispatcher.Unsubscribe<MultiplayerCartridgeChanged>(CartridgeChanged);
    }
    /// <summary>
    /// Cartridges the changed.
    /// </summary>
    /// <param name="change">Change.</param>
    private void CartridgeChanged(MultiplayerCartridgeChanged change)
    {
        // The cartridge prefab must carry an IGameCartridge component, otherwise the cast yields
        // null and reading Objective throws.
        var cartridge = (IGameCartridge)change.CartridgeSettings.Prefab.GetComponent(typeof(IGameCartridge));
        objective = cartridge.Objective;
    }
    /// <summary>
    /// Activate this instance.
    /// </summary>
    protected override void Activate()
    {
        // Runs BaseResultScreen.Activate first, which clears allPlayersReady and restarts
        // targetEndTime, so the readiness marking below starts from a fresh timer.
        base.Activate();

        if (playerList != null)
        {
            playerList.Refresh();
        }
        if (PhotonNetwork.isMasterClient)
        {        

            // Only the master picks the game, and assumes a GameCartridgeShelf exists in the
            // scene; other clients learn the choice through the resulting cartridge-changed event.
            var shelf = (GameCartridgeShelf)GameObject.FindObjectOfType(typeof(GameCartridgeShelf));			
			StaticEventDispatcher.Invoke(new MultiplayerRequestCartridgeChange(shelf.GetRandomGameCartridge()));					
			
        }
        // Entering the room counts as being ready. The RPC goes to all clients, and on the master
        // it triggers the all-ready check that can shorten the timer.
        MarkThisPlayerAsReady();
        CheckIfAlone();
    }

    /// <summary>
    /// Raises the GU event.
    /// </summary>
    void OnGUI()
    {
        if (!isActive) return;

       
        // Drawn first so every later label and texture sits on top of it.
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), background, ScaleMode.ScaleAndCrop);

      
		TextUtils.Label(GUIMaster.Get(GUILink_multiplayerobjectivescreen.objective_title), Localization.Translate("game_lobby").ToUpper(), objectiveTitleText.guiStyle, ScreenType.fontMultiplier);
		TextUtils.Label(GUIMaster.Get(GUILink_gamelobby.desc_text), Localization.Translate(objective).ToUpper(), objectiveDescText.guiStyle, ScreenType.fontMultiplier);

		TextUtils.Label(GUIMaster.Get(GUILink_multiplayerobjectivescreen.ranking_block_top), string.Empty, rankingTableTop.guiStyle, 1);
		TextUtils.Label(GUIMaster.Get(GUILink_multiplayerobjectivescreen.ranking_block_bottom), string.Empty, rankingTableBottom.guiStyle, 1);
		GUI.DrawTexture(GUIMaster.Get(GUILink_multiplayerobjectivescreen.separator_1), rankingSeparator, ScaleMode.StretchToFill);
		GUI.DrawTexture(GUIMaster.Get(GUILink_multiplayerobjectivescreen.separator_2), rankingSeparator, ScaleMode.StretchToFill);

		TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerobjectivescreen.rank_title), Localization.Translate("rank_title").ToUpper(), tableText.guiStyle,overlay, ScreenType.fontMultiplier);
		TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerobjectivescreen.player_title), Localization.Translate("player_title").ToUpper(), tableText.guiStyle,overlay, ScreenType.fontMultiplier);
		TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerobjectivescreen.win_points_title), Localization.Translate("winpoints_title").ToUpper(), tableText.guiStyle,overlay, ScreenType.fontMultiplier);
		TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerobjectivescreen.ranking_number_title), Localization.Translate("player_number_title"), tableText.guiStyle,overlay, ScreenType.fontMultiplier);
		

		TextUtils.Label(GUIMaster.Get(GUILink_multiplayerobjectivescreen.ranking_title), Localization.Translate("joined_players").ToUpper(), rankingTitle.guiStyle, ScreenType.fontMultiplier);
		
		
		// The countdown line appears only once the threshold in showCountDownTimer is met.
		if (showCountDownTimer)
		{
			TextUtils.Label(GUIMaster.Get(GUILink_multiplayerobjectivescreen.starting_in), Localization.Translate("starting_in").ToUpper() + " " + countDownTime + " ...", tableText.guiStyle , ScreenType.fontMultiplier);			
		}
		
		
		
	

        // Any other list status draws no rows, but the paging controls below are still drawn.
        switch (playerList.status)
        {
            case PlayerList.Status.Ready:
                DrawPage(playerList.currentPage);
                break;
            case PlayerList.Status.Error:
				TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerhighscores.counter), Localization.Translate("error_loading").ToUpper(), counterText.guiStyle, overlay, ScreenType.fontMultiplier);	
                break;
        }

        // Disables the Next button when there is no further page; the matching Pop restores the
        // previous GUI.enabled so later controls are unaffected.
        GUIUtils.PushGUIEnabled(playerList.hasNextPage);        
		if (TextUtils.Button(GUIMaster.Get(GUILink_multiplayerhighscores.next), GUIMaster.Get(GUILink_multiplayerhighscores.next), Localization.Translate("next").ToUpper(), genericButton.guiStyle, ScreenType.fontMultiplier))		
        {
            playerList.NextPage();
        }
        GUIUtils.PopGUIEnabled();
		
		
		
		
		// Shows the current page over the total, for example 2/3.
		TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerhighscores.counter), string.Format("{0}/{1}", playerList.currentPageNumber, playerList.totalPages), counterText.guiStyle, overlay, ScreenType.fontMultiplier);	
		
		
		
		

        GUIUtils.PushGUIEnabled(playerList.hasPrevPage);
		if (TextUtils.Button(GUIMaster.Get(GUILink_multiplayerhighscores.prev), GUIMaster.Get(GUILink_multiplayerhighscores.prev), Localization.Translate("prev").ToUpper(), genericButton.guiStyle, ScreenType.fontMultiplier))	
		{
			playerList.PrevPage();
		}
		GUIUtils.PopGUIEnabled();
		
		
		// The exit button is drawn every frame regardless of ready state or countdown.
		if (TextUtils.Button(GUIMaster.Get(GUILink_options.settings_button_exit_game_session), GUIMaster.Get(GUILink_options.settings_button_exit_game_session), Localization.Translate("exit_game_session").ToUpper(), genericButton.guiStyle, ScreenType.fontMultiplier))		
			
            ToMainMenu();		
		
		
		
    }

    /// <summary>
    /// Draws the page.
    /// </summary>
    /// <param name="page">Page.</param>
    private void DrawPage(PlayerListPage page)
    {
        for (int i = 0; i < page.count; i++)
        {
   
            DrawPageEntry(page[i], i);
        }
    }

    /// <summary>
    /// Draws the page entry.
    /// </summary>
    /// <param name="entry">Entry.</param>
    private void DrawPageEntry(PlayerListEntry entry, int i)
    {
		// Layout rectangles are found by building enum member names from the 1-based row, so row 0
		// looks up reward_1. Enum.Parse throws if a page has more rows than the enum has matching
		// names.
		var numberRect = GUIMaster.Get((GUILink_multiplayerobjectivescreen)System.Enum.Parse(typeof(GUILink_multiplayerobjectivescreen), "reward_" + (i + 1)));
		TextUtils.Label(numberRect, entry.number.ToString(), tableText.guiStyle, ScreenType.fontMultiplier);
				

		var photoFrameRect = GUIMaster.Get((GUILink_multiplayerobjectivescreen)System.Enum.Parse(typeof(GUILink_multiplayerobjectivescreen), "player_" + (i + 1) + "_photoframe"));					

		GUI.DrawTexture(photoFrameRect, photoFrame);


		var photoRect = GUIMaster.Get((GUILink_multiplayerobjectivescreen)System.Enum.Parse(typeof(GUILink_multiplayerobjectivescreen), "player_" + (i + 1) + "_photo"));
		GUI.DrawTexture(photoRect, entry.person.picture);
		
			
					
		var nameRect = GUIMaster.Get((GUILink_multiplayerobjectivescreen)System.Enum.Parse(typeof(GUILink_multiplayerobjectivescreen), "player_" + (i + 1) + "_name"));
		TextUtils.LabelWithOverlay(nameRect, entry.person.name.ToString().ToUpper(), tableText.guiStyle, overlay, ScreenType.fontMultiplier);
			
		
			
		var winpointsRect = GUIMaster.Get((GUILink_multiplayerobjectivescreen)System.Enum.Parse(typeof(GUILink_multiplayerobjectivescreen), "player_" + (i + 1) + "_winpoints"));
		TextUtils.LabelWithOverlay(winpointsRect, entry.winPoints.ToString(), tableText.guiStyle, overlay, ScreenType.fontMultiplier);
			
		
				
		// The empty bar is drawn at full size, then the full bar is drawn over it.
		var rankRect = GUIMaster.Get((GUILink_multiplayerobjectivescreen)System.Enum.Parse(typeof(GUILink_multiplayerobjectivescreen), "rank_" + (i + 1) + "_bar"));
		GUI.DrawTexture(rankRect, rankingBarEmpty);
		
		// The filled part grows upward from the bar's bottom edge: with a height of 100 and a rank
		// of 0.25, the fill starts 75 pixels down and is 25 pixels tall.
		GUI.DrawTexture(new Rect(rankRect.x, rankRect.y + (rankRect.height - rankRect.height * entry.rank), rankRect.width, rankRect.height * entry.rank), rankingBarFull, ScaleMode.ScaleAndCrop);
    }

    /// <summary>
    /// Leaves the game.
    /// </summary>
    private void ToMainMenu()
    {
        // Exits the multiplayer session before loading the lobby scene.
        MultiplayerUtils.Exit();        
        Application.LoadLevel("MultiplayerLobby");
    }

    /// <summary>
    /// Raises the photon player connected event.
    /// </summary>
    /// <param name="player">Player.</param>
    protected override void OnPhotonPlayerConnected(PhotonPlayer player)
    {
        // On the master, the base sends the new player the current end time and every ready mark
        // so their countdown and table match.
        base.OnPhotonPlayerConnected(player);
        // The table is refreshed only while this component is enabled.
        if (this.enabled)
        {
            playerList.Refresh();
        }    
        CheckIfAlone();
    }

    /// <summary>
    /// Raises the photon player disconnected event.
    /// </summary>
    /// <param name="player">Player.</param>
    protected override void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
        base.OnPhotonPlayerDisconnected(player);
        if (this.enabled)
        {
            playerList.Refresh();
        }
        // When one player remains, the timer is shortened to the all-ready wait on this client,
        // and the master also pushes it to the others, so a lone player is not left waiting on the
        // long default timer.
        if (PhotonNetwork.playerList.Length == 1)
        {
            SyncPlayersReadyTimer();
        }
        CheckIfAlone();
    }

    /// <summary>
    /// Checks if alone.
    /// </summary>
    private void CheckIfAlone()
    {

    }
}
