/*
 * The airlock where the player refills oxygen; its waypoint is reachable only while the station is
 * active.
 */
using UnityEngine;

public class OxygenRefillStation : MonoBehaviour
{
	private Waypoint waypoint
	{
		get { return GetComponentInChildren<Waypoint>(); }
	}

	public void Reactivate()
	{
		waypoint.Activate();
	}

	public void Deactivate()
	{
		waypoint.Deactivate();
	}
}
