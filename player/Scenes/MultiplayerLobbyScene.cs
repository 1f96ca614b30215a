// Scene "MultiplayerLobby": the lobby's screen flow (hub, join, create, leaderboard, entering the room) and its
// GUI layouts. The flow starts once there is a session, and the scene's start connects to Photon.
using System.Collections;
using System.Reflection;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void MultiplayerLobby()
		{
			var flow = SceneKit.Add<ScreenManager>("ScreenManager", "SpaghettiRoot");
			flow.interfaceDefinition = Resources.Load<TextAsset>("Flows/MultiplayerLobby");
			flow.gameObject.SetActive(false);
			SceneKit.Add<LobbyStart>("LobbyStart").flow = flow.gameObject;
			SceneKit.Add<StartScreen>("StartScreen");
			Dress(SceneKit.Add<MultiplayerJoinCreateRoom>("MultiplayerJoinCreateRoom"));
			Dress(SceneKit.Add<MultiplayerJoinRoom>("MultiplayerJoinRoom"));
			Dress(SceneKit.Add<MultiplayerCreateRoom>("MultiplayerCreateRoom"));
			Dress(SceneKit.Add<MultiplayerLeaderboards>("MultiplayerLeaderboards"));
			SceneKit.Add<EnterRoom>("EnterRoom");
			SceneKit.Add<FlowExit>("MainMenuExit").level = "MainMenu";
			MultiplayerRoom(flow);
			// A screen draws from several canvases at once, so each gets its own band of the screen.
			SceneKit.Canvas(typeof(GUILink_multiplayerobjectivescreen), new Rect(0, 0, 1280, 100));
			SceneKit.Canvas(typeof(GUILink_gamelobby), new Rect(0, 100, 1280, 30));
			SceneKit.Canvas(typeof(GUILink_multiplayermainmenu), new Rect(0, 130, 1280, 490));
			SceneKit.Canvas(typeof(GUILink_multiplayerhighscores), new Rect(0, 130, 1280, 490));
			SceneKit.Canvas(typeof(GUILink_createroom), new Rect(0, 130, 1280, 340));
			SceneKit.Canvas(typeof(GUILink_multiplayerjoinaroom), new Rect(0, 130, 1280, 340));
			SceneKit.Canvas(typeof(GUILink_passwordpopup), new Rect(0, 470, 1280, 90));
			SceneKit.Canvas(typeof(GUILink_multiplayerjoinafterobjectivecomplete), new Rect(0, 560, 1280, 60));
			SceneKit.Canvas(typeof(GUILink_options), new Rect(0, 620, 1280, 100));
		}

		/// Gives a screen's public styles and textures placeholders named after the fields.
		static void Dress(MonoBehaviour screen)
		{
			foreach (FieldInfo f in screen.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.FieldType == typeof(GUIStyleAsset)) f.SetValue(screen, SceneKit.Style(f.Name, 18));
				else if (f.FieldType == typeof(Texture2D)) f.SetValue(screen, SceneKit.Blank(f.Name));
			}
		}
	}

	/// The host's part at the lobby's start: a session (the signed-in user, else a guest), the connection to
	/// Photon, then the screen flow.
	public class LobbyStart : MonoBehaviour
	{
		public GameObject flow;

		IEnumerator Start()
		{
			if (!SessionManager.hasSession && (Program.options == null || Program.options.user == null))
				SignIn.Run(new Options { guest = true });
			while (!SessionManager.hasSession) yield return null;
			PhotonConnection.Connect();
			flow.SetActive(true);
		}
	}

	/// Where the lobby's flow leaves it: to a level, or (without one) into the room, whose screens are not here.
	public class FlowExit : InterfaceScreen
	{
		public string level;

		protected override void Activate()
		{
			base.Activate();
			Debug.Log("[PLAYER] Lobby flow ends at " + name + (PhotonNetwork.room != null ? " in room " + PhotonNetwork.room.name : ""));
			if (!string.IsNullOrEmpty(level)) Application.LoadLevel(level);
		}
	}
}
