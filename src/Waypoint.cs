/*
 * A place the player flies to: a trigger sphere with a marker. The player's colliders entering and
 * leaving the trigger raise OnWaypointReached and OnWaypointLeft while the waypoint is active.
 * Hide and Show only change the marker; Deactivate also stops the trigger.
 */
using System;
using UnityEngine;

public class Waypoint : MonoBehaviour
{
	public event Action<Collider> OnWaypointReached = c => { };
	public event Action<Collider> OnWaypointLeft = c => { };

	private bool active = true;

	private SphereCollider trigger
	{
		get { return GetComponent<SphereCollider>(); }
	}

	public float ColliderSize
	{
		set { trigger.radius = value; }
	}

	private void Awake()
	{
		trigger.isTrigger = true;
	}

	public void Show()
	{
		SetMarker(true);
	}

	public void Hide()
	{
		SetMarker(false);
	}

	public void Activate()
	{
		active = true;
		trigger.enabled = true;
		Show();
	}

	public void Deactivate()
	{
		active = false;
		trigger.enabled = false;
		Hide();
	}

	private void SetMarker(bool shown)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
			r.enabled = shown;
	}

	private static bool IsPlayer(Collider other)
	{
		return other.transform.root.CompareTag("Player");
	}

	private void OnTriggerEnter(Collider other)
	{
		if (active && IsPlayer(other))
			OnWaypointReached(other);
	}

	private void OnTriggerExit(Collider other)
	{
		if (active && IsPlayer(other))
			OnWaypointLeft(other);
	}
}
