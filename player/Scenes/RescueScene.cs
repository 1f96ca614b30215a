// Scene "SinglePlayerRescueMission" and its sub-scenes "No Props" and "Phase 5": the mission's screen flow under
// SpaghettiRoot (src/Resources/Flows/Rescue.txt), the buckle minigame, the cutscene sets, the buddy prefabs, the
// tether's belt points and the airlock; the astronaut starts at the origin facing +z.
using System.Collections.Generic;
using UnityEngine;
using static Player.MissionKit;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The rescue's three stops lie on +z, 15 units apart: the buddy, then the tow target, then
		/// the airlock.
		/// </summary>
		static readonly Vector3 buddySpot = new Vector3(0f, 0f, 15f);
		static readonly Vector3 towTarget = new Vector3(0f, 0f, 30f);
		static readonly Vector3 airlockSpot = new Vector3(0f, 0f, 45f);

		static void Rescue()
		{
			Transform root = FlowRoot("Rescue");

			SceneKit.Add<Oxygen>("Oxygen", "Oxygen");
			SceneKit.Add<OxygenHUD>("OxygenHUD", "OxygenHUD").textStyle = SceneKit.Style("oxygen_text", 18);
			CameraControl camControl = Cameras();
			Camera camera = camControl.mainCamera;
			Model(null, "Earth", new Vector3(0f, -600f, 300f)).tag = "Earth";
			SceneKit.Add<SceneManager>("SceneManager", "SceneManager");
			SceneKit.Add<SwipeManager>("SwipeManager", "SwipeManager");
			NotifierPanel();
			SoundEffectsManager sounds = Sounds();
			// The heartbeat controller gets its own AudioSource on the sound manager's object. Its
			// pitch range runs from 1 to 1.6.
			var heartbeat = sounds.gameObject.AddComponent<HeartbeatController>();
			heartbeat.audioSource = sounds.gameObject.AddComponent<AudioSource>();
			heartbeat.heartbeatPitchMin = 1f;
			heartbeat.heartbeatPitchMax = 1.6f;
			GameObject waypoint = WaypointPrefab(2.5f);
			// The station module sits 4 units below the start and 8 ahead, with a 2 × 2 × 6
			// collider.
			Transform station = Child(null, "ISS", new Vector3(0f, -4f, 8f)).transform;
			Model(station, "ISS_Module", Vector3.zero).gameObject.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 6f);
			Transform spawn = Child(null, "SpawnPoint", Vector3.zero).transform;

			// The order here sets the indices used below: 0 start, 1 intro, 2 Phase1, 3 win, 4
			// lose, 5 phase-2 cut, 6 phase-2 outro, 7 Phase3, 8 ToPhase5, 9 Phase5, 10 Phase6, 11
			// death, 12 outro, 13 menu.
			var screens = new List<InterfaceScreen>();
			screens.Add(Child<StartScreen>(root, "MissionStart", Vector3.zero));
			var intro = Child<CameraAnimationCutScene>(root, "IntroCutscene", Vector3.zero);
			CutsceneLook(intro);
			// Animate is called on the main camera with no clips. The 3 s one-shot clip is handed
			// to the cutscene separately.
			intro.target = Animate(camera.gameObject);
			intro.clip = Clip("intro_camera", 3f, WrapMode.Once);
			screens.Add(intro);

			// The character lives with phase 5: Phase_5_Config finds it under its screen's object. Retries of phase 5
			// go through ToPhase5, where the character and the buddy of the try before are gone.
			var phase5 = Child<Phase5>(root, "Phase5", Vector3.zero);
			phase5.tag = "Phase5";
			var characters = Child<CharacterStateManager>(phase5.transform, "CharacterStateManager", Vector3.zero);
			// RescueParts is passed as a callback that the prefab builder receives together with
			// the sound manager.
			characters.prefabToSpawn = AstronautPrefab.Build(sounds, RescueParts);
			characters.spawnPosition = spawn;

			screens.Add(Phase1(root, characters, camControl.transform));
			screens.Add(Phase1Win(root, characters));
			screens.Add(Phase1Lose(root));
			var cut2 = Child<CutScenePhase2>(root, "CutScenePhase2", Vector3.zero);
			// The camera sits at (6, 2, −6) looking at the origin where the astronaut starts.
			cut2.cameraScript = Looking(cut2.transform, "Phase2Camera", new Vector3(6f, 2f, -6f), Vector3.zero);
			cut2.characterStateManager = characters;
			screens.Add(cut2);
			screens.Add(Phase2Outro(root));
			screens.Add(Phase3(root, characters, station.gameObject, waypoint));
			var toPhase5 = Child<DummyCutScene>(root, "ToPhase5", Vector3.zero);
			CutsceneLook(toPhase5);
			screens.Add(toPhase5);
			// Phase 5 is configured here, but its object was created earlier so the character
			// manager could be parented under it.
			Phase5Setup(phase5, characters, waypoint);
			screens.Add(phase5);
			screens.Add(Phase6(root, characters));
			screens.Add(Phase6Death(root));
			screens.Add(Outro7(root));
			screens.Add(Child<LoadLevelScreen>(root, "BackToMenu", Vector3.zero));
			// By the indices above this is Phase1, Phase3, Phase5 and Phase6. The character is
			// listed only on those four screens, so inserting a screen above shifts screens[2],
			// [7] and [10] onto different screens.
			characters.showOnScreens = new List<InterfaceScreen> { screens[2], screens[7], phase5, screens[10] };

			SceneKit.Canvas(typeof(GUILink_hud));
			SceneKit.Canvas(typeof(GUILink_notifier));
			SceneKit.Canvas(typeof(GUILink_options));
		}

		/// The astronaut's parts this mission uses: the buckle, the belt handle the tether holds, its belt points,
		/// the minigame's and the death's clips and the display of the pressed control.
		static void RescueParts(GameObject astronaut)
		{
			// Transform.Find without a slash looks only at direct children, so the astronaut
			// object needs a child named Bip_Hips.
			Transform hips = astronaut.transform.Find("Bip_Hips");
			Child(hips, "BucklePosition", new Vector3(0f, -0.1f, 0.3f));
			// Side −1 puts the player's handle and belt points toward −z. The buddy uses +1.
			BeltHandle(astronaut, "rope_connector_1", -1f);
			// The prefab must already carry AstronautBeltAnimation, or belt is null and the
			// AddClip calls throw.
			var belt = astronaut.GetComponent<AstronautBeltAnimation>();
			foreach (string name in new[] { "ArmsMoving", "ArmsMoving_Lower", "BeltFiddling" })
			{
				// Each clip is registered under the same name it was created with, CHAR or BELT
				// plus the motion. Both the character and the belt get all three motions as 1 s
				// loops.
				belt.playerAnimation.AddClip(Clip(AstronautBeltAnimation.CHAR + name, 1f, WrapMode.Loop), AstronautBeltAnimation.CHAR + name);
				belt.beltAnimation.AddClip(Clip(AstronautBeltAnimation.BELT + name, 1f, WrapMode.Loop), AstronautBeltAnimation.BELT + name);
			}
			belt.playerAnimation.AddClip(Clip("Astronaut_BeltFiddlingMistake", 0.5f, WrapMode.Once), "Astronaut_BeltFiddlingMistake");
			belt.beltAnimation.AddClip(Clip("Belt_BeltFiddlingMistake", 0.5f, WrapMode.Once), "Belt_BeltFiddlingMistake");
			// Only the character gets a death clip; the belt has none.
			belt.playerAnimation.AddClip(Clip("Astronaut_Death", 3f, WrapMode.ClampForever), "Astronaut_Death");
			var display = astronaut.AddComponent<InputCommandDisplay>();
			display.inputController = astronaut.GetComponent<AstronautInputController>();
			display.textStyle = SceneKit.Style("input_command", 16);
		}

		/// The kinematic belt handle a tether holds and the belt points its line runs through.
		static void BeltHandle(GameObject body, string connector, float side)
		{
			// The handle sits 0.3 × side on local z, so it is at −0.3 for the player. It is
			// kinematic and ignores gravity, so physics never moves it.
			var handle = Child(body.transform, "Belt_Handle", new Vector3(0f, 0f, 0.3f * side)).AddComponent<Rigidbody>();
			handle.isKinematic = true;
			handle.useGravity = false;
			Connector(body.transform, connector, side);
		}

		static void Connector(Transform parent, string tag, float side)
		{
			// The connector's object is both named and tagged with the given string, so the tag
			// must be one defined in the project.
			var connector = Child<RopeConnector>(parent, tag, Vector3.zero);
			connector.tag = tag;
			connector.points = new Transform[3];
			for (int i = 0; i < 3; i++)
				connector.points[i] = Child(connector.transform, "Point" + i, new Vector3(0.1f * i, 0f, side * 0.1f * i)).transform;
		}

		/// <summary>
		/// This is the same skip look as Cutscene, applied to the CutScene type.
		/// </summary>
		static void CutsceneLook(CutScene cutscene)
		{
			cutscene.buttonStyle = SceneKit.Style("skip_button", 20);
			cutscene.bgGradient = SceneKit.Blank("skip_gradient");
		}

		static CameraParentedPosition Looking(Transform parent, string name, Vector3 position, Vector3 lookAt)
		{
			// The object is created at zero and then moved to the given world position.
			// LookRotation needs lookAt to differ from position, or the direction is zero.
			var cam = Child<CameraParentedPosition>(parent, name, Vector3.zero);
			cam.transform.position = position;
			cam.transform.rotation = Quaternion.LookRotation(lookAt - position);
			return cam;
		}

		static Phase1 Phase1(Transform root, CharacterStateManager characters, Transform camera)
		{
			var phase1 = Child<Phase1>(root, "Phase1", Vector3.zero);
			phase1.characterManager = characters;
			// The buckle camera is 2.5 units in front of the astronaut, who faces +z, looking back
			// at the origin.
			phase1.cameraScript = Looking(phase1.transform, "BuckleCamera", new Vector3(0f, 0.2f, 2.5f), new Vector3(0f, 0f, 0f));
			Child<Phase1_Game_Slide>(phase1.transform, "BuckleGame", Vector3.zero).characterStateManager = characters;
			return phase1;
		}

		/// The fly-away after the buckle came off: two camera pans whose events cut the cameras, tumble the
		/// astronaut, show the helmet's oxygen display and fade out.
		static Cutscene_Phase1_WIN Phase1Win(Transform root, CharacterStateManager characters)
		{
			var win = Child<Cutscene_Phase1_WIN>(root, "Cutscene_Phase1_WIN", Vector3.zero);
			CutsceneLook(win);
			win.characterStateManager = characters;
			win.oxygenMaterial = new Material("oxygen_bar") { name = "oxygen_bar" };
			win.pans = new[] { "win_pan_1", "win_pan_2" };
			// Animation events call methods with these names on components of the win object. A
			// renamed method is not caught at compile time. Pan 1 switches camera at 0 s, tumbles
			// at 1 s and takes the second camera at 2 s. Pan 2 runs FPS mode from 0.2 s to 2 s and
			// fades at 2.2 s.
			win.cutsceneAnimation = Animate(win.gameObject,
				Clip("win_pan_1", 3f, WrapMode.ClampForever, ("SetCam", 0f), ("DoTumblingAnim", 1f), ("SetCam2", 2f)),
				Clip("win_pan_2", 3f, WrapMode.ClampForever, ("SetFPSMode", 0.2f), ("EndFPSMode", 2f), ("DoFade", 2.2f)));
			MeshRenderer astronaut = Model(win.transform, "WinAstronaut", Vector3.zero);
			win.astroBodyRenderer = astronaut;
			win.flyawayAnim = "win_flyaway";
			win.tumblingAnim = "win_tumbling";
			// flyawayAnim and tumblingAnim name the two clips added to the astronaut model here;
			// the strings must match.
			win.astronautAnimation = Animate(astronaut.gameObject, Clip("win_flyaway", 3f, WrapMode.ClampForever), Clip("win_tumbling", 3f, WrapMode.Loop));
			win.beltAnim = "win_belt";
			win.beltAnimation = Animate(Model(win.transform, "WinBelt", Vector3.zero).gameObject, Clip("win_belt", 3f, WrapMode.ClampForever));
			win.percentageText = Text(win.transform, "WinOxygenPercentage");
			win.descriptionText = Text(win.transform, "WinOxygenDescription");
			win.oxygenBarRenderer = Model(win.transform, "WinOxygenBar", Vector3.zero);
			// The oxygen bar is the only renderer listed for FPS mode; the text meshes are not in
			// it.
			win.fpsRenderers = new Renderer[] { win.oxygenBarRenderer };
			win.parentedCamScript = Looking(win.transform, "WinCamera1", new Vector3(4f, 1f, 4f), Vector3.zero);
			// The second camera is 0.2 up and 0.2 ahead of the origin, looking down +z. That gives
			// a helmet-eye view toward (0, 0, 10).
			win.parentedCamScript2 = Looking(win.transform, "WinCamera2", new Vector3(0f, 0.2f, 0.2f), new Vector3(0f, 0f, 10f));
			win.earthPos = Child(win.transform, "WinEarth", new Vector3(0f, -500f, 400f)).transform;
			win.defaultLayer = "Default";
			// Layers are given as names, Default and TransparentFX.
			win.helmetLayer = "TransparentFX";
			return win;
		}

		static TextMesh Text(Transform parent, string name)
		{
			return Model(parent, name, Vector3.zero).gameObject.AddComponent<TextMesh>();
		}

		static Cutscene_Phase1_LOSE Phase1Lose(Transform root)
		{
			var lose = Child<Cutscene_Phase1_LOSE>(root, "Cutscene_Phase1_LOSE", Vector3.zero);
			lose.pans = new[] { "lose_pan" };
			lose.cutsceneAnimation = Animate(lose.gameObject, Clip("lose_pan", 4f, WrapMode.ClampForever));
			MeshRenderer astronaut = Model(lose.transform, "LoseAstronaut", Vector3.zero);
			lose.flyawayAnim = "lose_flyaway";
			lose.astronautAnimation = Animate(astronaut.gameObject, Clip("lose_flyaway", 4f, WrapMode.ClampForever));
			lose.beltAnim = "lose_belt";
			lose.beltAnimation = Animate(Model(lose.transform, "LoseBelt", Vector3.zero).gameObject, Clip("lose_belt", 4f, WrapMode.ClampForever));
			lose.parentedCamScript = Looking(lose.transform, "LoseCamera", new Vector3(5f, 2f, 5f), Vector3.zero);
			// The move and rotate scripts start disabled on the astronaut model. The drift
			// direction is (0, 0.2, −1) at speed 1, and the spin is about the x axis.
			lose.moveScript = astronaut.gameObject.AddComponent<MoveTowards>();
			lose.moveScript.direction = new Vector3(0f, 0.2f, -1f);
			lose.moveScript.speed = 1f;
			lose.moveScript.enabled = false;
			lose.rotateScript = astronaut.gameObject.AddComponent<RotateAround>();
			lose.rotateScript.axis = Vector3.right;
			lose.rotateScript.enabled = false;
			lose.earthNode = Child(lose.transform, "LoseEarth", new Vector3(0f, -500f, 400f)).transform;
			lose.canadaArmNodeTransform = Model(lose.transform, "CanadarmNode", new Vector3(0f, -1f, -1f)).transform;
			return lose;
		}

		static Phase2_Outro_Cutscene Phase2Outro(Transform root)
		{
			var outro = Child<Phase2_Outro_Cutscene>(root, "Phase2_Outro_Cutscene", Vector3.zero);
			CutsceneLook(outro);
			outro.oxygenMaterial = new Material("oxygen_bar") { name = "oxygen_bar" };
			outro.pans = new[] { "phase2_pan" };
			// The 4 s pan enters FPS mode at 0.5 s, leaves it at 2.5 s and fades at 3 s.
			outro.cutsceneAnimation = Animate(outro.gameObject, Clip("phase2_pan", 4f, WrapMode.ClampForever, ("SetFPSMode", 0.5f), ("EndFPSMode", 2.5f), ("DoFade", 3f)));
			MeshRenderer astronaut = Model(outro.transform, "Phase2Astronaut", Vector3.zero);
			outro.stableAnim = "phase2_stable";
			outro.astronautAnimation = Animate(astronaut.gameObject, Clip("phase2_stable", 2f, WrapMode.Loop));
			outro.percentageText = Text(outro.transform, "Phase2OxygenPercentage");
			outro.descriptionText = Text(outro.transform, "Phase2OxygenDescription");
			outro.oxygenBarRenderer = Model(outro.transform, "Phase2OxygenBar", Vector3.zero);
			outro.fpsRenderers = new Renderer[] { outro.oxygenBarRenderer };
			// This uses the same helmet-eye placement as the win cutscene's second camera.
			outro.parentedCamScript = Looking(outro.transform, "Phase2OutroCamera", new Vector3(0f, 0.2f, 0.2f), new Vector3(0f, 0f, 10f));
			outro.earthNode = Child(outro.transform, "Phase2Earth", new Vector3(0f, -500f, 400f)).transform;
			return outro;
		}

		/// A buddy: a body with a collider, clips and, for the tow, the handle and belt points the tether holds.
		static GameObject Buddy(string name, bool tethered)
		{
			var buddy = new GameObject(name);
			// The body has no gravity; the drag below is set only for the tethered variant.
			var body = buddy.AddComponent<Rigidbody>();
			body.useGravity = false;
			buddy.AddComponent<CapsuleCollider>().radius = 0.6f;
			// Every buddy model gets the same four clips, three looping and the hit clip playing
			// once.
			Animate(Model(buddy.transform, name + "_Model", Vector3.zero).gameObject,
				Clip("Astronaut_Idle_Float", 2f, WrapMode.Loop), Clip("Astronaut_Pulled", 1f, WrapMode.Loop),
				Clip("Astronaut_Pulled_Calm", 1f, WrapMode.Loop), Clip("Astronaut_Hit_New", 1f, WrapMode.Once));
			if (tethered)
			{
				Child<Rigidbody>(buddy.transform, "P2Handle", Vector3.zero).gameObject.tag = "p2_handle";
				// This finds the Rigidbody just added on P2Handle again by name, to make it
				// kinematic and gravity-free like the player's handle.
				var handle = buddy.transform.Find("P2Handle").GetComponent<Rigidbody>();
				handle.isKinematic = true;
				handle.useGravity = false;
				// Side +1 mirrors the player's belt points, and the connector takes the
				// rope_connector_2 name and tag.
				Connector(buddy.transform, "rope_connector_2", 1f);
				buddy.AddComponent<AstronautAnimationController_P5>();
				// A towed buddy slowly loses the speed a pull gives him: a straight tow stays taut, a yank breaks the rope.
				body.drag = 0.5f;
			}
			// Phase 3 gets an untethered Buddy and phase 5 a TetheredBuddy; each is made a prefab
			// separately.
			EngineHost.MakePrefab(buddy);
			return buddy;
		}

		static Phase3 Phase3(Transform root, CharacterStateManager characters, GameObject station, GameObject waypoint)
		{
			var phase3 = Child<Phase3>(root, "Phase3", Vector3.zero);
			phase3.tag = "Phase3";
			phase3.characterManager = characters;
			phase3.earthPos = Child(phase3.transform, "Phase3Earth", new Vector3(0f, -600f, 300f)).transform;
			// The 0.5 push along +z moves the player toward the buddy position at z = 15.
			phase3.initialVelocity = new Vector3(0f, 0f, 0.5f);
			SceneKit.Set(phase3, "forcedCamera", CameraSwitcher.ViewState.ThirdPerson);
			var config = Child<Phase_3_Config>(phase3.transform, "Phase3Config", Vector3.zero);
			// The config is added disabled; the phase screen is left to enable it.
			config.enabled = false;
			config.spaceStation = station;
			config.phase3TargetPosition = Child(phase3.transform, "BuddyPosition", buddySpot).transform;
			config.waypointPrefab = waypoint;
			config.character2_prefab = Buddy("Buddy", false);
			// This idle clip is a separate instance from the one added to the buddy model.
			config.character2_idle = Clip("Astronaut_Idle_Float", 2f, WrapMode.Loop);
			config.deathAnimation = "Astronaut_Death";
			return phase3;
		}

		static void Phase5Setup(Phase5 phase5, CharacterStateManager characters, GameObject waypoint)
		{
			phase5.characterManager = characters;
			phase5.earthPos = Child(phase5.transform, "Phase5Earth", new Vector3(0f, -600f, 300f)).transform;
			SceneKit.Set(phase5, "forcedCamera", CameraSwitcher.ViewState.ThirdPerson);
			var config = Child<Phase_5_Config>(phase5.transform, "Phase5Config", Vector3.zero);
			config.enabled = false;
			config.player2_prefab = Buddy("TetheredBuddy", true);
			var target = new GameObject("TowTarget");
			target.AddComponent<SphereCollider>().radius = 2f;
			// Here isTrigger is set explicitly on the target's sphere of radius 2.
			target.GetComponent<SphereCollider>().isTrigger = true;
			target.AddComponent<Phase5_Target>();
			Model(target.transform, "TowTargetMarker", Vector3.zero);
			EngineHost.MakePrefab(target);
			config.target_prefab = target;
			config.cableMaterial = new Material("cable") { name = "cable" };
			config.waypointPrefab = waypoint;
			config.targetPosition = Child(phase5.transform, "TowTargetPosition", towTarget).transform;
			config.startColor = Color.white;
			config.endColor = Color.white;
			config.startForce = new Vector3(0f, 0f, 0.5f);
			// The buddy starts 6 units behind on z relative to the start.
			config.player2StartOffset = new Vector3(0f, 0f, -6f);
			config.deathAnimation = "Astronaut_Death";
		}

		static Phase6 Phase6(Transform root, CharacterStateManager characters)
		{
			var phase6 = Child<Phase6>(root, "Phase6", Vector3.zero);
			// The door stands at z = 46 and the static airlock at z = 47, one and two units past
			// the airlock spot.
			MeshRenderer door = Model(phase6.transform, "AirlockDoor", airlockSpot + Vector3.forward);
			Animate(door.gameObject, Clip("airlock_open", 2f, WrapMode.ClampForever));
			phase6.airlockRenders = new Renderer[] { door, Model(phase6.transform, "Airlock", airlockSpot + Vector3.forward * 2f) };
			// The camera at (4, 2, 12) looks all the way along +z to the airlock at z = 45.
			phase6.cameraScript = Looking(phase6.transform, "AirlockCamera", new Vector3(4f, 2f, 12f), airlockSpot);
			var play = Child<Phase6Gameplay>(phase6.transform, "Phase6Gameplay", Vector3.zero);
			// Gameplay and feedback are added disabled, as with the phase configs.
			play.enabled = false;
			play.characterManager = characters;
			play.airlock = Child(phase6.transform, "AirlockEntrance", airlockSpot).transform;
			Child<Phase6Feeback>(phase6.transform, "Phase6Feeback", Vector3.zero).enabled = false;
			return phase6;
		}

		static CutscenePhase6Death Phase6Death(Transform root)
		{
			var death = Child<CutscenePhase6Death>(root, "CutscenePhase6Death", Vector3.zero);
			death.astronautTransform = Model(death.transform, "DeathAstronaut", new Vector3(0f, 0f, 8f)).transform;
			death.animName = "Astronaut_Death";
			// The death clip is a fresh 3 s clamped clip on the death astronaut model at z = 8.
			// Both camera cuts below aim at that point for 2 s each.
			death.astronautAnimationComponent = Animate(death.astronautTransform.gameObject, Clip("Astronaut_Death", 3f, WrapMode.ClampForever));
			death.floatSpeed = 0.3f;
			death.turnSpeed = 0.2f;
			SceneKit.Set(death, "cams", new[] {
				Cut(death.transform, "DeathCam1", new Vector3(3f, 1f, 5f), new Vector3(0f, 0f, 8f), 2f),
				Cut(death.transform, "DeathCam2", new Vector3(0f, 0.3f, 10f), new Vector3(0f, 0f, 8f), 2f) });
			return death;
		}

		static Cutscene7 Outro7(Transform root)
		{
			var outro = Child<Cutscene7>(root, "Cutscene7", Vector3.zero);
			CutsceneLook(outro);
			// This follows the repair outro: a default wait clip with DoFade at 1 s and an entry
			// clip set as the model's default.
			outro.waitForAnimation = Animate(outro.gameObject, Clip("outro7_wait", 4f, WrapMode.ClampForever, ("DoFade", 1f)));
			outro.waitForAnimation.clip = outro.waitForAnimation["outro7_wait"].clip;
			GameObject pair = Model(outro.transform, "OutroAstronauts", airlockSpot).gameObject;
			outro.cutsceneAnimations = new[] { Animate(pair, Clip("outro7_enter_airlock", 3f, WrapMode.ClampForever)) };
			outro.cutsceneAnimations[0].clip = outro.cutsceneAnimations[0]["outro7_enter_airlock"].clip;
			GameObject camera = Child(outro.transform, "Outro7Camera", new Vector3(4f, 2f, 10f));
			// The camera at (4, 2, 10) aims at the airlock at z = 45.
			camera.transform.rotation = Quaternion.LookRotation(airlockSpot - camera.transform.position);
			outro.sequence = "outro7_camera";
			outro.cutsceneCameraAnimation = Animate(camera, Clip("outro7_camera", 4f, WrapMode.ClampForever));
			outro.cameraScript = camera.AddComponent<CameraParentedPosition>();
			outro.airlockUnanimatedRenderers = new Renderer[] { Model(outro.transform, "AirlockClosed", airlockSpot + Vector3.forward) };
			outro.cutscenePart = Cutscene7Part.Part1;
			return outro;
		}

		/// <summary>
		/// The sub-scene props are placed at the world root, not under SpaghettiRoot.
		/// </summary>
		static void NoProps() { Model(null, "NoProps_Sunlight", new Vector3(0f, 50f, 0f)); }

		static void Phase5Props()
		{
			var module = Model(null, "Phase5_Module", new Vector3(3f, 0f, 10f));
			// The module is put on layer 9 and given a 2 × 2 × 4 box collider.
			module.gameObject.layer = 9;
			module.gameObject.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 4f);
		}
	}
}
