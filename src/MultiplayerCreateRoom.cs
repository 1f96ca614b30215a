/*
 * Lets the player create a multiplayer room with an optional name and password, then moves to the
 * next screen once the room exists. Text typed into the fields goes through the roomName and
 * password setters, which cut it to length and, for the name, uppercase and filter it. The Create
 * button checks the name is unique and calls CreateRoom, which sets connectingToRoom so OnGUI
 * shows only a waiting message. Photon's OnCreatedRoom callback starts the MoveToNextScene
 * coroutine; on OnPhotonCreateRoomFailed, a generated name is retried once and a typed name brings
 * back the error message.
 */
using System.Collections;
using UnityEngine;

public class MultiplayerCreateRoom : InterfaceScreen {
    public GUIStyleAsset objectiveTitleText;
    public GUIStyleAsset genericButton;
    public Texture2D background;
    public GUIStyleAsset tableText;
    public GUIStyleAsset tableTextCentered;
    public Texture2D overlay;
    public GUIStyleAsset textfield;
    public GUIStyleAsset searchTextStyle;
    public GUIStyleAsset descriptionText;

    string roomNameInput;
    string _roomName = string.Empty;
    string _password;

    bool connectingToRoom;
    bool roomNameUnique;
    bool joiningWithEmptyName;
    public int MaxPlayers = 8;
    /// <summary>
    /// The getter returns the filtered, uppercased name; roomNameInput keeps the raw text, cut to
    /// 30 characters, for change detection.
    /// </summary>
    private string roomName {
        get {
            return _roomName;
        }
        set {
            // Runs only when the text differs from the last raw input, so an unchanged field each
            // frame leaves the error flag alone.
            if (roomNameInput != value) {
                if (!roomNameUnique)
                    roomNameUnique = true;
                // A 35-character entry keeps its first 30 characters; value must not be null, as
                // Length is read.
                roomNameInput = value.Length > 30 ? value.Substring(0, 30) : value;
                _roomName = SessionManager.profanityFilter.FilterInput(roomNameInput.ToUpper());
            }
        }
    }
    private string password {
        get {
            return _password;
        }
        set {
            // Cuts the password to 20 characters; a null value would throw on Length.
            _password = value.Length > 20 ? value.Substring(0, 20) : value;
        }
    }

    protected override void Activate() {
        base.Activate();
        // Assigning through the setter also resets roomNameInput and clears the error flag.
        roomName = string.Empty;
        password = string.Empty;
        roomNameUnique = true;
        joiningWithEmptyName = false;
    }

    protected override void Deactivate() {
        base.Deactivate();
        // Stops a pending MoveToNextScene, so a screen left while waiting for the room never sends
        // "Next".
        StopAllCoroutines();
    }

    void OnGUI() {
        if (!isActive)
            return;
        // While a create request is pending, only the waiting message is drawn and input is
        // blocked.
        if (connectingToRoom) {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), background, ScaleMode.StretchToFill);
            TextUtils.Label(GUIMaster.Get(GUILink_createroom.connecting_message), Localization.Translate("creating_room").ToUpper(), tableTextCentered.guiStyle, ScreenType.fontMultiplier);
            return;
        }
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), background, ScaleMode.StretchToFill);
        TextUtils.Label(GUIMaster.Get(GUILink_multiplayerobjectivescreen.objective_title), Localization.Translate("create_room").ToUpper(), objectiveTitleText.guiStyle, ScreenType.fontMultiplier);
        if (!PhotonNetwork.connected)
            TextUtils.Label(GUIMaster.Get(GUILink_createroom.room_password_error_message), Localization.Translate("cannot_connect_error").ToUpper(), searchTextStyle.guiStyle, ScreenType.fontMultiplier);
        GUI.skin.box.fontStyle = FontStyle.Bold;
        TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_createroom.room_name_title), Localization.Translate("room_name").ToUpper(), tableText.guiStyle, overlay, ScreenType.fontMultiplier);
        // The real text field is drawn invisible and the label below draws its text in the styled
        // form over the same rectangle.
        GUIUtils.PushGUIColor(Color.clear);
        roomName = GUI.TextField(GUIMaster.Get(GUILink_createroom.room_name_textfield), roomName, GUIStyle.none);
        GUIUtils.PopGUIColor();
        GUI.Label(GUIMaster.Get(GUILink_createroom.room_name_textfield), roomName, textfield.guiStyle);
        if (string.IsNullOrEmpty(roomName))
            TextUtils.Label(GUIMaster.Get(GUILink_createroom.room_name_textfield), Localization.Translate("optional").ToUpper(), searchTextStyle.guiStyle, ScreenType.fontMultiplier);
        if (string.IsNullOrEmpty(password))
            TextUtils.Label(GUIMaster.Get(GUILink_createroom.room_password_textfield), Localization.Translate("optional").ToUpper(), searchTextStyle.guiStyle, ScreenType.fontMultiplier);
        TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_createroom.room_password_title), Localization.Translate("password").ToUpper(), tableText.guiStyle, overlay, ScreenType.fontMultiplier);
        password = GUI.PasswordField(GUIMaster.Get(GUILink_createroom.room_password_textfield), password, '*', textfield.guiStyle);
        if (!roomNameUnique) {
            Color c = GUI.contentColor;
            GUI.contentColor = Color.red;
            // The empty-name message appears only if the check fails with no name at all.
            if (roomName == string.Empty)
                TextUtils.Label(GUIMaster.Get(GUILink_createroom.room_already_exist), Localization.Translate("room_name_empty_error").ToUpper(), searchTextStyle.guiStyle, ScreenType.fontMultiplier);
            else
                TextUtils.Label(GUIMaster.Get(GUILink_createroom.room_already_exist), Localization.Translate("room_already_exist_error").ToUpper(), searchTextStyle.guiStyle, ScreenType.fontMultiplier);
            GUI.contentColor = c;
        }
        if (TextUtils.Button(GUIMaster.Get(GUILink_options.settings_button_exit_game_session), GUIMaster.Get(GUILink_options.settings_button_exit_game_session), Localization.Translate("back").ToUpper(), genericButton.guiStyle, ScreenType.fontMultiplier))
            SendEvent("Previous");
        TextUtils.LabelWithOverlay(GUIMaster.Get(GUILink_createroom.room_password_desc), Localization.Translate("password_empty_hint").ToUpper(), descriptionText.guiStyle, overlay, ScreenType.fontMultiplier);
        if (TextUtils.Button(GUIMaster.Get(GUILink_options.settings_button_resume_game), GUIMaster.Get(GUILink_options.settings_button_resume_game), Localization.Translate("create_room").ToUpper(), genericButton.guiStyle, ScreenType.fontMultiplier)) {
            joiningWithEmptyName = string.IsNullOrEmpty(roomName);
            // Writes _roomName directly, skipping the setter, so the generated name is not cut,
            // filtered or copied into roomNameInput.
            if (joiningWithEmptyName)
                _roomName = MultiplayerUtils.CreateUniqueRoomName();
            // Checked again on every press; if it fails, no request is sent and the red error
            // stays until the name is edited.
            roomNameUnique = MultiplayerUtils.IsRoomNameUnique(roomName);
            if (roomNameUnique)
                CreateRoom();
        }
    }

    void CreateRoom() {
        // Set before the request so the next OnGUI frame draws the waiting screen.
        connectingToRoom = true;
        MultiplayerUtils.CreateRoom(roomName, MaxPlayers, password);
    }

    /// <summary>
    /// Photon callback for a created room; the scene change waits in a coroutine until the room
    /// object is set.
    /// </summary>
    void OnCreatedRoom() {
        StartCoroutine("MoveToNextScene");
    }

    void OnPhotonCreateRoomFailed() {
        // A generated name that collides gets one retry with a fresh name; clearing the flag first
        // makes a second failure show the error.
        if (joiningWithEmptyName) {
            joiningWithEmptyName = false;
            _roomName = MultiplayerUtils.CreateUniqueRoomName();
            CreateRoom();
        }
        else {
            // Back to the form with the "already exists" message, since roomName is non-empty
            // here.
            connectingToRoom = false;
            roomNameUnique = false;
        }
    }

    void OnDisconnectedFromPhoton() {
        Debug.Log("Disconnected from Photon.");
    }

    IEnumerator MoveToNextScene() {
        // Does nothing if the screen was closed before the callback arrived.
        if (!isActive) yield break;
        Debug.Log("MoveToGameScene");
        while (PhotonNetwork.room == null)
            yield return 0;
        // Pauses Photon's incoming message processing so nothing is handled until the next screen
        // turns it back on.
        PhotonNetwork.isMessageQueueRunning = false;
        SendEvent("Next");
    }
}
