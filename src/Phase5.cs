/*
 * Runs the phase 5 screen. Activation places the tagged Earth at earthPos, enables Phase_5_Config,
 * loads the "Phase 5" sub-scene and sets up the character, either now or when it spawns. Setup
 * forces the character's camera view and cuts to its camera, then shows the objective with input
 * off. Once that notification ends, it requests oxygen flow, turns input back on and adds a
 * TetherForceFeedback between the config's two players. The oxygen callback starts a
 * Phase_3_5_Cutscene, OnTargetReached sends "Next", and Deactivate undoes the subscription,
 * config, flow, coroutines and feedback.
 */
using UnityEngine;
using System.Collections;

public class Phase5 : InterfaceScreen
{
	[SerializeField] private CameraSwitcher.ViewState forcedCamera;
	public CharacterStateManager characterManager;
	public Transform earthPos;
	
	public bool firstPersonView = false;
	
	private Oxygen oxygen;
	private CameraSwitcher camSwitcher;
	private CameraControl ctrl;
	private TetherForceFeedback feedback;

	protected override void	Awake() 
	{
		base.Awake();
		oxygen = Hierarchy.GetComponentWithTag<Oxygen>("Oxygen");
		
		ctrl = Hierarchy.GetComponentWithTag<CameraControl>("CameraControl");
	}
	
	protected override void		Activate()
	{
		base.Activate();
		
		Transform earth = Hierarchy.GetComponentWithTag<Transform>("Earth");
		earth.localPosition = earthPos.localPosition;
		earth.localRotation = earthPos.localRotation;
		
		// With no character yet, setup waits for onCharacterSpawned; Deactivate removes that
		// handler, so a spawn after leaving the screen starts nothing.
		if(characterManager.currentCharacter == null)
			characterManager.onCharacterSpawned += OnCharacterPresent;
		else
			OnCharacterPresent(characterManager.currentCharacter);
		
		GetComponentInChildren<Phase_5_Config>().enabled = true;
		
		// LOAD THE LEVEL HERE!!
		var sceneManager = Hierarchy.GetComponentWithTag<SceneManager>("SceneManager");
		sceneManager.Load("Phase 5");
	}
	
	protected override void		Deactivate()
	{
		base.Deactivate();
		
		// Removing a handler that was never added does nothing, so this is harmless when the
		// character was already present at activation.
		characterManager.onCharacterSpawned -= OnCharacterPresent;
		
		GetComponentInChildren<Phase_5_Config>().enabled = false;

		// Ends the flow that InitGameplay requested under this screen as key.
		oxygen.ReleaseFlow(this);
		StopAllCoroutines();
		
		Destroy(feedback);
	}
	
	private void OnCharacterPresent(GameObject character)
	{
		character.GetComponentInChildren<CameraSwitcher>().ForceCameraView(forcedCamera);
		StartCoroutine(InitGameplay(character));
	}
	
	private IEnumerator InitGameplay(GameObject character)
	{
		ctrl.HardCut(character.GetComponentInChildren<CameraScript>());
		
		camSwitcher = character.GetComponentInChildren<CameraSwitcher>();
		camSwitcher.ActivateCamera(0.0f);
		
		var input = character.GetComponentInChildren<AstronautInputController>();
		input.enabled = false;
		
		var notifiers = Hierarchy.GetComponentWithTag<Notifiers>("Notifiers");
		notifiers.SetObjective(
			Localization.Translate("phase_5_goal").ToUpper(),
			Localization.Translate("phase_5_hint").ToUpper());
		
		// The coroutine waits here for the notification to finish, so oxygen flow starts and input
		// returns only afterwards.
		yield return Hierarchy.GetComponentWithTag<Notifiers>("Notifiers").Notify(
			Localization.Translate("phase_5_goal"),
			Localization.Translate("phase_5_hint"),
			true);

		// Keyed by this screen so that Deactivate's ReleaseFlow(this) ends it; OnOxygenDepleted is
		// the callback.
		oxygen.RequestFlow(this , OnOxygenDepleted , 0.3f);

		input.enabled = true;

		Phase_5_Config cfg = GetComponentInChildren<Phase_5_Config>();

		feedback = gameObject.AddComponent<TetherForceFeedback>();
		feedback.Initialize(cfg.player1.GetComponentInChildren<Rigidbody>(), cfg.player2.transform, 7, 9,20000);
	}
	
	private void OnOxygenDepleted()
	{
		GA.API.Design.NewEvent("Singleplayer_mission1_Failed");

		Phase_5_Config cfg = GetComponentInChildren(typeof(Phase_5_Config)) as Phase_5_Config;
		new Phase_3_5_Cutscene(cfg.player1, ctrl, "Phase5", cfg.deathAnimation);
	}

	public void OnTargetReached()
	{
		SendEvent("Next");
	}
}
