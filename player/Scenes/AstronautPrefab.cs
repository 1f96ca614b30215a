// The astronaut prefab: body with rigidbody and collider, input controllers, animations, thrusters and its cameras.
using UnityEngine;
using static Player.MissionKit;

namespace Player
{
	public static class AstronautPrefab
	{
		/// <summary>
		/// Each of these eight move names gives two looping one-second clips, one for the body
		/// model and one for the belt, named by prefixing the name with AstronautBeltAnimation.CHAR
		/// or AstronautBeltAnimation.BELT.
		/// </summary>
		static readonly string[] moves = { "Gass", "Brake", "Rotate_Left", "Rotate_Right", "Rotate_Up", "Rotate_Down", "Roll_Left", "Roll_Right" };

		/// Builds the astronaut (tag Player) as a prefab: it is not in the scene; Instantiate makes copies.
		public static GameObject Build(SoundEffectsManager sounds, System.Action<GameObject> addParts = null)
		{
			// Gravity is off so the body floats, and the drag values let linear velocity fade
			// slowly (0.05) while spin is damped ten times harder (0.5).
			var root = new GameObject("Astronaut") { tag = "Player" };
			var body = root.AddComponent<Rigidbody>();
			body.useGravity = false;
			body.drag = 0.05f;
			body.angularDrag = 0.5f;
			root.AddComponent<CapsuleCollider>().radius = 0.6f;
			root.AddComponent<LimbLookup>();
			root.AddComponent<ColliderEvents>();

			// The bones stack upward: hips at the root's origin, spine 0.4 above the hips, head
			// 0.5 above the spine, so the head sits 0.9 above the root and the first-person camera
			// and helmet interior hang from it.
			Transform hips = Child(root.transform, "Bip_Hips", Vector3.zero).transform;
			Transform head = Child(Child(hips, "Bip_Spine", new Vector3(0f, 0.4f, 0f)).transform, "Bip_Head", new Vector3(0f, 0.5f, 0f)).transform;
			// The helmet light is parented to the root, not the head, and gets the head bone only
			// by name through FollowBone.
			Child<FollowBone>(root.transform, "HelmetLight", Vector3.zero).boneName = "Bip_Head";

			GameObject model = Model(root.transform, "Astronaut_Model", Vector3.zero).gameObject;
			GameObject belt = Model(root.transform, "Belt_Model", Vector3.zero).gameObject;
			// The arrays have two slots past the moves: with eight moves, indices 0 to 7 hold the
			// looping move clips, 8 holds Pulled and 9 holds Pushed.
			var playerClips = new AnimationClip[moves.Length + 2];
			var beltClips = new AnimationClip[moves.Length + 2];
			for (int i = 0; i < moves.Length; i++)
			{
				playerClips[i] = Clip(AstronautBeltAnimation.CHAR + moves[i], 1f, WrapMode.Loop);
				beltClips[i] = Clip(AstronautBeltAnimation.BELT + moves[i], 1f, WrapMode.Loop);
			}
			// Pulled and Pushed use ClampForever, so they hold their last frame instead of
			// looping.
			playerClips[moves.Length] = Clip("Player_Pulled", 1f, WrapMode.ClampForever);
			playerClips[moves.Length + 1] = Clip("Player_Pushed", 1f, WrapMode.ClampForever);
			beltClips[moves.Length] = Clip("Belt_Pulled", 1f, WrapMode.ClampForever);
			beltClips[moves.Length + 1] = Clip("Belt_Pushed", 1f, WrapMode.ClampForever);
			// The body model and the belt each get their own Animation component with matching
			// clip sets, and AstronautBeltAnimation keeps references to both.
			var beltAnimation = root.AddComponent<AstronautBeltAnimation>();
			beltAnimation.playerAnimation = Animate(model, playerClips);
			beltAnimation.beltAnimation = Animate(belt, beltClips);

			var input = root.AddComponent<AstronautInputController>();
			input.controlMode = AstronautInputController.ControlMode.BUTTONS;
			input.axis = new[] {
				AstronautInputController.InputTarget.TranslationForward, AstronautInputController.InputTarget.RotationYaw,
				AstronautInputController.InputTarget.RotationPitch, AstronautInputController.InputTarget.TranslationRight,
				AstronautInputController.InputTarget.TranslationUp, AstronautInputController.InputTarget.RotationRoll };
			// This must come after the controller is added, because Controls fills the
			// controller's keyboard, buttons and joystick fields.
			Controls(root.transform, input);
			root.AddComponent<AstronautAnimationController>();

			var thrusters = root.AddComponent<ThrusterController>();
			thrusters.inputController = input;
			thrusters.thrusterPlayer = sounds.thrusterPlayer;
			// The six thrusters and six configs are paired by index, and the loop count must stay
			// twice the length of targets.
			thrusters.thrusters = new ThrusterController.Thruster[6];
			thrusters.configs = new ThrusterController.ThrusterConfig[6];
			var targets = new[] { AstronautInputController.InputTarget.TranslationForward, AstronautInputController.InputTarget.RotationYaw, AstronautInputController.InputTarget.RotationPitch };
			for (int i = 0; i < 6; i++)
			{
				thrusters.thrusters[i] = new ThrusterController.Thruster { particles = Child<ParticleSystem>(root.transform, "Thruster" + i, Vector3.zero), soundEffectsManager = sounds };
				// i / 2 picks the axis and i % 2 the sign. For example, i = 0 and 1 drive
				// TranslationForward positive and negative, 2 and 3 drive RotationYaw, and 4 and 5
				// drive RotationPitch. Each config fires only the thruster with its own index.
				thrusters.configs[i] = new ThrusterController.ThrusterConfig { controlType = targets[i / 2], positive = i % 2 == 0, thrusterIds = new[] { i } };
			}

			var switcher = root.AddComponent<CameraSwitcher>();
			// The first-person camera hangs 0.2 in front of the head. The third-person camera sits
			// 3 behind the root and 0.25 up.
			GameObject firstPerson = Child(head, "FirstPersonCamera", new Vector3(0f, 0f, 0.2f));
			switcher.FirstPersonCameraScript = firstPerson.AddComponent<CameraParentedPosition>();
			switcher.firstPersonCameraObject = firstPerson;
			switcher.headBobAnimation = Clip("head_bob", 2f, WrapMode.Loop);
			var thirdPerson = Child<AstronautCameraScript>(root.transform, "ThirdPersonCamera", new Vector3(0f, 0.25f, -3f));
			thirdPerson.positionCurve = Linear();
			thirdPerson.rotationCurve = Linear();
			switcher.ThirdPersonCameraScript = thirdPerson;
			// Each camera mode gets its own model list: the helmet interior under the head for
			// first person, and a backpack behind the body for third person.
			switcher.FirstPersonCameraModels = new[] { Model(head, "HelmetInterior", Vector3.zero).gameObject };
			switcher.ThirdPersonCameraModels = new[] { Model(root.transform, "Backpack", new Vector3(0f, 0.3f, -0.3f)).gameObject };
			// Extra parts are added after the whole body is built but before MakePrefab, so they
			// become part of the prefab. The multiplayer builders use this to attach the tether.
			if (addParts != null) addParts(root);

			EngineHost.MakePrefab(root);
			return root;
		}

		/// The touch controls (buttons and joystick) and the keyboard, as the controller's fields need them.
		static void Controls(Transform root, AstronautInputController input)
		{
			// All the control components go on one Controls child. The many VirtualButton
			// components on it are told apart only by their elementId.
			GameObject controls = Child(root, "Controls", Vector3.zero);
			input.keyboard = controls.AddComponent<KeyboardController>();
			var b = input.buttons = controls.AddComponent<ButtonController>();
			b.leftLeftButton = Button(controls, GUILink_hud.controls_left_left);
			b.leftUpButton = Button(controls, GUILink_hud.controls_left_up);
			b.leftRightButton = Button(controls, GUILink_hud.controls_left_right);
			b.leftDownButton = Button(controls, GUILink_hud.controls_left_down);
			b.rightLeftButton = Button(controls, GUILink_hud.controls_right_left);
			b.rightUpButton = Button(controls, GUILink_hud.controls_right_up);
			b.rightRightButton = Button(controls, GUILink_hud.controls_right_right);
			b.rightDownButton = Button(controls, GUILink_hud.controls_right_down);
			// The top rectangles serve as throttle: right top accelerates and left top
			// decelerates.
			b.accelerateButton = Button(controls, GUILink_hud.controls_right_top);
			b.deccelerateButton = Button(controls, GUILink_hud.controls_left_top);
			var j = input.joystick = controls.AddComponent<JoystickController>();
			// The joystick controller starts disabled, which fits the BUTTONS control mode set in
			// Build.
			j.enabled = false;
			j.leftStick = controls.AddComponent<VirtualJoystick>();
			j.leftStick.rectangleId = GUILink_hud.controls_left;
			j.leftStick.horizontalSensitivityCurve = Linear();
			j.leftStick.verticalSensitivityCurve = Linear();
			j.leftStickDisplay = controls.AddComponent<VirtualJoystickDisplay>();
			j.leftStickDisplay.joystick = j.leftStick;
			j.leftStickDisplay.rectangleId = GUILink_hud.controls_left;
			// The joystick gets its own VirtualButton components for the right-hand rectangles the
			// button controller already uses, so each of those rectangles carries two buttons.
			// Only these joystick buttons get displays, drawn in the matching "_over" rectangles.
			j.rightLeftButton = Button(controls, GUILink_hud.controls_right_left);
			j.rightLeftButtonDisplay = Display(controls, j.rightLeftButton, GUILink_hud.controls_right_left_over);
			j.rightUpButton = Button(controls, GUILink_hud.controls_right_up);
			j.rightUpButtonDisplay = Display(controls, j.rightUpButton, GUILink_hud.controls_right_up_over);
			j.rightRightButton = Button(controls, GUILink_hud.controls_right_right);
			j.rightRightButtonDisplay = Display(controls, j.rightRightButton, GUILink_hud.controls_right_right_over);
			j.rightDownButton = Button(controls, GUILink_hud.controls_right_down);
			j.rightDownButtonDisplay = Display(controls, j.rightDownButton, GUILink_hud.controls_right_down_over);
		}

		static VirtualButton Button(GameObject go, GUILink_hud id)
		{
			var button = go.AddComponent<VirtualButton>();
			button.elementId = id;
			return button;
		}

		static VirtualButtonDisplay Display(GameObject go, VirtualButton button, GUILink_hud over)
		{
			var display = go.AddComponent<VirtualButtonDisplay>();
			display.button = button;
			display.rectangleId = over;
			// Texture names come from the enum value's name. For example, controls_right_up gives
			// "button_controls_right_up" and "button_pressed_controls_right_up".
			display.normalTexture = SceneKit.Blank("button_" + button.elementId);
			display.pressedTexture = SceneKit.Blank("button_pressed_" + button.elementId);
			return display;
		}
	}
}
