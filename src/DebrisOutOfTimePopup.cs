/*
 * Handles the mission-two time-out. Activation asks the controller to disable this screen, logs a
 * failure event, and marks each listed fix screen unfinished in the fixed counter. It then shows a
 * retry popup over a black fade. Deactivation asks the controller to enable it again.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebrisOutOfTimePopup : BaseMissionInterfaceScreen {
	[SerializeField] private Phase8FixedMonitor fixedCounter = null;
	[SerializeField] private List<InterfaceScreen> fixesToReset = null;
	
	protected override void Activate() {
		controller.RequestDisable(this);
		base.Activate();
		GA.API.Design.NewEvent("Singleplayer_mission2_Failed");
		foreach(InterfaceScreen screen in fixesToReset)
			fixedCounter.UnFinish(screen);
		StartCoroutine("ShowPopup");
	}
	
	private System.Collections.IEnumerator ShowPopup() {
		yield return null;
		// The fade is requested one frame after activation with zero duration, so the popup
		// appears over an instantly black screen.
		FadeManager.FadeHandle fadeHandle = FadeManager.RequestFade(Color.black, 0f);
		Notifiers.RetryResult result;
		yield return Hierarchy.GetComponentWithTag<Notifiers>("Notifiers").RetryQuery(Localization.Translate("out_of_time"), out result);
		fadeHandle.Release(0f);
		yield return null;
		// The debris timer is refilled before the choice is acted on, so a retry starts with the
		// full time.
		Hierarchy.GetComponentWithTag<DebrisTimer>().Reset();
		if(result.retry) Skip();
		else Application.LoadLevel("MainMenu");
	}
	
	
	protected override void Deactivate() {
		controller.RequestEnable(this);
		base.Deactivate();
	}
}
