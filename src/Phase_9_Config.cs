/*
 * Sets up phase 9 while enabled: it shows the space station, gives the current character a slow
 * backward drift and spawns a target at the "Target" transform. Disabling destroys that target.
 * ChangeStationState toggles the station's renderers and colliders together, and Phase9Outro also
 * calls it to hide the station.
 */
using UnityEngine;

public class Phase_9_Config : MonoBehaviour
{	
	public GameObject spaceStation;
	public GameObject phase3Target_prefab;

	public GameObject character {get;private set;}
	public GameObject character2 {get;private set;}

	public GameObject character2_prefab;
	public AnimationClip character2_idle;

	public GameObject phase9Target {get;private set;}

	private Renderer[] _renderers;
	private Collider[] _colliders;

	/// <summary>
	/// Awake runs before OnEnable, so these caches exist when OnEnable first shows the station.
	/// </summary>
	private void Awake()
	{
		_renderers = spaceStation.GetComponentsInChildren<Renderer>();
		_colliders = spaceStation.GetComponentsInChildren<Collider>();
	}
	
	private void OnEnable()
	{
		ChangeStationState(true);

		character = Hierarchy.GetComponentWithTag<Phase9>("Phase9").characterManager.currentCharacter;
		// Pushes the character backward along its facing at 2 units per second and clears any
		// spin.
		character.rigidbody.velocity = -character.transform.forward*2f;
		character.rigidbody.angularVelocity = Vector3.zero;

		phase9Target = Instantiate(phase3Target_prefab) as GameObject;
		phase9Target.transform.position = Hierarchy.GetComponentWithTag<Transform>("Target").position;
	}

	private void OnDisable()
	{
		Destroy(phase9Target);
	}

	public void ChangeStationState(bool state)
	{
		foreach(var rend in _renderers)
		{
			// Skips entries destroyed since Awake cached them.
			if(rend)
			{
				rend.enabled = state;
			}
		}

		foreach(var col in _colliders)
		{
			if(col)
			{
				col.enabled = state;
			}
		}
	}

}
