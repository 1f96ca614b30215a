// Scene "SinglePlayerRepairISS" and its sub-scenes: the mission's screen flow under SpaghettiRoot, the objects its
// screens find by tag (Oxygen, CameraControl, Earth, SceneManager, Notifiers, SoundEffectsManager, OxygenHUD,
// OxygenRefillStation, DebrisTimer), the station with its damaged spots and the astronaut prefab.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Player.MissionKit;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The three damaged spots lie on the z axis at 12, 24 and 36. Their models sit 2 units to
		/// the +x side of these points. Index 0 also places the fix cutscene, index 1 the impact
		/// camera's target, and index 2 the impact point and debris.
		/// </summary>
		static readonly Vector3[] repairSpots = { new Vector3(0f, 0f, 12f), new Vector3(0f, 0f, 24f), new Vector3(0f, 0f, 36f) };
		/// <summary>
		/// This is where PickupDebris sends the player. At z = 30 it lies between the second and
		/// third spots.
		/// </summary>
		static readonly Vector3 debrisSpot = new Vector3(0f, 0f, 30f);

		static void RepairISS()
		{
			// The root carries both the mission initializer and the ScreenManager. Every flow
			// screen below is created as a child of this transform.
			var rootGo = new GameObject("SpaghettiRoot") { tag = "SpaghettiRoot" };
			var mission = rootGo.AddComponent<InitializeRepairISSMission>();
			var flow = rootGo.AddComponent<ScreenManager>();
			// Resources.Load returns null when no text asset exists at Flows/RepairISS under a
			// Resources folder.
			flow.interfaceDefinition = Resources.Load<TextAsset>("Flows/RepairISS");
			Transform root = rootGo.transform;

			SceneKit.Add<Oxygen>("Oxygen", "Oxygen");
			var hud = SceneKit.Add<OxygenHUD>("OxygenHUD", "OxygenHUD");
			hud.textStyle = SceneKit.Style("oxygen_text", 18);
			HelmetHUD();
			Cameras().gameObject.AddComponent<CameraShaker>();
			// Setting a component's tag sets the tag of its GameObject, so the Earth model's
			// object is what gets the Earth tag.
			Model(null, "Earth", new Vector3(0f, -600f, 300f)).tag = "Earth";
			SceneKit.Add<SceneManager>("SceneManager", "SceneManager");
			NotifierPanel();
			// The same manager is handed to the astronaut prefab and the intro cutscene further
			// down.
			SoundEffectsManager sounds = Sounds();

			// The waypoint prefab is built once and shared three ways: an instance parented under
			// the refill station, each FixTarget, and PickupDebris.
			GameObject waypoint = WaypointPrefab(2.5f);
			var station = SceneKit.Add<OxygenRefillStation>("OxygenRefillStation", "OxygenRefillStation");
			station.transform.position = new Vector3(0f, 0f, -10f);
			((GameObject)Object.Instantiate(waypoint, station.transform.position, Quaternion.identity)).transform.parent = station.transform;
			var timer = SceneKit.Add<DebrisTimer>("DebrisTimer", "DebrisTimer");
			var timerHud = timer.gameObject.AddComponent<DebrisTimerHUD>();
			// The HUD is wired to the timer object it sits on, again through a field named as a
			// string.
			SceneKit.Set(timerHud, "debrisTimer", timer);
			SceneKit.Set(timerHud, "counterGuiStyle", SceneKit.Style("timer_counter", 28));
			SceneKit.Set(timerHud, "textGuiStyle", SceneKit.Style("timer_text", 14));
			SceneKit.Set(timerHud, "gradientOverlay", SceneKit.Blank("timer_gradient"));
			// This single monitor is shared by both reset screens, all three fix targets, the
			// out-of-time popup and the mission itself.
			var monitor = SceneKit.Add<Phase8FixedMonitor>("RepairMonitor");
			monitor.counterGuiStyle = SceneKit.Style("counter_count", 28);
			monitor.textGuiStyle = SceneKit.Style("counter_text", 14);
			monitor.gradientOverlay = SceneKit.Blank("counter_gradient");

			// Station must keep its child named ISS_Detail. Transform.Find looks up a direct child
			// by that name further down, and a missing child makes .gameObject throw.
			Transform iss = Station();
			// The distant model goes into disabledModels while the detailed model goes into
			// enabledModels, pairing a far view with a near one.
			GameObject distant = Model(null, "ISS_Distant", new Vector3(0f, 0f, 30f)).gameObject;
			// This point uses the same coordinates as the Earth model placed above.
			Transform earthPos = Child(null, "EarthPosition", new Vector3(0f, -600f, 300f)).transform;
			Transform spawn = Child(null, "SpawnPoint", Vector3.zero).transform;

			var characters = SceneKit.Add<CharacterStateManager>("CharacterStateManager");
			characters.prefabToSpawn = AstronautPrefab.Build(sounds);
			characters.spawnPosition = spawn;

			SceneKit.Set(mission, "oxygenDepletedTime", 60f);
			SceneKit.Set(mission, "initialOxygenLevel", 1f);
			SceneKit.Set(mission, "characterManager", characters);
			SceneKit.Set(mission, "initialVelocity", Vector3.zero);
			SceneKit.Set(mission, "earthPos", earthPos);
			SceneKit.Set(mission, "spaceStation", iss);
			// enabledModels holds just the ISS_Detail object under the station, not the ISS root.
			SceneKit.Set(mission, "enabledModels", new[] { iss.Find("ISS_Detail").gameObject });
			SceneKit.Set(mission, "disabledModels", new[] { distant });
			mission.repairMonitor = monitor;

			// Every screen built below is added in this order. The finished list becomes the
			// character manager's showOnScreens, so it names all of them, including the cutscenes.
			var screens = new List<InterfaceScreen>();
			screens.Add(Child<StartScreen>(root, "MissionStart", Vector3.zero));
			// ResetRepairCounter appears twice, once at the start and once under the retry name,
			// and both point at the same monitor.
			screens.Add(Reset(root, "ResetRepairCounter", monitor));
			screens.Add(Intro(root, sounds));
			screens.Add(Reset(root, "RetryResetRepairCounter", monitor));
			screens.Add(Hint(root, "HintFlyToSpot", "repair_hint_title", "repair_hint_body", true));
			// The fix targets are kept in this array so the popup below can refer to the third one
			// directly.
			var fixes = new FixTarget[3];
			for (int i = 0; i < 3; i++)
			{
				// i == 2 makes only FixSpot3 timed. That flag selects the debris goal and hint
				// keys and turns on the debris timer. Every fix is followed by its own refill
				// cutscene.
				fixes[i] = Fix(root, "FixSpot" + (i + 1), repairSpots[i], monitor, waypoint, i == 2);
				screens.Add(fixes[i]);
				screens.Add(Refill(root, "RefillAtSpot" + (i + 1)));
			}
			screens.Add(FixCutscene(root));
			screens.Add(Impact(root));
			screens.Add(Child<CutsceneDebrisBreaks>(root, "CutsceneDebrisBreaks", Vector3.zero));
			var pickup = Child<PickupDebris>(root, "PickupDebris", Vector3.zero);
			SceneKit.Set(pickup, "waypointPrefab", waypoint);
			SceneKit.Set(pickup, "target", debrisSpot);
			SceneKit.Set(pickup, "radius", 3f);
			screens.Add(pickup);
			var popup = Child<DebrisOutOfTimePopup>(root, "DebrisOutOfTimePopup", Vector3.zero);
			SceneKit.Set(popup, "fixedCounter", monitor);
			// When time runs out, only the third, timed fix is listed for reset.
			SceneKit.Set(popup, "fixesToReset", new List<InterfaceScreen> { fixes[2] });
			screens.Add(popup);
			screens.Add(Outro(root));
			screens.Add(Hint(root, "HintMissionComplete", "repair_complete_title", "repair_complete_body", false));
			screens.Add(Child<LoadLevelScreen>(root, "MissionEnd", Vector3.zero));
			// The whole list is assigned, so any screen added above is covered with no further
			// step.
			characters.showOnScreens = screens;

			SceneKit.Canvas(typeof(GUILink_hud));
			SceneKit.Canvas(typeof(GUILink_notifier));
			SceneKit.Canvas(typeof(GUILink_options));
		}

		static void HelmetHUD()
		{
			var helmet = SceneKit.Add<FPSOxygenHUD>("HelmetHUD");
			// The material's name is set explicitly on top of the name-string constructor
			// argument.
			helmet.oxygenMaterial = new Material("oxygen_bar") { name = "oxygen_bar" };
			// The bar renderer and both text meshes are children of the HUD object. The two keys
			// that follow are strings for the normal and low oxygen states.
			helmet.oxygenBarRenderer = Model(helmet.transform, "OxygenBar", Vector3.zero);
			helmet.percentageText = Model(helmet.transform, "OxygenPercentage", Vector3.zero).gameObject.AddComponent<TextMesh>();
			helmet.descriptionText = Model(helmet.transform, "OxygenDescription", Vector3.zero).gameObject.AddComponent<TextMesh>();
			helmet.normalOxygenKey = "oxygen_normal";
			helmet.lowOxygenKey = "oxygen_low";
		}

		static SoundEffectsManager Sounds()
		{
			var sounds = SceneKit.Add<SoundEffectsManager>("SoundEffectsManager", "SoundEffectsManager");
			sounds.thrusterPlayer = SoundPlayer(sounds.transform, "thruster", 2f);
			sounds.bumpPlayer = SoundPlayer(sounds.transform, "bump", 0.5f);
			sounds.heartbeatPlayer = SoundPlayer(sounds.transform, "heartbeat", 1f);
			// Two bump assets are given here, where the menu's sound manager gets only one.
			sounds.bumpAssets = new[] { Sound("bump_1", 0.5f), Sound("bump_2", 0.5f) };
			sounds.button = Sound("button", 0.2f);
			sounds.notificationOxygenRefill = Sound("notification_oxygen_refill", 1f);
			return sounds;
		}

		/// The waypoint prefab: a trigger sphere with a marker model.
		static GameObject WaypointPrefab(float radius)
		{
			var go = new GameObject("Waypoint");
			// The sphere's radius comes from the caller; both missions pass 2.5.
			go.AddComponent<SphereCollider>().radius = radius;
			go.AddComponent<Waypoint>();
			Model(go.transform, "WaypointMarker", Vector3.zero);
			// The marker model is added before MakePrefab, so it is part of what gets
			// instantiated.
			EngineHost.MakePrefab(go);
			return go;
		}

		static Transform Station()
		{
			Transform iss = Child(null, "ISS", new Vector3(0f, 0f, 0f)).transform;
			Transform detail = Child(iss, "ISS_Detail", Vector3.zero).transform;
			// The truss model stands at x = 3 and z = 24, with a collider 40 long on local z.
			// Unscaled, that box covers z from 4 to 44, past all three spots at 12, 24 and 36.
			Model(detail, "Truss", new Vector3(3f, 0f, 24f)).gameObject.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 40f);
			for (int i = 0; i < repairSpots.Length; i++)
				Model(detail, "DamagedSpot" + (i + 1), repairSpots[i] + Vector3.right * 2f);
			return iss;
		}

		static ResetRepairCounter Reset(Transform root, string name, Phase8FixedMonitor monitor)
		{
			var reset = Child<ResetRepairCounter>(root, name, Vector3.zero);
			SceneKit.Set(reset, "monitor", monitor);
			return reset;
		}

		static ShowHint Hint(Transform root, string name, string goal, string hint, bool startAtSpawn)
		{
			var show = Child<ShowHint>(root, name, Vector3.zero);
			SceneKit.Set(show, "goalText", goal);
			SceneKit.Set(show, "hintText", hint);
			// With startAtSpawn set, the hint overrides the player start. The repair hint does
			// this; the mission-complete hint does not.
			SceneKit.Set(show, "overridePlayerStart", startAtSpawn);
			return show;
		}

		static FixTarget Fix(Transform root, string name, Vector3 target, Phase8FixedMonitor monitor, GameObject waypoint, bool timed)
		{
			var fix = Child<FixTarget>(root, name, Vector3.zero);
			SceneKit.Set(fix, "monitor", monitor);
			SceneKit.Set(fix, "target", target);
			SceneKit.Set(fix, "waypointPrefab", waypoint);
			// Every fix target counts as a fix point, and each gets its own fix_button material
			// instance.
			SceneKit.Set(fix, "countAsFixPoint", true);
			SceneKit.Set(fix, "thumbMaterial", new Material("fix_button") { name = "fix_button" });
			fix.useDebrisTimer = timed;
			fix.goalText = timed ? "repair_goal_debris" : "repair_goal_spot";
			fix.hintText = timed ? "repair_hint_debris" : "repair_hint_spot";
			return fix;
		}

		static void Cutscene(BaseMissionCutscene cutscene)
		{
			cutscene.buttonStyle = SceneKit.Style("skip_button", 20);
			cutscene.bgGradient = SceneKit.Blank("skip_gradient");
		}

		static CutsceneMissionIntro Intro(Transform root, SoundEffectsManager sounds)
		{
			var intro = Child<CutsceneMissionIntro>(root, "CutsceneMissionIntro", Vector3.zero);
			Cutscene(intro);
			Model(intro.transform, "Airlock", new Vector3(0f, 0f, -4f));
			// The 8 s intro clip fires FireThrusters at 3 s. The two camera cuts below last 3 s
			// and 5 s, adding up to the same 8 s.
			SceneKit.Set(intro, "airlockAnimation", Animate(intro.gameObject, Clip("cutscene_intro", 8f, WrapMode.ClampForever, ("FireThrusters", 3f))));
			SceneKit.Set(intro, "cams", new[] {
				Cut(intro.transform, "IntroCam1", new Vector3(5f, 2f, -8f), new Vector3(0f, 0f, -4f), 3f),
				Cut(intro.transform, "IntroCam2", new Vector3(-3f, 1f, 4f), Vector3.zero, 5f) });
			// The thrusters array holds one ParticleSystem on its own child object.
			SceneKit.Set(intro, "thrusters", new[] { Child<ParticleSystem>(intro.transform, "IntroThruster", Vector3.zero) });
			intro.startPos = Child(intro.transform, "IntroStart", Vector3.zero).transform;
			return intro;
		}

		static CutsceneOxygenRefill Refill(Transform root, string name)
		{
			var refill = Child<CutsceneOxygenRefill>(root, name, Vector3.zero);
			Cutscene(refill);
			// Refills reuse the clip name cutscene_intro with a fresh clip, but FireThrusters
			// fires at 1 s instead of 3 s.
			SceneKit.Set(refill, "airlockAnimation", Animate(refill.gameObject, Clip("cutscene_intro", 8f, WrapMode.ClampForever, ("FireThrusters", 1f))));
			SceneKit.Set(refill, "cams", new[] { Cut(refill.transform, name + "Cam", new Vector3(4f, 1f, -14f), new Vector3(0f, 0f, -10f), 3f) });
			SceneKit.Set(refill, "thrusters", new[] { Child<ParticleSystem>(refill.transform, name + "Thruster", Vector3.zero) });
			refill.startPos = Child(refill.transform, name + "Start", new Vector3(0f, 0f, -10f)).transform;
			SceneKit.Set(refill, "overridePlayerEnd", true);
			// The player ends at z = −5, which is 5 units in front of the refill station at z =
			// −10.
			SceneKit.Set(refill, "endPosition", new Vector3(0f, 0f, -5f));
			GameObject door = Model(refill.transform, name + "Door", new Vector3(0f, 0f, -11f)).gameObject;
			refill.cutsceneAnimations = new[] { Animate(door, Clip("door_open", 2f, WrapMode.ClampForever)) };
			// Setting Animation.clip makes door_open the default clip, so a Play call without a
			// name plays it. The same door Animation is also the one the cutscene waits for.
			refill.cutsceneAnimations[0].clip = refill.cutsceneAnimations[0]["door_open"].clip;
			GameObject camera = Child(refill.transform, name + "Camera", new Vector3(2f, 1f, -12f));
			refill.sequence = "refill_camera";
			refill.cutsceneCameraAnimation = Animate(camera, Clip("refill_camera", 3f, WrapMode.ClampForever));
			refill.cameraScript = camera.AddComponent<CameraParentedPosition>();
			refill.waitForAnimation = refill.cutsceneAnimations[0];
			// Entrance and exit parents are both placed at the station's z = −10.
			refill.entranceCutsceneParent = Model(refill.transform, name + "Entrance", new Vector3(0f, 0f, -10f)).gameObject;
			refill.exitCutsceneParent = Model(refill.transform, name + "Exit", new Vector3(0f, 0f, -10f)).gameObject;
			return refill;
		}

		static CutsceneFixTarget FixCutscene(Transform root)
		{
			// There is only one fix cutscene, and it is built at the first spot under the name
			// CutsceneFixSpot1.
			var cut = Child<CutsceneFixTarget>(root, "CutsceneFixSpot1", Vector3.zero);
			Cutscene(cut);
			// The camera sits at spot 0 plus (3, 1, −3), which is (3, 1, 9), and looks at (0, 0,
			// 12) for 3 s.
			SceneKit.Set(cut, "cams", new[] { Cut(cut.transform, "FixCam", repairSpots[0] + new Vector3(3f, 1f, -3f), repairSpots[0], 3f) });
			cut.animName = "Astronaut_Fixing";
			cut.astronautAnimationComponent = Animate(Model(cut.transform, "CutsceneAstronaut", repairSpots[0]).gameObject, Clip("Astronaut_Fixing", 3f, WrapMode.ClampForever));
			return cut;
		}

		static CutsceneFixTargetImpact Impact(Transform root)
		{
			var impact = Child<CutsceneFixTargetImpact>(root, "CutsceneDebrisImpact", Vector3.zero);
			Cutscene(impact);
			// The camera is placed at spot 1 plus (6, 2, 0), which is (6, 2, 24).
			GameObject camera = Child(impact.transform, "ImpactCamera", repairSpots[1] + new Vector3(6f, 2f, 0f));
			impact.cameraPan = "impact_pan";
			impact.cutsceneAnimation = Animate(camera, Clip("impact_pan", 4f, WrapMode.ClampForever));
			// It aims along (−6, −2, 0), back at the second spot.
			camera.transform.rotation = Quaternion.LookRotation(repairSpots[1] - camera.transform.position);
			// This CamCut is built by hand on the animated impact camera rather than with Cut. Its
			// 4 s matches the length of the impact_pan clip.
			SceneKit.Set(impact, "cams", new[] { new CamCut { cam = camera.AddComponent<CameraParentedPosition>(), activeTime = 4f } });
			// The debris lands at the third spot (z = 36) 2 s into the cutscene. The debris model
			// starts 4 units above that point.
			impact.impactTransform = Child(impact.transform, "ImpactPoint", repairSpots[2]).transform;
			impact.impactEffect = new GameObject("ImpactEffect");
			impact.impactEffect.AddComponent<ParticleSystem>();
			// The impact effect is made a prefab, not a scene object, so the cutscene holds a
			// template.
			EngineHost.MakePrefab(impact.impactEffect);
			impact.impactTime = 2f;
			Model(impact.transform, "Debris", repairSpots[2] + Vector3.up * 4f);
			return impact;
		}

		static CutsceneMissionOutro Outro(Transform root)
		{
			var outro = Child<CutsceneMissionOutro>(root, "CutsceneMissionOutro", Vector3.zero);
			// Setting the default clip lets the wait animation play without a name. Its DoFade
			// event fires 1 s into the 4 s clip.
			outro.waitForAnimation = Animate(outro.gameObject, Clip("outro_wait", 4f, WrapMode.ClampForever, ("DoFade", 1f)));
			outro.waitForAnimation.clip = outro.waitForAnimation["outro_wait"].clip;
			GameObject shuttle = Model(outro.transform, "OutroAstronaut", new Vector3(0f, 0f, -8f)).gameObject;
			outro.cutsceneAnimations = new[] { Animate(shuttle, Clip("outro_enter_airlock", 3f, WrapMode.ClampForever)) };
			outro.cutsceneAnimations[0].clip = outro.cutsceneAnimations[0]["outro_enter_airlock"].clip;
			GameObject camera = Child(outro.transform, "OutroCamera", new Vector3(4f, 2f, -14f));
			// The camera at (4, 2, −14) looks along (−4, −2, 4) toward the station at z = −10.
			camera.transform.rotation = Quaternion.LookRotation(new Vector3(0f, 0f, -10f) - camera.transform.position);
			outro.sequence = "outro_camera";
			outro.cutsceneCameraAnimation = Animate(camera, Clip("outro_camera", 4f, WrapMode.ClampForever));
			outro.cameraScript = camera.AddComponent<CameraParentedPosition>();
			outro.airlockUnanimatedRenderers = new Renderer[] { Model(outro.transform, "AirlockStatic", new Vector3(0f, 0f, -11f)) };
			outro.cutscenePart = CutsceneMissionOutro.Cutscene7Part.Part1;
			return outro;
		}

		/// <summary>
		/// These three methods build the sub-scenes, each placing a single prop model at the world
		/// root.
		/// </summary>
		static void RepairISSIntro() { Model(null, "IntroProps_Airlock", new Vector3(0f, 0f, -6f)); }

		static void RepairISSNormal() { Model(null, "NormalProps_Toolbox", new Vector3(1f, 0f, 12f)); }

		static void OutroCutscene() { Model(null, "OutroProps_Airlock", new Vector3(0f, 0f, -11f)); }
	}
}
