/*
 * Runs two coroutines side by side when activated. One plays the cameraPan clip from the first
 * camera cut until the clip ends, then fades to black and skips. The other waits impactTime
 * seconds and spawns impactEffect at impactTransform's pose. Deactivate stops both, hides the
 * model and renderers, and hands input and the camera back.
 */
using System.Collections;
using SLinq;
using UnityEngine;

public class CutsceneFixTargetImpact : BaseMissionCutscene {

	private InitializeRepairISSMission _phase;
	private InitializeRepairISSMission phase {
		get {
			if (ReferenceEquals(_phase, null)) {
				_phase = Hierarchy.GetComponentWithTag<InitializeRepairISSMission>("SpaghettiRoot");
			}
			return _phase;
		}
	}

	protected SoundEffectsManager _soundFXManager;
	protected SoundEffectsManager soundFXManager {
		get {
			if (ReferenceEquals(_soundFXManager, null)) {
				_soundFXManager = Hierarchy.GetComponentWithTag<SoundEffectsManager>("SoundEffectsManager");
			}
			return _soundFXManager;
		}
	}

	#region Member Variables.
    public Animation cutsceneAnimation;
    public string cameraPan;
    public Transform impactTransform;
    public GameObject impactEffect;
    public float impactTime;

	[SerializeField] private CamCut[] cams;
	private Renderer[] renderers;
	#endregion

	protected override void Initialize() {
		renderers = GetComponentsInChildren<Renderer>();

		renderers.Foreach(ren => {
			ren.enabled = false;
		});

		base.Initialize();
	}

	protected override void Activate()
	{
		base.Activate();

		phase.SetModelVisibility(true);

		// DoImpact runs independently of the pan, so impactTime is counted from activation, not
		// from any point in the clip.
		StartCoroutine(DoCutscene());
        StartCoroutine(DoImpact());
	}

    private IEnumerator DoImpact()
    {
        yield return new WaitForSeconds(impactTime);
        Instantiate(impactEffect, impactTransform.position, impactTransform.rotation);
    }

	private IEnumerator DoCutscene() {
		renderers.Foreach(ren => {
			ren.enabled = true;
		});

		controller.RequestDisable(this);
		// Only cams[0] is used, so cams needs at least one entry.
		camControl.HardCut(cams[0].cam);
		cutsceneAnimation.Rewind(cameraPan);
		cutsceneAnimation.Play(cameraPan);
		
		// normalizedTime reaches 1 at the end of the clip's first play-through; the loop yields
		// one frame at a time until then.
		while (cutsceneAnimation[cameraPan].normalizedTime < 1)
		{
			yield return null;
		}

		var handle = FadeManager.RequestFade(Color.black, 1f);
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
		// Stopping the coroutines here also cancels a pending impact, so a deactivation before
		// impactTime spawns nothing.
		StopAllCoroutines();
		controller.RequestEnable(this);
		base.Deactivate();
	}
}
