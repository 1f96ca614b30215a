/*
 * Shows the player model and, on activation, spawns a waypoint at the serialized target position
 * with the serialized trigger radius. Reaching it destroys the waypoint and skips to the next
 * step. Deactivation hides the model again, detaches the handler and destroys the waypoint.
 */
using UnityEngine;
using SLinq;

public class PickupDebris : BaseMissionInterfaceScreen
{
	[SerializeField] private GameObject waypointPrefab;
	[SerializeField] private Vector3    target = Vector3.one;
	[SerializeField] private float      radius = 5;
	private Waypoint    waypoint;


	protected override void Awake()
    {
		base.Awake();
	}

    protected override void Initialize()
    {
        base.Initialize();
    }

	protected override void Activate()
    {
		base.Activate();

        characterStateManager.currentCharacter.GetComponentsInChildren<Renderer>().Foreach(r => r.enabled = true);
                       
        waypoint = ((GameObject)Instantiate(waypointPrefab, target, Quaternion.identity)).GetComponentInChildren<Waypoint>();
		waypoint.ColliderSize = radius;
        // Parenting the waypoint to this step means Unity destroys it along with this object.
        waypoint.transform.parent = transform;
        // Paired with the removal in Deactivate, so repeated activations never stack handlers.
        waypoint.OnWaypointReached += OnTargetReached;
        waypoint.Deactivate();
        waypoint.Activate();
	}

	protected override void Deactivate()
    {
		base.Deactivate();

        characterStateManager.currentCharacter.GetComponentsInChildren<Renderer>().Foreach(r => r.enabled = false);
        
        waypoint.Deactivate();
        waypoint.OnWaypointReached -= OnTargetReached;
        Destroy(waypoint.gameObject);
	}

	protected void OnTargetReached(Collider other)
	{
		Destroy(waypoint.gameObject);

		Skip();
	}
}
