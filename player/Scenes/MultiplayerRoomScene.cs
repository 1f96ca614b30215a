// The room part of scene "MultiplayerLobby": the StateSyncObject, the game cartridge shelf with the modes' network
// prefabs, the room's screens (NewRoom, Briefing, GameConsole with its in-game screens, Results), the networked
// astronauts (the Rescue mode's with its tether) and the HUD's objects and layouts.
using System.Collections.Generic;
using UnityEngine;
using static Player.MissionKit;

namespace Player
{
	public static partial class Scenes
	{
		static int sceneViews;

		static T View<T>(T component) where T : Component
		{
			PhotonView view = component.GetComponent<PhotonView>() ?? component.gameObject.AddComponent<PhotonView>();
			view.viewID = ++sceneViews;
			return component;
		}

		static void MultiplayerRoom(ScreenManager flow)
		{
			sceneViews = 0;
			flow.gameObject.AddComponent<SessionStateMachine>();
			var sync = View(SceneKit.Add<StateSyncObject>("StateSyncObject"));
			var oxygen = SceneKit.Add<Oxygen>("Oxygen", "Oxygen");
			oxygen.totalOxygenTime = 120f;
			var camControl = SceneKit.Add<CameraControl>("CameraControl", "CameraControl");
			var camera = Child<Camera>(camControl.transform, "Main Camera", Vector3.zero);
			camera.tag = "MainCamera";
			camControl.mainCamera = camera;
			// The notifier and the sounds follow the flow (they wake with it), as they subscribe to it.
			var notifiers = Child<Notifiers>(flow.transform, "Notifiers", Vector3.zero);
			notifiers.tag = "Notifiers";
			notifiers.textStyle = SceneKit.Style("notifier_text", 24);
			notifiers.subtextStyle = SceneKit.Style("notifier_subtext", 16);
			notifiers.buttonStyle = SceneKit.Style("notifier_button", 20);
			notifiers.background = SceneKit.Style("notifier_background", 12);
			var markers = SceneKit.Add<WaypointMarkerHUD>("WaypointMarkerHUD", "MarkerHUD");
			markers.marker = SceneKit.Blank("waypoint_marker");
			SoundEffectsManager sounds = Sounds();
			sounds.transform.parent = flow.transform;
			Model(null, "ISS", new Vector3(0f, 0f, 20f));

			GameObject astronaut = MultiplayerAstronaut(sounds);
			GameObject tethered = MultiplayerAstronaut(sounds, "MultiplayerTetheredAstronaut", Tether);
			GameObject waypoint = WaypointPrefab(2.5f);
			var shelf = SceneKit.Add<GameCartridgeShelf>("GameCartridgeShelf");
			shelf.Games = new[] {
				Cartridge("mult_fixiss_name", FixISS(astronaut, waypoint)),
				Cartridge("CubeGame", CubeRace(astronaut)),
				Cartridge("mult_rescue_name", Rescue(tethered, waypoint)),
			};

			var newRoom = View(SceneKit.Add<NewRoom>("NewRoom"));
			Dress(newRoom);
			SceneKit.Set(newRoom, "allPlayersReadyWaitTime", 20.0);
			var briefing = View(SceneKit.Add<Briefing>("Briefing"));
			SceneKit.Set(briefing, "cameraScript", Child<CameraParentedPosition>(null, "BriefingCamera", new Vector3(0f, 5f, -10f)));
			var console = View(SceneKit.Add<GameConsole>("GameConsole"));
			var chat = View(SceneKit.Add<ChatScreen>("ChatScreen"));
			foreach (string style in new[] { "style_chatWindowBackground", "style_chatWindowText", "style_chatButtonIcon", "style_chatButtonBackground", "style_genericButton", "style_messageButton", "style_title" })
				SceneKit.Set(chat, style, SceneKit.Style(style, 16));
			SceneKit.Set(chat, "tex_background", SceneKit.Blank("chat_background"));
			var list = SceneKit.Add<PlayerListScreen>("PlayerListScreen");
			Dress(list);
			SceneKit.Set(list, "syncObject", sync);
			var spectator = SceneKit.Add<SpectatorModeScreen>("SpectatorModeScreen");
			spectator.spectatorNextStyle = SceneKit.Style("spectator_next", 18);
			SceneKit.Set(spectator, "overviewCamera", Child<CameraParentedPosition>(null, "OverviewCamera", new Vector3(0f, 30f, 0f)));
			console.ChatScreen = chat;
			console.PlayerListScreen = list;
			console.SpectatorModeScreen = spectator;
			// The game has no in-game pause screen here; the slot turns the waypoint markers on while a round runs.
			console.pauseScreen = markers;
			SceneKit.Set(console, "oxygen", oxygen);
			var results = View(SceneKit.Add<Results>("Results"));
			Dress(results);
			SceneKit.Set(results, "syncObject", sync);
			SceneKit.Set(results, "defaultWaitTime", 30.0);

			SceneKit.Canvas(typeof(GUILink_hud), new Rect(0, 130, 1280, 340));
			SceneKit.Canvas(typeof(GUILink_notifier), new Rect(0, 0, 1280, 130));
			SceneKit.Canvas(typeof(GUILink_multiplayersendmessage), new Rect(0, 470, 1280, 90));
			SceneKit.Canvas(typeof(GUILink_multiplayerlistofplayers), new Rect(0, 560, 1280, 60));
			SceneKit.Canvas(typeof(GUILink_missionmenu), new Rect(0, 690, 1280, 30));
		}

		static GameCartridgeSettings Cartridge(string name, GameObject prefab)
		{
			EngineHost.RegisterPrefab(prefab.name, prefab);
			return new GameCartridgeSettings { Name = name, Prefab = prefab };
		}

		/// The astronaut as every client's network copy: synced pose and input, its own oxygen.
		static GameObject MultiplayerAstronaut(SoundEffectsManager sounds, string name = "MultiplayerAstronaut", System.Action<GameObject> parts = null)
		{
			GameObject astronaut = AstronautPrefab.Build(sounds, parts);
			astronaut.name = name;
			astronaut.AddComponent<MultiplayerAstronautObject>();
			astronaut.AddComponent<MultiplayerAstronautOxygen>();
			EngineHost.MakePrefab(astronaut);
			EngineHost.RegisterPrefab(astronaut.name, astronaut);
			return astronaut;
		}

		/// A mode's root: its PhotonView, clock, shared goal and the out-of-oxygen rule, with player positions.
		static GameObject Mode<T>(string name, GameObject astronaut, bool outOfOxygen) where T : Component
		{
			var root = new GameObject(name);
			root.AddComponent<T>();
			SceneKit.Set(root.AddComponent<MultiplayerGameTimer>(), "style", SceneKit.Style("hud_timer", 18));
			SceneKit.Set(root.AddComponent<MultiplayerScoreProgress>(), "style", SceneKit.Style("hud_score", 18));
			if (outOfOxygen) root.AddComponent<MultiplayerOutOfOxygen>();
			SceneKit.Set(root.GetComponent<T>(), "playerObjectPrefab", astronaut);
			return root;
		}

		static List<Transform> Positions(Transform root, string group, string name, Vector3 first, Vector3 step, int count)
		{
			Transform parent = Child(root, group, Vector3.zero).transform;
			var list = new List<Transform>();
			for (int i = 0; i < count; i++)
				list.Add(Child(parent, name + i.ToString("00"), first + step * i).transform);
			return list;
		}

		static GameObject FixISS(GameObject astronaut, GameObject waypoint)
		{
			GameObject root = Mode<MultiplayerFixISS>("MultiplayerFixISS", astronaut, true);
			var fix = root.GetComponent<MultiplayerFixISS>();
			SceneKit.Set(fix, "playerPositions", Positions(root.transform, "PlayerPositions", "PlayerPosition", new Vector3(-7f, 0f, 0f), Vector3.right * 3f, 8));
			List<Transform> targets = Positions(root.transform, "FixTargets", "FixTarget", new Vector3(-7f, 0f, 12f), Vector3.right * 3f, 8);
			foreach (Transform t in targets)
				SceneKit.Set(t.gameObject.AddComponent<MultiplayerFixISSTarget>(), "thumbMaterial", new Material("fix_button") { name = "fix_button" });
			SceneKit.Set(fix, "fixTargetPositions", targets);
			SceneKit.Set(fix, "waypointPrefab", waypoint);
			SceneKit.Set(fix, "fixTargetTriggerRadius", 3f);
			EngineHost.MakePrefab(root);
			return root;
		}

		/// The Rescue mode: targets floating at z = 12 ahead of the players (two at a time), towed on to the
		/// airlock at z = 32.
		static GameObject Rescue(GameObject astronaut, GameObject waypoint)
		{
			GameObject root = Mode<MultiplayerRescue>("MultiplayerRescue", astronaut, true);
			var rescue = root.GetComponent<MultiplayerRescue>();
			SceneKit.Set(rescue, "playerPositions", Positions(root.transform, "PlayerPositions", "PlayerPosition", new Vector3(-7f, 0f, 0f), Vector3.right * 3f, 8));
			SceneKit.Set(rescue, "rescueTargetPositions", Positions(root.transform, "RescueTargets", "RescueTarget", new Vector3(-7f, 0f, 12f), Vector3.right * 3f, 4));
			SceneKit.Set(rescue, "rescueTargetPrefab", RescueTarget(waypoint));
			SceneKit.Set(rescue, "waypointPrefab", waypoint);
			var airlock = Child<OxygenRefillStation>(root.transform, "Airlock", new Vector3(-7f, 0f, 32f));
			airlock.gameObject.AddComponent<SphereCollider>().radius = 4f;
			airlock.gameObject.AddComponent<Waypoint>();
			Model(airlock.transform, "AirlockMarker", Vector3.zero);
			EngineHost.MakePrefab(root);
			return root;
		}

		/// A rescue target as the master spawns it for all: its view, the floating buddy it shows while nobody tows it, its waypoint.
		static GameObject RescueTarget(GameObject waypoint)
		{
			var target = new GameObject("MultiplayerRescueTarget");
			target.AddComponent<PhotonView>();
			GameObject floating = Model(null, "FloatingBuddy", Vector3.zero).gameObject;
			EngineHost.MakePrefab(floating);
			SceneKit.Set(target.AddComponent<MultiplayerRescueTarget>(), "detachedRescueTarget", floating);
			((GameObject)Object.Instantiate(waypoint, Vector3.zero, Quaternion.identity)).transform.parent = target.transform;
			EngineHost.MakePrefab(target);
			EngineHost.RegisterPrefab(target.name, target);
			return target;
		}

		/// The tether's parts: the belt handle and rope connector, and the buddy it tows with its own handle and connector.
		static void Tether(GameObject astronaut)
		{
			BeltHandle(astronaut, "rope_connector_1", -1f);
			var buddy = new GameObject("TowedBuddy");
			buddy.AddComponent<Rigidbody>().useGravity = false;
			Model(buddy.transform, "TowedBuddy_Model", Vector3.zero);
			BeltHandle(buddy, "rope_connector_2", 1f);
			// On the buddy's centre: the tether's spring from the body to its own handle has no rest length.
			buddy.transform.Find("Belt_Handle").localPosition = Vector3.zero;
			// Light, so the rope catching the buddy when a flying player takes him in tow stays below its break force.
			buddy.GetComponent<Rigidbody>().mass = 0.2f;
			buddy.transform.Find("Belt_Handle").GetComponent<Rigidbody>().mass = 0.2f;
			EngineHost.MakePrefab(buddy);
			var tether = astronaut.AddComponent<MultiplayerAstronautTether>();
			tether.tetheredObjectPrefab = buddy;
			tether.cableMaterial = new Material("rope_material") { name = "rope_material" };
			tether.startColor = tether.endColor = Color.white;
		}

		static GameObject CubeRace(GameObject astronaut)
		{
			GameObject root = Mode<CubeRace>("CubeRace", astronaut, false);
			EngineHost.MakePrefab(root);
			return root;
		}
	}
}
