/*
 * Sets up the ISS repair mission. It sets the oxygen timer, then uses the current character or
 * waits for one to spawn. It then launches the character with an initial velocity and spin, moves
 * the Earth, sets the oxygen level, and passes oxygen, controls, the character manager and a
 * depletion callback to every BaseMissionInterfaceScreen below this object. It also toggles two
 * groups of models so that one group is active, with its renderers and colliders on, while the
 * other is off. It resets the space station to the pose recorded in Awake. When the oxygen runs
 * out, it records a failure analytics event and starts a cutscene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;

public class InitializeRepairISSMission : MonoBehaviour
{
	[SerializeField]
	private float oxygenDepletedTime = 60f;

	[Range(0.01f, 1f)]
	[SerializeField]
	private float initialOxygenLevel;

	[SerializeField]
	private CharacterStateManager characterManager;

	[SerializeField]
	private Vector3 initialVelocity = Vector3.forward * 40f;

	[SerializeField]
	private Vector3 initialTorque = Vector3.zero;

	[SerializeField]
	private Transform earthPos;

	[SerializeField]
	private Transform spaceStation;

	[SerializeField]
	private GameObject[] enabledModels;

	[SerializeField]
	private GameObject[] disabledModels;
	private List<Renderer> enabledRenderers;
	private List<Renderer> disabledRenderers;
	private List<Collider> enabledColliders;
	private List<Collider> disabledColliders;

	private Oxygen oxygen;
	private CameraSwitcher camSwitcher;

	private Vector3 origSpaceStationPos;
	private Quaternion origSpaceStationRot;

    public Phase8FixedMonitor repairMonitor;

	protected void Awake()
	{
		this.GetSwitchableModelData();

		// Captured before Start runs so Start can put the station back to this pose.
		origSpaceStationPos = spaceStation.transform.position;
		origSpaceStationRot = spaceStation.transform.rotation;
	}

	protected void Start()
	{
		oxygen = Hierarchy.GetComponentWithTag<Oxygen>("Oxygen");
		oxygen.totalOxygenTime = this.oxygenDepletedTime;

		// With no character yet, setup is deferred to the spawn event; otherwise it runs straight
		// away.
		if (characterManager.currentCharacter == null)
		{
			characterManager.onCharacterSpawned += OnCharacterPresent;
		}
		else
		{
			OnCharacterPresent(characterManager.currentCharacter);
		}

		this.SetModelVisibility(true);

		// Undoes any move made to the station between Awake and Start.
		spaceStation.transform.position = origSpaceStationPos;
		spaceStation.transform.rotation = origSpaceStationRot;
	}

	private void OnCharacterPresent(GameObject character)
	{
		StartCoroutine(InitGameplay(character));
	}

	private IEnumerator InitGameplay(GameObject character)
	{
		var controls = character.GetComponentInChildren<AstronautInputController>();
		// initialVelocity and initialTorque are given in the astronaut's local space.
		// TransformDirection turns them into world space, so the default 40 units forward points
		// along the astronaut's facing.
		controls.rigidbody.velocity = controls.transform.TransformDirection(initialVelocity);
		controls.rigidbody.angularVelocity = controls.transform.TransformDirection(initialTorque);
		camSwitcher = character.GetComponentInChildren<CameraSwitcher>();
		this.ActivateCamera();

		var earth = Hierarchy.GetComponentWithTag<Transform>("Earth");
		// earthPos serves only as a pose source; its local pose is copied onto the tagged Earth
		// object.
		earth.localPosition = earthPos.localPosition;
		earth.localRotation = earthPos.localRotation;

		controls.enabled = false;
		oxygen.SetValue(this.initialOxygenLevel);
		controls.enabled = true;

		// Each screen receives the same oxygen and controls objects plus OnOxygenDepleted as the
		// callback.
		this.Init(this.oxygen, controls, this.characterManager, this.OnOxygenDepleted);

		// All of the work happens in the first step; the yield only makes this an iterator.
		yield break;
	}

	private void Init(Oxygen oxygen, AstronautInputController controls, CharacterStateManager characterStateManager, Action onOxygenDepleted)
	{
		var controllers = this.GetComponentsInChildren<BaseMissionInterfaceScreen>();
		for (var i = 0; i < controllers.Length; i++)
		{
			controllers[i].InitVars(oxygen, controls, characterStateManager, onOxygenDepleted);
		}
	}

	private void OnOxygenDepleted()
	{
        //GA
        GA.API.Design.NewEvent("Singleplayer_mission2_Failed");

        CameraControl cc = Hierarchy.GetComponentWithTag<CameraControl>("CameraControl");
		new Phase_3_5_Cutscene(characterManager.currentCharacter, cc, "Phase8", string.Empty);
    }

	public void ActivateCamera()
	{
		this.camSwitcher.ActivateCamera(0f);
	}

	private void GetSwitchableModelData()
	{
		// Run from Awake so these lists exist before Start calls SetModelVisibility. The
		// parameterless GetComponentsInChildren leaves out inactive objects, so children that are
		// inactive at this point are never toggled later.
		enabledRenderers = new List<Renderer>();
		disabledRenderers = new List<Renderer>();
		enabledColliders = new List<Collider>();
		disabledColliders = new List<Collider>();

		for (int i = 0; i < enabledModels.Length; i++)
		{
			enabledRenderers.AddRange(enabledModels[i].GetComponentsInChildren<Renderer>());
			enabledColliders.AddRange(enabledModels[i].GetComponentsInChildren<Collider>());
		}
		for (int i = 0; i < disabledModels.Length; i++)
		{
			disabledRenderers.AddRange(disabledModels[i].GetComponentsInChildren<Renderer>());
			disabledColliders.AddRange(disabledModels[i].GetComponentsInChildren<Collider>());
		}
	}

	/// <summary>
	/// True turns on enabledModels and everything collected under them and turns off
	/// disabledModels; false does the reverse. Start always passes true.
	/// </summary>
	public void SetModelVisibility(bool enabled)
	{
		for (int i = 0; i < enabledModels.Length; i++)
		{
			enabledModels[i].SetActive(enabled);
		}
		for (int i = 0; i < disabledModels.Length; i++)
		{
			disabledModels[i].SetActive(!enabled);
		}
		for (int i = 0; i < enabledRenderers.Count; i++)
		{
			enabledRenderers[i].enabled = enabled;
		}
		for (int i = 0; i < disabledRenderers.Count; i++)
		{
			disabledRenderers[i].enabled = !enabled;
		}
		for (int i = 0; i < enabledColliders.Count; i++)
		{
			enabledColliders[i].enabled = enabled;
		}
		for (int i = 0; i < disabledColliders.Count; i++)
		{
			disabledColliders[i].enabled = !enabled;
		}
	}
}
