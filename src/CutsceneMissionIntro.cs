/*
 * Plays the mission intro. The character is moved to startPos and input is held off, then the
 * intro scene loads and the airlock "cutscene_intro" clip runs while a parallel coroutine plays
 * the camera cuts. At 90% of the clip the thruster sound stops and the screen fades to black
 * before Skip. Deactivate restores input, hides the cutscene, returns to the phase camera and
 * loads "RepairISS_Normal".
 */
using System.Collections;
using SLinq;
using UnityEngine;

public class CutsceneMissionIntro : BaseMissionCutscene {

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
	[SerializeField] private Animation airlockAnimation;
	[SerializeField] private CamCut[] cams;
	[SerializeField] private ParticleSystem[] thrusters;
	private Renderer[] renderers;
	public Transform startPos;
	#endregion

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

		// DoCutscene is started by name so that this StopCoroutine can cancel an earlier run; a
		// second activation restarts it instead of running two copies.
		StopCoroutine("DoCutscene");
		StartCoroutine("DoCutscene");

		characterStateManager.currentCharacter.transform.position = startPos.position;
		characterStateManager.currentCharacter.transform.rotation = startPos.rotation;
	}

	protected override void Deactivate() {
		base.Deactivate();

		controller.RequestEnable(this);

		airlockAnimation.Stop();

		phase.SetModelVisibility(false);
		renderers.Foreach(ren => {
			ren.enabled = false;
		});
		phase.ActivateCamera();
		manager.Load("RepairISS_Normal");

        StopAllCoroutines();
	}

	private IEnumerator DoCutscene() {
        yield return null;
        manager.Load("RepairISS_Intro");

		StartCoroutine("PlayCuts");
		renderers.Foreach(ren => {
			ren.enabled = true;
		});

        airlockAnimation.Play("cutscene_intro");
        // Setting normalizedTime to 0 after Play makes the clip start from the beginning even if
        // it was left partway through.
        airlockAnimation["cutscene_intro"].normalizedTime = 0;
        // Waiting only until 0.9 means the fade begins during the clip's final tenth rather than
        // after it ends.
        while (airlockAnimation["cutscene_intro"].normalizedTime < 0.9f)
        {
            yield return null;
        };

		soundFXManager.StopThruster();

		var handle =  FadeManager.RequestFade(Color.black, 1f);
		yield return handle.WaitforFadeIn();
		// Skip is called while the screen is still black, before the fade is released.
		Skip();
		handle.Release(1f);
	}

	/// <summary>
	/// Starts every thruster particle system together with the thruster sound that DoCutscene later
	/// stops.
	/// </summary>
	private void FireThrusters() {
		thrusters.Foreach(p => {
			p.Play();
		});
		soundFXManager.StartThruster();
	}

	/// <summary>
	/// Each cut is held for its activeTime. This runs alongside the airlock wait, so the clip, not
	/// the cut list, decides when the fade starts.
	/// </summary>
	private IEnumerator PlayCuts()
	{
		for (int i = 0; i < cams.Length; i++)
		{
			camControl.HardCut(cams[i].cam);
			yield return new WaitForSeconds(cams[i].activeTime);
		}
	}
}
