/*
 * Shows the end-of-round ranking: the mission objective, a paged table of players with points,
 * ranking bars and ready checks, and a countdown. PlayerList builds the pages with syncObject's
 * score comparer and is refreshed on activation and when players join or leave. The master client
 * saves each player's score when the screen opens and, once the countdown reaches zero, requests a
 * random cartridge. Cartridge change events set the objective text, and the Ready and exit buttons
 * hand off to MarkThisPlayerAsReady or leave for the lobby.
 */
using UnityEngine;
using System.Collections.Generic;

public class Results : BaseResultScreen {
    public GUIStyleAsset objectiveTitleText;
    public GUIStyleAsset rankingTable;
    public GUIStyleAsset objectiveDescText;
    public Texture2D rankingBarEmpty;
    public GUIStyleAsset genericButton;
    public Texture2D background;
    public Texture2D rankingSeparator;
    public Texture2D photoFrame;
    public GUIStyleAsset tableText;
    public Texture2D overlay;
    public Texture2D rankingBarFull;
    Texture2D defaultUserIcon;
    public GUIStyleAsset counterText;
    public GUIStyleAsset selectionBox;
    public GUIStyleAsset playerListIcon;
    public GUIStyleAsset tableTop;
    public GUIStyleAsset tableBottom;
    public GUIStyleAsset rankingTitle;
    public Texture2D doneCheck;

    [SerializeField]
    StateSyncObject syncObject;
    [SerializeField]
    int displayCountDownWhenSmaller = 10;

    PlayerList playerList;
    string objective;

    /// <summary>
    /// With the default of 10, the "starting in" text appears only for the last 10 or fewer counts
    /// of countDownTime.
    /// </summary>
    bool showCountDownTimer { get { return countDownTime <= displayCountDownWhenSmaller; } }


    protected override void Awake() {
        base.Awake();
        // Ordering of the list comes from syncObject.PhotonPlayerScoreComparer, read when the list
        // compares players.
        playerList = new PlayerList(3, (x, y) => { return syncObject.PhotonPlayerScoreComparer(x, y); });
        // Paired with the Unsubscribe in OnDestroy so the static dispatcher holds no handler for a
        // destroyed screen.
        StaticEventDispatcher.Subscribe<MultiplayerCartridgeChanged>(CartridgeChanged);
    }

    void OnDestroy() {
        StaticEventDispatcher.Unsubscribe<MultiplayerCartridgeChanged>(CartridgeChanged);
    }

    void CartridgeChanged(MultiplayerCartridgeChanged change) {
        // The prefab must carry an IGameCartridge component; the objective string is later used as
        // a localization key in OnGUI.
        var cartridge = (IGameCartridge)change.CartridgeSettings.Prefab.GetComponent(typeof(IGameCartridge));
        objective = cartridge.Objective;
    }

    protected override void Activate() {
        base.Activate();
        playerList.Refresh();
        // Only the master client saves, so each round's scores are sent once, not once per client.
        if (PhotonNetwork.isMasterClient)
            SaveScores();
    }

    void SaveScores() {
        // A lone player's session is not saved at all.
        if (PhotonNetwork.playerList.Length == 1)
            return;
        Debug.Log("[MASTERCLIENT] Saving client scores to backend.");
        var sessionData = new Dictionary<int, SessionSaveData>();
        var ranking = syncObject.GetPlayerRanking();
        foreach (var player in PhotonNetwork.playerList) {
            // Each player's "id" custom property must hold an integer string, or int.Parse throws
            // and the save stops.
            var personID = int.Parse(player.customProperties["id"].ToString());
            var score = syncObject.GetScoreByID(player.ID).ScoreTotal;
            var totalPlayers = PhotonNetwork.playerList.Length;
            // Ranking is a list of Photon IDs in rank order; index 1 gives rank 2, and a player
            // missing from it gets rank 0.
            var rank = ranking.IndexOf(player.ID) + 1;
            // Players with a negative person ID or no positive score are left out.
            if (personID < 0 || score <= 0)
                continue;
            // Keyed by person ID, so two players with the same ID make Add throw.
            sessionData.Add(personID, new SessionSaveData(score, totalPlayers, rank));
        }
        var saver = new SessionSaver(sessionData);
        saver.onSessionSaved += () => Debug.Log("[MASTERCLIENT] Saved scores to backend.");
    }

    protected override void UpdateMasterClient() {
        // Runs on each call while the countdown is at or below zero, with a random cartridge from
        // the scene's GameCartridgeShelf.
        if (PhotonNetwork.isMasterClient && countDownTime <= 0) {
            var shelf = (GameCartridgeShelf)GameObject.FindObjectOfType(typeof(GameCartridgeShelf));
            StaticEventDispatcher.Invoke<MultiplayerRequestCartridgeChange>(new MultiplayerRequestCartridgeChange(shelf.GetRandomGameCartridge()));
        }
        base.UpdateMasterClient();
    }

    void OnGUI() {
        if (!isActive)
            return;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), background, ScaleMode.StretchToFill);
        TextUtils.Label(GUIMaster.Get(GUILink_multiplayerobjectivescreen.objective_title), Localization.Translate("mission_objective").ToUpper(), objectiveTitleText.guiStyle, ScreenType.fontMultiplier);
        // objective stays null until the first cartridge change event arrives.
        TextUtils.Label(GUIMaster.Get(GUILink_gamelobby.desc_text), Localization.Translate(objective).ToUpper(), objectiveDescText.guiStyle, ScreenType.fontMultiplier);
        TextUtils.Label(GUIMaster.Get(GUILink_multiplayerobjectivescreen.ranking_block_top), string.Empty, tableTop.guiStyle);
        TextUtils.Label(GUIMaster.Get(GUILink_multiplayerobjectivescreen.ranking_block_bottom), string.Empty, tableBottom.guiStyle);
        GUI.DrawTexture(GUIMaster.Get(GUILink_multiplayerobjectivescreen.separator_1), rankingSeparator, ScaleMode.ScaleToFit);
        GUI.DrawTexture(GUIMaster.Get(GUILink_multiplayerobjectivescreen.separator_2), rankingSeparator, ScaleMode.ScaleToFit);
        TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerobjectivescreen.rank_title), Localization.Translate("rank_title").ToUpper(), tableText.guiStyle, overlay, ScreenType.fontMultiplier);
        TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerobjectivescreen.player_title), Localization.Translate("player_title").ToUpper(), tableText.guiStyle, overlay, ScreenType.fontMultiplier);
        TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerobjectivescreen.win_points_title), Localization.Translate("winpoints_title").ToUpper(), tableText.guiStyle, overlay, ScreenType.fontMultiplier);
        TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerobjectivescreen.ranking_number_title), Localization.Translate("player_number_title"), tableText.guiStyle, overlay, ScreenType.fontMultiplier);
        TextUtils.Label(GUIMaster.Get(GUILink_multiplayerobjectivescreen.ranking_title), Localization.Translate("ranking").ToUpper(), rankingTitle.guiStyle, ScreenType.fontMultiplier);
        if (showCountDownTimer)
            TextUtils.Label(GUIMaster.Get(GUILink_multiplayerobjectivescreen.starting_in), Localization.Translate("starting_in").ToUpper() + " " + countDownTime + " ...", tableText.guiStyle, ScreenType.fontMultiplier);

        // Only Ready and Error draw anything here; any other status leaves the table body empty.
        switch (playerList.status) {
            case PlayerList.Status.Ready:
                DrawPage(playerList.currentPage);
                break;
            case PlayerList.Status.Error:
                TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerhighscores.counter), Localization.Translate("error_loading").ToUpper(), counterText.guiStyle, overlay, ScreenType.fontMultiplier);
                break;
        }

        // Each PushGUIEnabled is matched by a PopGUIEnabled so disabled paging buttons don't
        // disable later controls.
        GUIUtils.PushGUIEnabled(playerList.hasNextPage);
        if (TextUtils.Button(GUIMaster.Get(GUILink_multiplayerhighscores.next), GUIMaster.Get(GUILink_multiplayerhighscores.next), Localization.Translate("next").ToUpper(), genericButton.guiStyle, ScreenType.fontMultiplier))
            playerList.NextPage();
        GUIUtils.PopGUIEnabled();
        // Page counter such as "2/5"; in the Error state it draws over the same rectangle as the
        // error message.
        TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerhighscores.counter), string.Format("{0}/{1}", playerList.currentPageNumber, playerList.totalPages), counterText.guiStyle, overlay, ScreenType.fontMultiplier);
        GUIUtils.PushGUIEnabled(playerList.hasPrevPage);
        if (TextUtils.Button(GUIMaster.Get(GUILink_multiplayerhighscores.prev), GUIMaster.Get(GUILink_multiplayerhighscores.prev), Localization.Translate("prev").ToUpper(), genericButton.guiStyle, ScreenType.fontMultiplier))
            playerList.PrevPage();
        GUIUtils.PopGUIEnabled();
        if (TextUtils.Button(GUIMaster.Get(GUILink_options.settings_button_exit_game_session), GUIMaster.Get(GUILink_options.settings_button_exit_game_session), Localization.Translate("exit_game_session").ToUpper(), genericButton.guiStyle, ScreenType.fontMultiplier))
            ToMainMenu();
        if (TextUtils.Button(GUIMaster.Get(GUILink_options.settings_button_resume_game), GUIMaster.Get(GUILink_options.settings_button_resume_game), Localization.Translate("ready").ToUpper(), genericButton.guiStyle, ScreenType.fontMultiplier))
            MarkThisPlayerAsReady();
    }

    void DrawPage(PlayerListPage page) {
        // Row i takes layout slot i + 1 in the GUI link names.
        for (int i = 0; i < page.count; i++) {
            DrawPageEntry(page[i], i);
        }
    }

    void DrawPageEntry(PlayerListEntry entry, int i) {
        // Every slot's rectangles are looked up by building an enum member name, so the enum needs
        // reward_N, player_N_* and rank_N_bar entries for each row, or Enum.Parse throws.
        var rect_reward = GUIMaster.Get((GUILink_multiplayerobjectivescreen)System.Enum.Parse(typeof(GUILink_multiplayerobjectivescreen), "reward_" + (i + 1)));
        TextUtils.Label(rect_reward, entry.number.ToString(), tableText.guiStyle, ScreenType.fontMultiplier);
        // draw PICTURE FRAME
        var rect_photoFrame = GUIMaster.Get((GUILink_multiplayerobjectivescreen)System.Enum.Parse(typeof(GUILink_multiplayerobjectivescreen), "player_" + (i + 1) + "_photoframe"));
        GUI.DrawTexture(rect_photoFrame, photoFrame);
        // draw player PICTURE
        var rect_photo = GUIMaster.Get((GUILink_multiplayerobjectivescreen)System.Enum.Parse(typeof(GUILink_multiplayerobjectivescreen), "player_" + (i + 1) + "_photo"));
       		GUI.DrawTexture(rect_photo,entry.person.picture);
		
        // draw NAME
        var rect_name = GUIMaster.Get((GUILink_multiplayerobjectivescreen)System.Enum.Parse(typeof(GUILink_multiplayerobjectivescreen), "player_" + (i + 1) + "_name"));
        TextUtils.LabelWithOverlay(rect_name, entry.person.name.ToString().ToUpper(), tableText.guiStyle, overlay, ScreenType.fontMultiplier);
        // draw POINTS
        var rect_points = GUIMaster.Get((GUILink_multiplayerobjectivescreen)System.Enum.Parse(typeof(GUILink_multiplayerobjectivescreen), "player_" + (i + 1) + "_winpoints"));
        TextUtils.LabelWithOverlay(rect_points, syncObject.GetScoreByID(entry.photonID).ScoreTotal.ToString(), tableText.guiStyle, overlay, ScreenType.fontMultiplier);
        // draw BAR
        var rect_bar = GUIMaster.Get((GUILink_multiplayerobjectivescreen)System.Enum.Parse(typeof(GUILink_multiplayerobjectivescreen), "rank_" + (i + 1) + "_bar"));
        GUI.DrawTexture(rect_bar, rankingBarEmpty);
        // The bar fills upward from the bottom: with height 100 and rank 0.25 the fill starts 75
        // down and is 25 tall, so rank is read as a 0 to 1 fraction.
        GUI.DrawTexture(new Rect(rect_bar.x, rect_bar.y + (rect_bar.height - rect_bar.height * entry.rank), rect_bar.width, rect_bar.height * entry.rank), rankingBarFull, ScaleMode.StretchToFill);
        // Check if ready
        bool isReady = playerReadyDictionary.ContainsKey(entry.photonID) ? playerReadyDictionary[entry.photonID] : false;
        if (isReady) {
            // draw check
            var rect_check = GUIMaster.Get((GUILink_multiplayerobjectivescreen)System.Enum.Parse(typeof(GUILink_multiplayerobjectivescreen), "player_" + (i + 1) + "_check"));
            GUI.DrawTexture(rect_check, doneCheck);
        }
    }

    void ToMainMenu() {
        // Leaves the Photon session first, then loads the lobby scene.
        MultiplayerUtils.Exit();
        Application.LoadLevel("MultiplayerLobby");
    }

    protected override void OnPhotonPlayerConnected(PhotonPlayer player) {
        base.OnPhotonPlayerConnected(player);
        // Skips the refresh while this component is disabled; Activate refreshes again on show.
        if (enabled)
            playerList.Refresh();
    }

    protected override void OnPhotonPlayerDisconnected(PhotonPlayer player) {
        base.OnPhotonPlayerDisconnected(player);
        if (enabled)
            playerList.Refresh();
    }
}
