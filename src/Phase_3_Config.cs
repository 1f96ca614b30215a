/*
 * Sets up the third phase's scene while the component is enabled. The space station's renderers
 * and colliders are switched off, and the player's character is stopped. A second astronaut with a
 * waypoint is placed at the target position, facing the player. Reaching that waypoint reports to
 * Phase3 once. Disabling the component shows the station again and destroys the second astronaut.
 * Phase3 turns this component on and off from Activate and Deactivate.
 */
using UnityEngine;

public class Phase_3_Config : MonoBehaviour
{
	public GameObject spaceStation;
	public Transform phase3TargetPosition;
	public GameObject waypointPrefab;

	public GameObject	character { get; private set; }
	public GameObject	character2 { get; private set; }
	public GameObject	phase3Target { get; private set; }
	public GameObject	character2_prefab;
	public AnimationClip character2_idle;

	private Renderer[]		_renderers;
	private Collider[]		_colliders;
	
	private Phase3	phase3;
	private Waypoint buddyWaypoint;
	public string deathAnimation;

	private void Awake ()
	{
		_renderers = spaceStation.GetComponentsInChildren<Renderer>();
		_colliders = spaceStation.GetComponentsInChildren<Collider>();
	}

	/// <summary>
	/// Requires Phase3's character manager to already hold a character.
	/// </summary>
	private void OnEnable()
	{
		ChangeStationState(false);

		character = Hierarchy.GetComponentWithTag<Phase3>("Phase3").characterManager.currentCharacter;
		character.rigidbody.velocity = Vector3.zero;
		character.rigidbody.angularVelocity = Vector3.zero;
		
		phase3 = Hierarchy.GetComponentWithTag<Phase3>("Phase3");
		
		//character2
		character2 = Instantiate(character2_prefab, phase3TargetPosition.position, phase3TargetPosition.rotation) as GameObject;
		character2.transform.LookAt(phase3.characterManager.currentCharacter.transform.position);

		GameObject buddyWaypointObject =  (GameObject)Instantiate(waypointPrefab, phase3TargetPosition.position, Quaternion.identity);
		buddyWaypointObject.transform.parent = character2.transform;

		buddyWaypoint = buddyWaypointObject.GetComponentInChildren<Waypoint>();
		buddyWaypoint.OnWaypointReached += OnBuddyReached;
		
		Animation anim = character2.GetComponentInChildren<Animation>();
		anim.AddClip(character2_idle, character2_idle.name);
		anim.CrossFade(character2_idle.name, 0.1f);
	}

	void OnBuddyReached(Collider other) 
	{
		phase3.OnTargetReached();
		// Unsubscribing and destroying the waypoint keeps the target from being reported twice.
		buddyWaypoint.OnWaypointReached -= OnBuddyReached;
		Destroy(buddyWaypoint.gameObject);
	}

	private void OnDisable()
	{
		ChangeStationState(true);

		Destroy(character2);
	}

	private void ChangeStationState(bool state)
	{
		foreach (var t in _renderers)
		{
			// Unity's boolean check skips any component destroyed since Awake cached it.
			if(t) t.enabled = state;
		}

		foreach (var t in _colliders)
		{
			if(t) t.enabled = state;
		}
	}
}
