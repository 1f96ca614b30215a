/*
 * Runs the debris-field gameplay phase. On activation it enables the phase's config and debris
 * spawner, places a mission waypoint and turns on the HUD. Once a character exists, it launches
 * the character, positions the Earth and holds controls until the objective notification finishes.
 * Collisions reported by the character's ColliderEvents feed OnHitObject, which plays feedback and
 * counts damage: reaching the allowed count sends "Fail", while OnTargetReached fades out and
 * sends "Next". Deactivate undoes Activate's subscriptions, objects and components and stops
 * coroutines, so it relies on Activate having run first.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Phase9 : InterfaceScreen
{
	public CharacterStateManager _characterManager;
	public CharacterStateManager characterManager
	{
		get
		{
			if( _characterManager == null )
			{
				_characterManager = Hierarchy.GetComponentWithTag<CharacterStateManager>();
			}
			return _characterManager;
		}
	}

	protected SoundEffectsManager _soundFXManager;
	protected SoundEffectsManager soundFXManager
	{
		get
		{
			return _soundFXManager ?? (_soundFXManager = Hierarchy.GetComponentWithTag<SoundEffectsManager>( "SoundEffectsManager" ));
		}
	}

	public Vector3 initialVelocity = Vector3.forward * 40.0f;
	public Vector3 initialTorque = Vector3.zero;
	
	public Transform earthPos;
	
	public GameObject impactFX;
	
	private CameraSwitcher camSwitcher;
	
	public Transform missionTarget;
	
	private Waypoint targetWaypoint;
	
	public GameObject waypointPrefab;

	private Phase9DebrisLODManager lodManager;

	private int impactCount = 0;
	[SerializeField]
	private int allowedImpactCount = 2;
	[SerializeField]
	private float damageInterval = 1.0f;
	private float lastImpactTime = 0;

	protected HudInfoDisplay _hudInfo;
	protected HudInfoDisplay hudInfo
	{
		get
		{
			return _hudInfo ?? ( _hudInfo = GetComponent<HudInfoDisplay>() );
		}
	}

	protected override void Initialize()
	{
		base.Initialize();
		hudInfo.enabled = false;
	}

	protected override void Activate()
	{
		base.Activate();

		// If no character has spawned yet, gameplay starts from the spawn event instead;
		// Deactivate removes that handler in either case.
		if( characterManager.currentCharacter == null )
		{
			characterManager.onCharacterSpawned += OnCharacterPresent;
		}
		else
		{
			OnCharacterPresent(characterManager.currentCharacter);
		}

		GetComponentInChildren<Phase_9_Config>().enabled = true;
		GetComponentInChildren<DebrisCreator>().enabled = true;
		
		targetWaypoint = (Instantiate(waypointPrefab, missionTarget.position, Quaternion.identity) as GameObject).GetComponentInChildren<Waypoint>();
		targetWaypoint.Show();

		lodManager = Hierarchy.GetComponentWithTag<Phase9DebrisLODManager>("LODManager");
		hudInfo.enabled = true;

		// Reset so each activation allows the full allowedImpactCount again.
		impactCount = 0;
	}
	
	protected override void Deactivate()
	{
		lodManager.Clear();
		Destroy(targetWaypoint.gameObject);

		GetComponentInChildren<Phase_9_Config>().enabled = false;
		GetComponentInChildren<DebrisCreator>().enabled = false;
		base.Deactivate();
		characterManager.onCharacterSpawned -= OnCharacterPresent;
		// Relies on a current character, since the collision handler was added to it in
		// InitGameplay.
		characterManager.currentCharacter.GetComponentInChildren<ColliderEvents>().onCollisionEnter -= OnHitObject;
		hudInfo.enabled = false;

		// Also cancels InitGameplay and DoContinue if either is still waiting part-way through.
		StopAllCoroutines();
	}
	
	private void OnCharacterPresent(GameObject character)
	{
		StartCoroutine(InitGameplay(character));
	}
	
	IEnumerator InitGameplay(GameObject character)
	{
		characterManager.currentCharacter.GetComponentInChildren<ColliderEvents>().onCollisionEnter += OnHitObject;
		AstronautInputController controls = character.GetComponentInChildren<AstronautInputController>();

		// initialVelocity and initialTorque are given in the character's local space, so the
		// default forward * 40 launches the character along its own facing.
		controls.rigidbody.velocity = controls.transform.TransformDirection(initialVelocity);
		controls.rigidbody.angularVelocity = controls.transform.TransformDirection(initialTorque);

		camSwitcher = character.GetComponentInChildren<CameraSwitcher>();
		camSwitcher.ActivateCamera(0.0f);

		Transform earth = Hierarchy.GetComponentWithTag<Transform>( "Earth" );
		earth.localPosition = earthPos.localPosition;
		earth.localRotation = earthPos.localRotation;

		// disable controls until "go" message
		controls.enabled = false;

		Notifiers notifiers = Hierarchy.GetComponentWithTag<Notifiers>( "Notifiers" );
		notifiers.SetObjective(
			Localization.Translate("phase_9_goal").ToUpper(),
			Localization.Translate("phase_9_hint").ToUpper()
		);

		yield return Hierarchy.GetComponentWithTag<Notifiers>("Notifiers").Notify(
			Localization.Translate("phase_9_goal"),
			Localization.Translate("phase_9_hint"),
			true
		);

		controls.enabled = true;
	}
	
	public void OnTargetReached()
	{
		// Started by name, so StopAllCoroutines in Deactivate also cancels it.
		StartCoroutine("DoContinue");
	}
	
	private IEnumerator DoContinue()
	{
		characterManager.currentCharacter.GetComponentInChildren<Rigidbody>().velocity = Vector3.zero;
		AstronautInputController controls = characterManager.currentCharacter.GetComponentInChildren<AstronautInputController>();

		controls.enabled = false;
		// The screen fades to black over one second, then the fade is released over three seconds
		// while "Next" moves the flow on.
		FadeManager.FadeHandle handle = FadeManager.RequestFade(Color.black, 1.0f);
		yield return new WaitForSeconds( 1.0f );
		handle.Release( 3.0f );
		SendEvent("Next");


	}

	public void OnHitObject(Collision c)
	{
		soundFXManager.PlayBump(characterManager.currentCharacter.transform.position);
		
		Instantiate(impactFX, c.contacts[0].point, Quaternion.identity);

		// Cooldown: a hit counts only if more than damageInterval seconds have passed since the
		// previous hit of any kind.
		bool damageApplies = Time.time > lastImpactTime + damageInterval;
		if( damageApplies && impactCount < allowedImpactCount )
		{
			++impactCount;
			// The HUD shows the percentage of allowed impacts used. With allowedImpactCount 2, the
			// first counted hit gives floor(1/2*100) = 50, and the second gives 100 and sends
			// Fail.
			hudInfo.SetValues( Mathf.FloorToInt( (float)impactCount / allowedImpactCount * 100.0f ) );

			if( impactCount == allowedImpactCount )
			{
				SendEvent( "Fail" );
			}
		}

		// Updated on every hit, counted or not, so continuous scraping keeps pushing the cooldown
		// forward.
		lastImpactTime = Time.time;
	}
}
