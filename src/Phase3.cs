/*
 * Runs the single-player screen where the player must reach a target before the oxygen supply runs
 * out. Activate sets up the character now or, if none exists yet, waits for the spawn event; it
 * then turns on the child Phase_3_Config. InitGameplay sets the launch motion, camera and Earth
 * placement, and shows the objective. Only after the notification finishes does it start the
 * oxygen flow and hand back control. Reaching the target sends Next, and running out of oxygen
 * starts the failure cutscene. Deactivate undoes the subscription, the oxygen request and any
 * running coroutine.
 */
using UnityEngine;
using System.Collections;

public class Phase3 : InterfaceScreen
{
	[SerializeField] private CameraSwitcher.ViewState forcedCamera;
	public CharacterStateManager characterManager;
	public Transform earthPos;

	/// <summary>
	/// Both values are in the character's local frame, so the default gives 40 units per second
	/// along its forward axis.
	/// </summary>
	public Vector3 initialVelocity = Vector3.forward*40;
	public Vector3 initialTorque = Vector3.zero;

	public bool firstPersonView = true;

	private Oxygen oxygen;
	private CameraSwitcher camSwitcher;
	private SettingsManager  settingsManager;

	protected override void	Awake() 
	{
		base.Awake();
		oxygen = Hierarchy.GetComponentWithTag<Oxygen>("Oxygen");
	}

	protected override void Activate()
	{
		base.Activate();

		if(characterManager.currentCharacter == null)
			characterManager.onCharacterSpawned += OnCharacterPresent;
		else
			OnCharacterPresent(characterManager.currentCharacter);

		GetComponentInChildren<Phase_3_Config>().enabled = true;
	}

	protected override void Deactivate()
	{
		GetComponentInChildren<Phase_3_Config>().enabled = false;
				
		base.Deactivate();
		characterManager.onCharacterSpawned -= OnCharacterPresent;
		oxygen.ReleaseFlow(this);
		// Stopping coroutines keeps a pending InitGameplay from requesting oxygen or re-enabling
		// controls after the screen has left.
		StopAllCoroutines();
	}
	
	private void OnCharacterPresent(GameObject character)
	{
		character.GetComponentInChildren<CameraSwitcher>().ForceCameraView(forcedCamera);
		StartCoroutine(InitGameplay(character));
	}
	
	/// <summary>
	/// StartCoroutine runs this body immediately up to the Notify wait, so the motion, camera,
	/// Earth placement and objective are applied inside the activating call.
	/// </summary>
	private IEnumerator InitGameplay(GameObject character)
	{
		var controls = character.GetComponentInChildren<AstronautInputController>();
		//set speed
		controls.rigidbody.velocity = controls.transform.TransformDirection(initialVelocity);
		controls.rigidbody.angularVelocity = controls.transform.TransformDirection(initialTorque);
		
		//init camera
		camSwitcher = character.GetComponentInChildren<CameraSwitcher>();
		camSwitcher.ActivateCamera(0.0f);

		var earth = Hierarchy.GetComponentWithTag<Transform>("Earth");
		earth.localPosition = earthPos.localPosition;
		earth.localRotation = earthPos.localRotation;
		

		// Controls stay off while the notification is shown. They come back only after the oxygen
		// flow has been requested.
		controls.enabled = false;
		
		//init objective
		var notifiers = Hierarchy.GetComponentWithTag<Notifiers>("Notifiers");
		notifiers.SetObjective(
			Localization.Translate("phase_3_goal").ToUpper(),
			Localization.Translate("phase_3_hint").ToUpper());
		
		yield return Hierarchy.GetComponentWithTag<Notifiers>("Notifiers").Notify(
			Localization.Translate("phase_3_goal"),
			Localization.Translate("phase_3_hint"),
			true);

		oxygen.RequestFlow(this, OnOxygenDepleted , 0.5f);
		
		controls.enabled = true;
	}
	
	private void OnOxygenDepleted()
	{
		GA.API.Design.NewEvent("Singleplayer_mission1_Failed");

		var cameraControl = Hierarchy.GetComponentWithTag<CameraControl>("CameraControl");
		// The character and death animation for the cutscene come from the child config, which
		// sets character in its OnEnable.
		var cfg = GetComponentInChildren(typeof(Phase_3_Config)) as Phase_3_Config;

		new Phase_3_5_Cutscene(cfg.character, cameraControl , "Phase3", cfg.deathAnimation);
	}

	/// <summary>
	/// Called by Phase3_Target and by Phase_3_Config when the buddy's waypoint is reached.
	/// </summary>
	public void OnTargetReached()
	{
		SendEvent("Next");
	}
}
