/*
 * Plays a camera-cut cutscene over the repair model. Child renderers stay hidden until activation,
 * input is held off, the astronaut animation restarts from the beginning, and each cut is held for
 * its activeTime before a one-second fade to black and Skip. Deactivate undoes each step, hides
 * the model and returns to the phase camera.
 */
using System.Collections;
using System.Collections.Generic;
using SLinq;
using UnityEngine;

public class CutsceneFixTarget : BaseMissionCutscene {
	
	private InitializeRepairISSMission _phase;
	private InitializeRepairISSMission phase {
		get {
			if (ReferenceEquals(_phase, null)) {
				_phase = Hierarchy.GetComponentWithTag<InitializeRepairISSMission>("SpaghettiRoot");
			}
			return _phase;
		}
	}

	#region Member Variables.

	[SerializeField] private CamCut[] cams;

	private Renderer[] renderers;

	public string animName;
    public Animation astronautAnimationComponent;
	#endregion

	/// <summary>
	/// Renderers are hidden before base.Initialize, so none of the cutscene shows before Activate.
	/// </summary>
	protected override void Initialize() {
		renderers = GetComponentsInChildren<Renderer>();

		renderers.Foreach(ren => {
			ren.enabled = false;
		});

		base.Initialize();
	}

	protected override void Activate() {
		base.Activate();

		controller.RequestDisable(this);

		phase.SetModelVisibility(true);

		StartCoroutine(DoCutscene());
	}

	private IEnumerator DoCutscene() {

		renderers.Foreach(ren => {
			ren.enabled = true;
		});

		astronautAnimationComponent.Rewind(animName);
		astronautAnimationComponent.Play(animName);

		// The cutscene's length is the sum of the activeTime values, not the animation's length:
		// cuts of 2 and 3 seconds start the fade at 5 seconds.
		for (int i = 0; i < cams.Length; i++) {

			camControl.HardCut(cams[i].cam);
            yield return new WaitForSeconds(cams[i].activeTime);
		}
		FadeManager.FadeHandle handle = FadeManager.RequestFade(Color.black, 1f);
		yield return handle.WaitforFadeIn();
		handle.Release(1f);
		Skip();
	}

	protected override void Deactivate() {
		phase.SetModelVisibility(false);
		renderers.Foreach(ren => {
			ren.enabled = false;
		});
		phase.ActivateCamera();
		StopAllCoroutines();
		controller.RequestEnable(this);
		base.Deactivate();
	}

}
