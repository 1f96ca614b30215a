/*
 * Runs a step where the player flies to a target point. Activate shows the mission model and
 * character and starts oxygen use. It may also start the debris timer and hook the refill
 * station's waypoint, and it spawns a waypoint at target whose reach and leave events drive the
 * step. Reaching the target skips ahead unless a subclass overrides the handler. Deactivate undoes
 * the activation steps and destroys the waypoint. Entering the refill station freezes the
 * character and pauses oxygen and the timer. It then shows a notice, fades out and sends "Refill".
 */
using System.Collections;
using SLinq;
using UnityEngine;

public class FlyToTarget : BaseMissionInterfaceScreen
{
	private OxygenRefillStation _refillStation;
	protected OxygenRefillStation refillStation
	{
		get
		{
			return _refillStation = _refillStation ?? Hierarchy.GetComponentWithTag<OxygenRefillStation>("OxygenRefillStation");
		}
	}

	[SerializeField]
	protected Phase8FixedMonitor monitor;

	[SerializeField]
	protected Vector3 target = Vector3.one;

	[SerializeField]
	protected GameObject waypointPrefab;

	protected Waypoint waypoint;

	public bool useDebrisTimer;

	private DebrisTimer _debrisTimer;

	private DebrisTimer debrisTimer
	{
		get
		{
			return _debrisTimer = _debrisTimer ?? Hierarchy.GetComponentWithTag<DebrisTimer>();
		}
	}

	public bool canRefillOxygen = true;

	public string goalText;

	public string hintText;

	private bool alreadyInStation;

	private InitializeRepairISSMission _phase;
	protected InitializeRepairISSMission phase
	{
		get
		{
			return _phase = _phase ?? Hierarchy.GetComponentWithTag<InitializeRepairISSMission>("SpaghettiRoot");
		}
	}

	protected override void Activate()
	{
		base.Activate();
		phase.SetModelVisibility(true);
		characterStateManager.currentCharacter.GetComponentsInChildren<Renderer>().Foreach(r =>
		{
			r.enabled = true;
		});
		// Hooked before the flow request so running out also stops the debris timer; Deactivate
		// unhooks it, since another += would add a second copy of the handler.
		oxygenDepletedCallback += OnOutOfOxygen;
		oxygen.RequestFlow(this, oxygenDepletedCallback, 1f);
		if (useDebrisTimer)
		{
			debrisTimer.StartTimer(OnOutOfTime);
		}
		if (canRefillOxygen)
		{
			refillStation.Reactivate();
			Waypoint stationWaypoint = refillStation.GetComponentInChildren<Waypoint>();
			stationWaypoint.OnWaypointReached += OnStationReached;
		}
		monitor.RequestHUD(this);
		// A new waypoint is spawned on each activation and destroyed in Deactivate.
		waypoint = ((GameObject)Instantiate(waypointPrefab, target, Quaternion.identity)).GetComponentInChildren<Waypoint>();
		waypoint.OnWaypointReached += OnTargetReached;
		waypoint.OnWaypointLeft += OnTargetLeft;
		Notifiers notifiers = Hierarchy.GetComponentWithTag<Notifiers>("Notifiers");
		notifiers.SetObjective(Localization.Translate(goalText).ToUpper(), Localization.Translate(hintText).ToUpper());
	}

	private void OnOutOfOxygen()
	{
		if (useDebrisTimer)
		{
			debrisTimer.Reset();
			debrisTimer.StopTimer(OnOutOfTime);
		}
	}

	private void OnOutOfTime()
	{
		SendEvent("OutOfTime");
	}

	protected override void Deactivate()
	{
		base.Deactivate();
		phase.SetModelVisibility(false);
		characterStateManager.currentCharacter.GetComponentsInChildren<Renderer>().Foreach(r =>
		{
			r.enabled = false;
		});
		oxygen.ReleaseFlow(this);
		if (useDebrisTimer)
		{
			debrisTimer.StopTimer(OnOutOfTime);
		}
		oxygenDepletedCallback -= OnOutOfOxygen;
		if (canRefillOxygen)
		{
			refillStation.Deactivate();
			Waypoint stationWaypoint = refillStation.GetComponentInChildren<Waypoint>();
			stationWaypoint.OnWaypointReached -= OnStationReached;
		}
		monitor.ReleaseHUD(this);
		Destroy(waypoint.gameObject);
	}

	protected virtual void OnTargetReached(Collider other)
	{
		Skip();
	}

	protected virtual void OnTargetLeft(Collider other)
	{
	}

	protected void OnStationReached(Collider other)
	{
		if (!alreadyInStation)
		{
			StartCoroutine(FadeAndRefill());
		}
	}

	private IEnumerator FadeAndRefill()
	{
		controller.RequestDisable(this);
		// Zeroed so the character doesn't keep moving or spinning while controls are disabled.
		characterStateManager.currentCharacter.rigidbody.velocity = Vector3.zero;
		characterStateManager.currentCharacter.rigidbody.angularVelocity = Vector3.zero;
		// Oxygen and the debris timer are paused here so neither can run out during the notice and
		// fade.
		oxygen.ReleaseFlow(this);
		if (useDebrisTimer)
		{
			debrisTimer.StopTimer(OnOutOfTime);
		}
		Notifiers n = Hierarchy.GetComponentWithTag<Notifiers>("Notifiers");
		yield return n.Notify(Localization.Translate("refill_oxygen_title"), Localization.Translate("refill_oxygen"));
		FadeManager.FadeHandle handle = FadeManager.RequestFade(Color.black, 0.5f);
		yield return handle.WaitforFadeIn();
		alreadyInStation = true;
		// Sent while the screen is fully black, so the switch happens out of view; the fade then
		// clears over 0.2 seconds.
		SendEvent("Refill");
		handle.Release(0.2f);
		controller.RequestEnable(this);
		alreadyInStation = false;
	}

	protected void OnStationLeft()
	{
		alreadyInStation = false;
	}
}
