/*
 * A multiplayer screen that, once activated, shows a player-list icon; clicking the icon opens a
 * full-screen, paged table of players with their rank, name, photo and current score. A PlayerList
 * created in Start supplies the pages and orders players through the sync object's score comparer.
 * The score column heading comes from the cartridge's ScoreDescription, which arrives through the
 * static event dispatcher. Opening the table hides the waypoint marker HUD and closing it restores
 * the HUD. Player joins and leaves refresh the list only while the table is open.
 */
using System;
using UnityEngine;

public class PlayerListScreen : MonoBehaviour, IMultiplayerScreen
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
    private Texture2D defaultUserIcon;
    public GUIStyleAsset counterText;
    public GUIStyleAsset selectionBox;
    public GUIStyleAsset playerListIcon;
    public GUIStyleAsset tableTop;
    public GUIStyleAsset tableBottom;
    [SerializeField]
    private StateSyncObject syncObject;
    /// <summary>
    /// isActive controls whether the icon is drawn at all and is set by Activate and Deactivate;
    /// drawScreen controls whether the full table is open on top of it.
    /// </summary>
    private bool isActive;
    private bool drawScreen;
    private PlayerList playerList;
    /// <summary>
    /// Localization key for the score column heading; it stays null until a
    /// MultiplayerCartridgeChanged message arrives.
    /// </summary>
    private string scoreDescription;

    private void Awake()
    {
        // Pairs with the Unsubscribe in OnDestroy, so the dispatcher stops calling back into a
        // destroyed component.
        StaticEventDispatcher.Subscribe<MultiplayerCartridgeChanged>(
            this.CartridgeChanged);
    }

    private void OnDestroy()
    {
        StaticEventDispatcher.Unsubscribe<MultiplayerCartridgeChanged>(
            this.CartridgeChanged);
    }

    private void CartridgeChanged(MultiplayerCartridgeChanged message)
    {
        // Reads ScoreDescription from the IGameCartridge component on the cartridge prefab; a
        // prefab without that component makes the property access throw.
        this.scoreDescription = ((IGameCartridge) message.CartridgeSettings.Prefab
            .GetComponent(typeof(IGameCartridge))).ScoreDescription;
    }

    private void Start()
    {
        // The lambda reads syncObject each time it compares two players, so the serialized
        // reference must be set before the list sorts anything.
        this.playerList = new PlayerList(5, (x, y) => this.syncObject.PhotonPlayerScoreComparer(x, y));
    }

    protected void OnGUI()
    {
        // Lower GUI.depth values draw in front, so -1100 places this screen above OnGUI scripts
        // that use higher depths.
        GUI.depth = -1100;
        if (!this.isActive)
            return;
        // The icon stays clickable while the table is open; the guard in ActivateScreen turns
        // repeat clicks into no-ops.
        if (TextUtils.Button(GUIMaster.Get(GUILink_multiplayerlistofplayers.list_of_player_icon),
            GUIMaster.Get(GUILink_multiplayerlistofplayers.list_of_player_icon_collider), string.Empty,
            this.playerListIcon.guiStyle, ScreenType.fontMultiplier))
            this.ActivateScreen();
        if (!this.drawScreen)
            return;
        this.DrawPlayerListScreen();
    }

    private void ActivateScreen()
    {
        // The guard means the analytics event, the HUD disable and the page reset run once per
        // opening, not once per click.
        if (this.drawScreen)
            return;
        this.drawScreen = true;
        GA.API.Design.NewEvent("Multiplayer_Playerlist_Opened");
        Hierarchy.GetComponentWithTag<WaypointMarkerHUD>("MarkerHUD").Disable();
        this.playerList.ResetPage();
    }

    private void DeactivateScreen()
    {
        // The guard stops the HUD from being re-enabled when the table was never opened, for
        // example when Deactivate is called.
        if (!this.drawScreen)
            return;
        Hierarchy.GetComponentWithTag<WaypointMarkerHUD>("MarkerHUD").Enable();
        this.drawScreen = false;
    }

    private void DrawPlayerListScreen()
    {
        // The background is drawn first so that every later label and button is painted on top of
        // it.
        GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), this.background,
            ScaleMode.ScaleAndCrop);
        TextUtils.Label(GUIMaster.Get(GUILink_multiplayerhighscores.highscore_title), Localization.Translate("list_of_players").ToUpper(), this.objectiveTitleText.guiStyle, ScreenType.fontMultiplier);
        TextUtils.Label(GUIMaster.Get(GUILink_multiplayerhighscores.table_top), string.Empty, this.tableTop.guiStyle, 1f);
        TextUtils.Label(GUIMaster.Get(GUILink_multiplayerhighscores.table_bottom), string.Empty, this.tableBottom.guiStyle, 1f);
        TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerhighscores.player_rank_title),
            Localization.Translate("player_number_title").ToUpper(), this.tableText.guiStyle, this.overlay,
            ScreenType.fontMultiplier);
        TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerhighscores.player_title),
            Localization.Translate("player_title").ToUpper(), this.tableText.guiStyle, this.overlay,
            ScreenType.fontMultiplier);
        TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerlistofplayers.mission_goal_description_0),
            Localization.Translate(this.scoreDescription).ToUpper(), this.tableText.guiStyle, this.overlay,
            ScreenType.fontMultiplier);
        GUI.DrawTexture(GUIMaster.Get(GUILink_multiplayerlistofplayers.separator), this.rankingSeparator,
            ScaleMode.StretchToFill);
        // The close button reuses the options screen's exit-session rect as both its drawn area
        // and its clickable area.
        if (TextUtils.Button(GUIMaster.Get(GUILink_options.settings_button_exit_game_session),
            GUIMaster.Get(GUILink_options.settings_button_exit_game_session),
            Localization.Translate("close").ToUpper(), this.genericButton.guiStyle, ScreenType.fontMultiplier))
            this.DeactivateScreen();
        if (TextUtils.Button(GUIMaster.Get(GUILink_multiplayerhighscores.prev),
            GUIMaster.Get(GUILink_multiplayerhighscores.prev),
            Localization.Translate("prev_button").ToUpper(), this.genericButton.guiStyle, ScreenType.fontMultiplier))
            this.playerList.PrevPage();
        if (TextUtils.Button(GUIMaster.Get(GUILink_multiplayerhighscores.next),
            GUIMaster.Get(GUILink_multiplayerhighscores.next),
            Localization.Translate("next_button").ToUpper(), this.genericButton.guiStyle, ScreenType.fontMultiplier))
            this.playerList.NextPage();
        // Any status other than Ready or Error draws neither the rows nor the counter.
        switch (this.playerList.status)
        {
            case PlayerList.Status.Ready:
                this.DrawPage(this.playerList.currentPage);
                // Shows the page position, for example "2/4" for the second of four pages.
                TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerhighscores.counter), string.Format(
                    "{0}/{1}",
                    this.playerList.currentPageNumber, this.playerList.totalPages),
                    this.counterText.guiStyle, this.overlay, ScreenType.fontMultiplier);
                break;
            case PlayerList.Status.Error:
                TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_multiplayerhighscores.counter),
                    Localization.Translate("error_loading").ToUpper(), this.counterText.guiStyle, this.overlay,
                    ScreenType.fontMultiplier);
                break;
        }
    }

    private void DrawPage(PlayerListPage page)
    {
        // The index passed on is the row's position on screen, not the player's rank.
        for (int index = 0; index < page.count; ++index)
            this.DrawPageEntry(page[index], index);
    }

    private void DrawPageEntry(PlayerListEntry entry, int i)
    {
        // Row rects are found by enum name built from the row index, so row 0 maps to
        // player_1_number, player_1_name and so on. Enum.Parse throws if a page holds more rows
        // than the enum defines.
        TextUtils.Label(
            GUIMaster.Get(
                (Enum) Enum.Parse(typeof(GUILink_multiplayerhighscores), "player_" + (i + 1).ToString() + "_number")),
            entry.number.ToString(), this.tableText.guiStyle, ScreenType.fontMultiplier);
        TextUtils.LabelWithOverlay(
            GUIMaster.Get((Enum) Enum.Parse(typeof(GUILink_multiplayerhighscores),
                "player_" + (i + 1).ToString() + "_name")), entry.person.name.ToUpper(), this.tableText.guiStyle,
            this.overlay, ScreenType.fontMultiplier);
        GUI.DrawTexture(
            GUIMaster.Get(
                (Enum) Enum.Parse(typeof(GUILink_multiplayerhighscores),
                    "player_" + (i + 1).ToString() + "_photoframe")), this.photoFrame);
        Rect rect = GUIMaster.Get(
            (Enum) Enum.Parse(typeof(GUILink_multiplayerhighscores),
                "player_" + (i + 1).ToString() + "_photo"));
        GUI.DrawTexture(rect, entry.person.picture);
        // The score cell uses mission_goal_description_(i+1), below the header at
        // mission_goal_description_0, and the score is looked up by photonID on every GUI pass.
        TextUtils.LabelWithOverlay(
            GUIMaster.Get((Enum) Enum.Parse(typeof(GUILink_multiplayerlistofplayers),
                "mission_goal_description_" + (i + 1).ToString())),
            this.syncObject.GetScoreByID(entry.photonID).ScoreTotal.ToString(), this.tableText.guiStyle,
            this.overlay, ScreenType.fontMultiplier);
    }

    private void OnPhotonPlayerConnected()
    {
        // Only an open table is refreshed; while it is closed the join is ignored here.
        if (!this.drawScreen)
            return;
        this.playerList.Refresh();
    }

    private void OnPhotonPlayerDisconnected()
    {
        // Same rule as for joins: only an open table is refreshed.
        if (!this.drawScreen)
            return;
        this.playerList.Refresh();
    }

    public void Activate()
    {
        // The icon is shown, but the table stays closed until the icon is clicked.
        this.isActive = true;
        this.drawScreen = false;
    }

    public void Deactivate()
    {
        this.isActive = false;
        // Hides the icon and, if the table was open, closes it and re-enables the marker HUD.
        this.DeactivateScreen();
    }

    /// <summary>
    /// The per-tick hooks do nothing for this screen, and Finished always reports false.
    /// </summary>
    public void UpdateClient()
    {
    }

    public void UpdateMasterClient()
    {
    }

    public bool Finished
    {
        get { return false; }
    }
}
