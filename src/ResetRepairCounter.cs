/*
 * Resets the repair monitor's count, then skips straight to the next step.
 */
using UnityEngine;

public class ResetRepairCounter : BaseMissionInterfaceScreen
{
	[SerializeField]
	private Phase8FixedMonitor monitor;

	protected override void Initialize()
	{
		base.Initialize();
	}

	protected override void Activate()
	{
		base.Activate();
		monitor.Reset();
		Skip();
	}
}
