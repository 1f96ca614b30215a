// Scene "SinglePlayerSoyuzMission": the mission's screen flow under SpaghettiRoot, the objects its screens find by
// tag (Phase9, config, LODManager, GameCamera, DebrisContainer, Target, Earth, CameraControl, Notifiers,
// SoundEffectsManager, CharacterStateManager), the station, the debris field's placeholder parts and the props.
using System.Collections.Generic;
using UnityEngine;
using static Player.MissionKit;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The Soyuz's position, used by the Target object, the intro and outro Soyuz models, both
		/// explosion points and as an argument to every Cut call, so changing it moves all of them
		/// together.
		/// </summary>
		static readonly Vector3 soyuzTarget = new Vector3(0f, 0f, 80f);

		/// <summary>
		/// Builds the world first (cameras, Earth, notifiers, sounds, spawn and target, station,
		/// characters, debris and props), then the screens under the flow root, whose fields point
		/// back at those objects, and last the GUI canvases for the hud, notifier and options
		/// links.
		/// </summary>
		static void Soyuz()
		{
			Transform root = FlowRoot("Soyuz");

			CameraControl camControl = Cameras();
			camControl.gameObject.AddComponent<CameraShaker>();
			Camera camera = camControl.mainCamera;
			// Parenting to the main camera's transform at the origin makes the GameCamera-tagged
			// object follow that camera.
			Child(camera.transform, "GameCamera", Vector3.zero).tag = "GameCamera";
			// Earth sits 600 below and 300 ahead; Phase9Earth further down is placed at the same
			// point.
			MeshRenderer earth = Model(null, "Earth", new Vector3(0f, -600f, 300f));
			earth.tag = "Earth";
			// The clouds get their own MeshRenderer and material, are scrolled along u only (speed
			// 0.01, 0) and spun about the vertical axis.
			var clouds = Child<AnimateUV>(earth.transform, "Clouds", Vector3.zero);
			clouds.renderer = clouds.gameObject.AddComponent<MeshRenderer>();
			clouds.renderer.sharedMaterial = new Material("clouds") { name = "clouds" };
			clouds.speed = new Vector2(0.01f, 0f);
			var spin = clouds.gameObject.AddComponent<RotateAround>();
			spin.axis = Vector3.up;
			NotifierPanel();
			SoundEffectsManager sounds = Sounds();

			// Spawn at the origin and the target 80 ahead on z; both are later listed in the
			// creator's keepClear.
			Transform spawn = Child(null, "SpawnPoint", Vector3.zero).transform;
			Transform target = Child(null, "Target", soyuzTarget).transform;
			target.tag = "Target";
			GameObject station = SoyuzStation();

			// The second argument is the tag, so the manager can be found by the tag
			// CharacterStateManager.
			var characters = SceneKit.Add<CharacterStateManager>("CharacterStateManager", "CharacterStateManager");
			// The astronaut prefab takes the sound manager, so Sounds() has to run before this
			// line.
			characters.prefabToSpawn = AstronautPrefab.Build(sounds);
			characters.spawnPosition = spawn;

			// Three debris prefabs shared by the cannon and the creator; the panel and chunk get
			// box colliders of the given size, while the tank passes Vector3.zero and so gets a
			// capsule instead.
			GameObject[] parts = { DebrisPart("DebrisPanel", new Vector3(2f, 0.2f, 1.5f)), DebrisPart("DebrisTank", Vector3.zero), DebrisPart("DebrisChunk", Vector3.one * 1.5f) };
			var lod = SceneKit.Add<Phase9DebrisLODManager>("LODManager", "LODManager");
			// Five levels set through reflection, with ranges rising 6, 12, 20, 35, 60 from
			// Everything to Low.
			SceneKit.Set(lod, "presets", new List<Phase9DebrisLODManager.LODLevelPreset> {
				Preset(Phase9DebrisLODManager.LODLevel.Everything, 6f), Preset(Phase9DebrisLODManager.LODLevel.Marker, 12f),
				Preset(Phase9DebrisLODManager.LODLevel.Moving, 20f), Preset(Phase9DebrisLODManager.LODLevel.High, 35f),
				Preset(Phase9DebrisLODManager.LODLevel.Low, 60f) });
			SceneKit.Set(lod, "markerDistance", 25f);
			// The LOD manager's waypoint prefab is built with 0.5, Phase9's own with 2.5.
			lod.waypoinyPrefab = WaypointPrefab(0.5f);
			// Both this field and the wreck carry the DebrisContainer tag; the creator puts its
			// parts under this object's transform.
			var field = SceneKit.Add<Phase9DebrisMarker>("DebrisField", "DebrisContainer");
			Wreck();
			// The cannon stands off the route at (30, 0, 60) and gets the same parts array and an
			// interval range of 6 to 10.
			var cannon = SceneKit.Add<Phase9DebrisCannon>("DebrisCannon");
			cannon.transform.position = new Vector3(30f, 0f, 60f);
			SceneKit.Set(cannon, "minRandomInterval", 6f);
			SceneKit.Set(cannon, "maxRandomInterval", 10f);
			SceneKit.Set(cannon, "debrisParts", parts);
			Props(station.transform);

			var phase9 = Child<Phase9>(root, "Phase9", Vector3.zero);
			phase9.tag = "Phase9";
			phase9.earthPos = Child(phase9.transform, "Phase9Earth", new Vector3(0f, -600f, 300f)).transform;
			// Effects here are built as plain objects with a ParticleSystem and then handed to
			// EngineHost.MakePrefab, the same pattern used for every prefab in this scene.
			phase9.impactFX = new GameObject("ImpactFX");
			phase9.impactFX.AddComponent<ParticleSystem>();
			EngineHost.MakePrefab(phase9.impactFX);
			phase9.missionTarget = target;
			phase9.waypointPrefab = WaypointPrefab(2.5f);
			// The HUD counter and text styles use font sizes 28 and 14.
			var hud = phase9.gameObject.AddComponent<HudInfoDisplay>();
			hud.counterGuiStyle = SceneKit.Style("damage_counter", 28);
			hud.textGuiStyle = SceneKit.Style("damage_text", 14);
			var joysticks = phase9.gameObject.AddComponent<Phase9_HUD>();
			joysticks.leftStick = new Phase9_HUD.JoystickDisplayInfo { backgroundTexture = SceneKit.Blank("stick_left"), thumbTexture = SceneKit.Blank("thumb_left") };
			joysticks.rightStick = new Phase9_HUD.JoystickDisplayInfo { backgroundTexture = SceneKit.Blank("stick_right"), thumbTexture = SceneKit.Blank("thumb_right") };
			// The config and the creator are added disabled, as children of Phase9.
			var config = Child<Phase_9_Config>(phase9.transform, "Phase9Config", Vector3.zero);
			config.tag = "config";
			config.enabled = false;
			config.spaceStation = station;
			config.phase3Target_prefab = TargetPrefab();
			// The creator is centred at z 45 with a 50 by 30 by 70 size and must leave a radius of
			// 12 around the spawn point and the target.
			var creator = Child<DebrisCreator>(phase9.transform, "DebrisCreator", new Vector3(0f, 0f, 45f));
			creator.enabled = false;
			creator.debrisParts = parts;
			creator.container = field.transform;
			creator.size = new Vector3(50f, 30f, 70f);
			creator.keepClear = new[] { spawn, target };
			creator.clearRadius = 12f;

			// The death camera object is a prefab with a CameraParentedPosition.
			var death = Child<Phase9Death>(root, "Phase9Death", Vector3.zero);
			death.deathCamObject = new GameObject("DeathCamera");
			death.deathCamObject.AddComponent<CameraParentedPosition>();
			EngineHost.MakePrefab(death.deathCamObject);

			// The screens are added under the root in this order: start, Soyuz intro, Phase9
			// intro, outro, mission end.
			var start = Child<StartScreen>(root, "MissionStart", Vector3.zero);
			var intro = SoyuzIntro(root);
			var phase9Intro = Child<Phase9Intro>(root, "Phase9Intro", Vector3.zero);
			SkipButton(phase9Intro);
			var outro = SoyuzOutro(root);
			Child<LoadLevelScreen>(root, "MissionEnd", Vector3.zero);
			// Characters are shown only on the Phase9 and death screens.
			characters.showOnScreens = new List<InterfaceScreen> { phase9, death };

			// Each canvas gets one placeholder rect per member of its link enum, laid out over the
			// full screen in four columns.
			SceneKit.Canvas(typeof(GUILink_hud));
			SceneKit.Canvas(typeof(GUILink_notifier));
			SceneKit.Canvas(typeof(GUILink_options));
		}

		/// <summary>
		/// Shared by the Soyuz intro, the Phase9 intro and the outro: a size 20 button style and a
		/// blank 1×1 gradient.
		/// </summary>
		static void SkipButton(CutScene cutscene)
		{
			cutscene.buttonStyle = SceneKit.Style("skip_button", 20);
			cutscene.bgGradient = SceneKit.Blank("skip_gradient");
		}

		static Phase9DebrisLODManager.LODLevelPreset Preset(Phase9DebrisLODManager.LODLevel level, float range)
		{
			return new Phase9DebrisLODManager.LODLevelPreset { level = level, range = range };
		}

		/// A debris part: high and low detail models, a collider (a box of that size, else a capsule) and its LOD.
		static GameObject DebrisPart(string name, Vector3 box)
		{
			// For DebrisTank the box is Vector3.zero, so it gets a capsule of radius 0.7.
			var go = new GameObject(name);
			if (box != Vector3.zero) go.AddComponent<BoxCollider>().size = box;
			else go.AddComponent<CapsuleCollider>().radius = 0.7f;
			var lod = go.AddComponent<Phase9DebrisLOD>();
			// Its High and Low models are children of the part and are assigned to the LOD's
			// fields by name, private ones included.
			SceneKit.Set(lod, "highDetail", Model(go.transform, name + "_High", Vector3.zero));
			SceneKit.Set(lod, "lowDetail", Model(go.transform, name + "_Low", Vector3.zero));
			go.AddComponent<Phase9DistanceFromPlayer>();
			EngineHost.MakePrefab(go);
			return go;
		}

		/// A wrecked module beside the way: its placeholder children become random wreck parts, whose colliders
		/// and models its trigger turns on while the player is near.
		static void Wreck()
		{
			// The four slot children land at x −3, −1, 1, 3 and z 0, 2, 0, 2; the 10-radius
			// trigger is handed to the collider enabler as its ownTrigger.
			var wreck = SceneKit.Add<Phase9DebrisReplacer>("StationWreck", "DebrisContainer");
			wreck.transform.position = new Vector3(-18f, 4f, 50f);
			var part = new GameObject("WreckPart");
			part.AddComponent<BoxCollider>().size = new Vector3(3f, 1f, 1f);
			Model(part.transform, "WreckPart_Model", Vector3.zero);
			EngineHost.MakePrefab(part);
			SceneKit.Set(wreck, "debrisParts", new[] { part });
			for (int i = 0; i < 4; i++) Child(wreck.transform, "WreckSlot" + i, new Vector3(i * 2f - 3f, 0f, i % 2 * 2f));
			var trigger = wreck.gameObject.AddComponent<SphereCollider>();
			trigger.isTrigger = true;
			trigger.radius = 10f;
			SceneKit.Set(wreck.gameObject.AddComponent<Phase9DebrisColliderEnabler>(), "ownTrigger", trigger);
		}

		static GameObject SoyuzStation()
		{
			// The station sits at z −25: a 40-long truss box plus a 3×3×6 module 3 further back.
			GameObject iss = Child(null, "SpaceStation", new Vector3(0f, 0f, -25f));
			Model(iss.transform, "Station_Truss", Vector3.zero).gameObject.AddComponent<BoxCollider>().size = new Vector3(40f, 1f, 1f);
			Model(iss.transform, "Station_Module", new Vector3(0f, 0f, -3f)).gameObject.AddComponent<BoxCollider>().size = new Vector3(3f, 3f, 6f);
			return iss;
		}

		/// The Soyuz the player flies to: a trigger that tells Phase9 the target is reached.
		static GameObject TargetPrefab()
		{
			// The trigger radius is 4; the Soyuz model's ShrinkOnProximity gets a farScale of 3.
			var go = new GameObject("SoyuzTarget");
			var trigger = go.AddComponent<SphereCollider>();
			trigger.isTrigger = true;
			trigger.radius = 4f;
			go.AddComponent<Phase9_Target>();
			GameObject model = Model(go.transform, "Soyuz_Model", Vector3.zero).gameObject;
			var shrink = model.AddComponent<ShrinkOnProximity>();
			SceneKit.Set(shrink, "farScale", Vector3.one * 3f);
			EngineHost.MakePrefab(go);
			return go;
		}

		/// Background props: spinning asteroids spread around and a venting station module.
		static void Props(Transform station)
		{
			var rock = new GameObject("Asteroid");
			rock.AddComponent<Asteroid>();
			Model(rock.transform, "Asteroid_Model", Vector3.zero);
			rock.AddComponent<RotateAround>().axis = Vector3.right;
			EngineHost.MakePrefab(rock);
			// The spawner is given the asteroid prefab with six instances.
			SceneKit.Add<PrefabsSpawner>("Asteroids").Prefabs = new List<PrefabsSpawner.Prefab> { new PrefabsSpawner.Prefab { Instance = rock, NumberInstances = 6 } };

			var puff = new GameObject("VentPuff");
			puff.AddComponent<ParticleSystem>();
			// Each puff drifts upward at speed 1, and the vent on the station emits one every 5.
			var move = puff.AddComponent<MoveTowards>();
			move.direction = Vector3.up;
			move.speed = 1f;
			EngineHost.MakePrefab(puff);
			var vent = Child<EmitWithInterval>(station, "StationVent", new Vector3(0f, 2f, -3f));
			vent.interval = 5f;
			vent.obj = puff;
		}

		static SoyuzIntroCutscene SoyuzIntro(Transform root)
		{
			var intro = Child<SoyuzIntroCutscene>(root, "SoyuzIntroCutscene", Vector3.zero);
			SkipButton(intro);
			CamCut cut = Cut(intro.transform, "SoyuzIntroCam", new Vector3(8f, 3f, 60f), soyuzTarget, 12f);
			// The cast throws InvalidCastException unless Cut's camera is a
			// CameraParentedPosition.
			intro.parentedCamScript = (CameraParentedPosition)cut.cam;
			intro.pan = "soyuz_intro_pan";
			// The pan clip is 12 long and clamps at its end, matching the cut's length.
			intro.cutsceneAnimationComponent = Animate(cut.cam.gameObject, Clip(intro.pan, 12f, WrapMode.ClampForever));
			intro.earthNode = Child(intro.transform, "SoyuzIntroEarth", new Vector3(0f, -500f, 400f)).transform;
			intro.soyuzRenderers = new Renderer[] { Model(intro.transform, "SoyuzIntro_Soyuz", soyuzTarget), Model(intro.transform, "SoyuzIntro_Spacewalker", Vector3.zero) };
			return intro;
		}

		static Phase9Outro SoyuzOutro(Transform root)
		{
			// Both outro models sit under OutroProps, which becomes RenderersRoot; the capsule is
			// 3 behind the Soyuz along z (z 77).
			var outro = Child<Phase9Outro>(root, "Phase9Outro", Vector3.zero);
			SkipButton(outro);
			GameObject props = Child(outro.transform, "OutroProps", Vector3.zero);
			Model(props.transform, "Outro_Soyuz", soyuzTarget);
			Model(props.transform, "Outro_Capsule", soyuzTarget + Vector3.back * 3f);
			SceneKit.Set(outro, "RenderersRoot", props);
			// Three shots of lengths 20, 10 and 10, each filling five outro fields named from its
			// prefix.
			OutroShot(outro, "dockingPan", "soyuz_docking_pan", 20f, new Vector3(6f, 2f, 70f));
			OutroShot(outro, "decopPan", "soyuz_decoupling_pan", 10f, new Vector3(-6f, 2f, 76f));
			OutroShot(outro, "finalPan", "soyuz_final_pan", 10f, new Vector3(0f, 10f, 60f));
			SceneKit.Set(outro, "burnyMat", new Material("soyuz_burn") { name = "soyuz_burn" });
			var fx = new GameObject("ExplosionFX");
			fx.AddComponent<ParticleSystem>();
			EngineHost.MakePrefab(fx);
			// One effect prefab is used both as the first explosion and as the flame trail.
			SceneKit.Set(outro, "explosion1FX", fx);
			SceneKit.Set(outro, "flameTrailFX", fx);
			SceneKit.Set(outro, "explosion1Trans", Child(outro.transform, "Explosion1", soyuzTarget).transform);
			SceneKit.Set(outro, "explosion2Trans", Child(outro.transform, "Explosion2", soyuzTarget + Vector3.back * 3f).transform);
			return outro;
		}

		/// One outro shot: a camera with its pan clip and the Earth's place for the shot.
		static void OutroShot(Phase9Outro outro, string shot, string clip, float length, Vector3 from)
		{
			// Field names are built from the prefix (dockingPan gives dockingPanCamera and the
			// like), so a prefix with no such fields makes SceneKit.Set throw
			// MissingMemberException; every shot puts its Earth at (0, −400, 500).
			CamCut cut = Cut(outro.transform, shot + "Camera", from, soyuzTarget, length);
			SceneKit.Set(outro, shot + "AnimationComponent", Animate(cut.cam.gameObject, Clip(clip, length, WrapMode.ClampForever)));
			SceneKit.Set(outro, shot + "AnimationString", clip);
			SceneKit.Set(outro, shot + "Camera", cut.cam);
			SceneKit.Set(outro, shot + "EarthTransform", Child(outro.transform, shot + "Earth", new Vector3(0f, -400f, 500f)).transform);
		}
	}
}
