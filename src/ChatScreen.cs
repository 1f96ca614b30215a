/*
 * Runs the in-game chat overlay for a Photon multiplayer session. OnGUI draws one of three views,
 * chosen by the state field, and only while Activate has set isActive. The collapsed view shows
 * recent messages and a chat button, and the button opens a panel of six localized preset phrases.
 * That panel can close or open the touch keyboard for free text. Sent text goes by RPC to every
 * player, the sender included, and each receiver pushes it onto a list capped at eight entries and
 * republishes it through StaticEventDispatcher.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class ChatScreen : MonoBehaviour, IMultiplayerScreen
{
    /// <summary>
    /// Upper bound on stored messages; ReceiveChatMessage drops the oldest entry as soon as a ninth
    /// arrives.
    /// </summary>
    private const int NUM_MESSAGES = 8;
    
    /// <summary>
    /// Changed only by Activate and Deactivate; while false, OnGUI draws nothing whatever the
    /// state.
    /// </summary>
    bool isActive = false;
    
    /// <summary>
    /// Where most of this drawing code came from:
    /// 
    /// http://answers.unity3d.com/questions/17265/far-far-far-too-recoursive-to-draw-multiple-windo.html
    /// 
    /// </summary>
    #region ChatState
    private enum ChatState {
        Inactive,
        SendMessage,
        Custom
    }
    private ChatState state = ChatState.Inactive;
    #endregion

    #region TextMessage
    private struct TextMessage {
        private const int MAX_SENDER_NAME = 10;

        public readonly PhotonPlayer sender;
        public readonly string senderName;
        public readonly string message;

        /// <summary>
        /// A null sender marks a game notice and is shown as "Game". Names over ten characters are
        /// cut to ten and given "..", so a twelve-letter name becomes its first ten letters plus
        /// "..".
        /// </summary>
        public TextMessage(PhotonPlayer sender, string message) {
            this.sender = sender;
            this.message = message;
            this.senderName = sender==null ? "Game" : sender.name;

            if (this.senderName.Length > MAX_SENDER_NAME) {
                this.senderName = this.senderName.Substring(0, MAX_SENDER_NAME) + "..";
            }
        }

        /// <summary>
        /// Produces rich-text markup whose name colour shows the source: cyan for game notices,
        /// yellow for the local player's own lines and white for everyone else.
        /// </summary>
        public override string ToString() {
            return string.Format("<b><color={0}>{1}:</color></b> <color=silver>{2}</color>",
                sender == null ? "cyan" : (sender == PhotonNetwork.player ? "yellow" : "white"), senderName, message);
        }
    }
    #endregion

    // Chat window variables
    private LinkedList<TextMessage> messages = new LinkedList<TextMessage>();

    // Custom message variables.
    private TouchScreenKeyboard keyboard;
    
    [SerializeField] private GUIStyleAsset style_chatWindowBackground;
    [SerializeField] private GUIStyleAsset style_chatWindowText;
    [SerializeField] private GUIStyleAsset style_chatButtonIcon;
    [SerializeField] private GUIStyleAsset style_chatButtonBackground;
    [SerializeField] private GUIStyleAsset style_genericButton;
    [SerializeField] private GUIStyleAsset style_messageButton;
    [SerializeField] private GUIStyleAsset style_title;
    [SerializeField] private Texture2D tex_background;   //screen background color (gradient)
    
    /// <summary>
    /// Each enable empties the history and returns to the collapsed view.
    /// </summary>
    private void OnEnable() 
    {
        messages.Clear();
        state = ChatState.Inactive;
    }

    private void OnGUI()
    {
        // A low depth makes this GUI draw above other OnGUI layers.
        GUI.depth = -1000;   
        if (isActive) {
            switch (state) {
                case ChatState.Inactive: DrawChatWindow(); break;
                case ChatState.SendMessage: DrawSendMessageWindow(); break;
                case ChatState.Custom: DrawCustomMessage(); break;
            }
        }
    }

    private void DrawChatWindow() {
        // An invisible, unstyled button catches the click, and the two labels drawn after it
        // supply the visible icon and background.
        if (GUI.Button(GUIMaster.Get(GUILink_hud.chat_button), GUIContent.none, GUIStyle.none)) {
            Open();
        }

        GUI.Label(GUIMaster.Get(GUILink_hud.chat_button_icon), GUIContent.none, style_chatButtonIcon);
        GUI.Label(GUIMaster.Get(GUILink_hud.chat_button), GUIContent.none, style_chatButtonBackground);

        // Rebuilt on every OnGUI call; since new messages are added at the front, the newest line
        // appears at the top.
        StringBuilder sb = new StringBuilder();
        foreach (TextMessage m in messages) {
            sb.AppendLine(m.ToString());
        }

        GUI.Label(GUIMaster.Get(GUILink_hud.chat_window), GUIContent.none, style_chatWindowBackground);
        TextUtils.Label(GUIMaster.Get(GUILink_hud.chat_window_text), sb.ToString(), style_chatWindowText, ScreenType.fontMultiplier);
    }

    private void DrawSendMessageWindow() {
        // A full-screen texture hides the game behind the preset panel.
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), tex_background, ScaleMode.ScaleAndCrop);
        TextUtils.Label(GUIMaster.Get(GUILink_multiplayerobjectivescreen.objective_title), Localization.Translate("sendmessage_title").ToUpper(), style_title.guiStyle, ScreenType.fontMultiplier);
        // Each key serves as both the upper-cased button label and the sent text, which is
        // translated into the sender's language and left in its original case.
        DrawPreset(GUIMaster.Get(GUILink_multiplayersendmessage.button_top), "message_1");
        DrawPreset(GUIMaster.Get(GUILink_multiplayersendmessage.button_middle_left_top), "message_2");
        DrawPreset(GUIMaster.Get(GUILink_multiplayersendmessage.button_middle_right_top), "message_3");
        DrawPreset(GUIMaster.Get(GUILink_multiplayersendmessage.button_middle_right_bottom), "message_4");
        DrawPreset(GUIMaster.Get(GUILink_multiplayersendmessage.button_middle_left_bottom), "message_5");
        DrawPreset(GUIMaster.Get(GUILink_multiplayersendmessage.button_botom), "message_6");

        // Borrows layout rects from the options screen for the close and type-message buttons.
        if (TextUtils.Button(GUIMaster.Get(GUILink_options.settings_button_exit_game_session), Localization.Translate("close").ToUpper(), style_genericButton.guiStyle, ScreenType.fontMultiplier)) {
            Close();
        }
        if (TextUtils.Button(GUIMaster.Get(GUILink_options.settings_button_resume_game), Localization.Translate("typemessage").ToUpper(), style_genericButton.guiStyle, ScreenType.fontMultiplier)) {
			CustomMessage();
        }

        GUI.Label(GUIMaster.Get(GUILink_multiplayersendmessage.message_icon), GUIContent.none, style_chatButtonIcon);
    }

    private void Open() {
        state = ChatState.SendMessage;
    }

    private void CustomMessage() {
        state = ChatState.Custom;
        // The keyboard is opened once, on entering Custom; DrawCustomMessage then polls it each
        // frame.
        keyboard = TouchScreenKeyboard.Open(string.Empty);
    }

    private void Close() {
        state = ChatState.Inactive;
    }

    private void DrawPreset(Rect r, string text) {
        if (TextUtils.Button(r, Localization.Translate(text).ToUpper(), style_messageButton.guiStyle, ScreenType.fontMultiplier)) {
            SendChatMessage(Localization.Translate(text));
            state = ChatState.Inactive;
        }
    }

    private void DrawCustomMessage() {
        GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), tex_background, ScaleMode.ScaleAndCrop);
        TextUtils.Label(GUIMaster.Get(GUILink_multiplayerobjectivescreen.objective_title), Localization.Translate("custommessagetitle").ToUpper(), style_title.guiStyle, ScreenType.fontMultiplier);
        // With no keyboard, or a cancelled one, the panel closes without sending anything.
        if (keyboard == null || keyboard.wasCanceled) {
            Close();
        } else if (keyboard.done || !keyboard.active) {
            if (!string.IsNullOrEmpty(keyboard.text)) {
                SendChatMessage(SessionManager.profanityFilter.FilterInput(keyboard.text));
            }
            Close();
        }
    }

    private void SendChatMessage(string text) {
        // Logs one analytics event per send, before the RPC goes out.
        GA.API.Design.NewEvent("Multiplayer_Chat_MessageSent");
        // PhotonTargets.All includes the sender, so the sender's own list is filled through the
        // same RPC path as everyone else's.
        PhotonView.Get(this).RPC("ReceiveChatMessage", PhotonTargets.All, PhotonNetwork.player, text);
    }

    [RPC]
    private void ReceiveChatMessage(PhotonPlayer player, string message) {
        // Newest goes first; adding a ninth entry removes the last, oldest one, keeping at most
        // eight.
        messages.AddFirst(new TextMessage(player, message));
        if (messages.Count > NUM_MESSAGES) {
            messages.RemoveLast();
        }
        // Republishes every message, join and quit notices included, for other listeners.
        StaticEventDispatcher.Invoke(new MultiplayerSendChatMessage(player, message));
    }

    #region IMULTIPLAYERCONTROLLER
    //IMPLEMENTING IMULTIPLAYERCONTROLLERS
    public void Activate()										//Do this to turn something on
    {
        isActive = true;
    }
    
    public void Deactivate()									//Do this to turn something off
    {
        isActive = false;
        // Resets the view so the next activation starts collapsed.
        state = ChatState.Inactive;
    }
    
    public void UpdateClient()									//Non-master updates like Update()
    {}
    
    public void UpdateMasterClient()								//Master only updates, like Update()
    {}
    
    public bool Finished {
        get {
            return false;
        }
    }
    #endregion
    
    #region PLAYERCALLBACK
    public void OnPhotonPlayerConnected(PhotonPlayer player) {
        // Called locally on each peer rather than by RPC, so every client adds its own notice with
        // a null sender.
        ReceiveChatMessage(null, Localization.Translate("player_joined_game", player.name));
    }
    
    public void OnPhotonPlayerDisconnected(PhotonPlayer player) {
        ReceiveChatMessage(null, Localization.Translate("player_quit_game", player.name));
    }
    #endregion
}
