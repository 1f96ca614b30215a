/*
 * Plays the oxygen refill in two stages. The entrance stage rewinds and plays the listed
 * animations, runs for two seconds and fades through black. The exit stage then swaps the entrance
 * props for the exit props, runs camera cuts alongside the airlock clip, and sends "Next" once the
 * clip passes 30%. Oxygen flow is released on activation and the tank is refilled on deactivation,
 * which also stops the coroutines, frees any fade still held and returns input.
 */
using System.Collections;
using System.Linq;
using SLinq;
using UnityEngine;

public class CutsceneOxygenRefill : BaseMissionCutscene {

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
					   
    [SerializeField] private Animation airlockAnimation;
	[SerializeField] private CamCut[] cams;
	
	[SerializeField] private ParticleSystem[] thrusters;
	private Renderer[] renderers;
	private FadeManager.FadeHandle fadeHandle;
    public Transform startPos;
	#endregion

    #region Member variables directly copied from interface C-7 cutscene playback, because we can't just copy+paste C7, it's an in-scene object...
    public Animation[] cutsceneAnimations;
    public Animation cutsceneCameraAnimation;

    public Animation waitForAnimation;

    public string sequence;

    public CameraScript cameraScript;
    #endregion

    public GameObject entranceCutsceneParent;
    public GameObject exitCutsceneParent;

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
        
        phase.SetModelVisibility(false);
		oxygen.ReleaseFlow(this);
        // Every renderer on the current character is switched on, so the character is visible in
        // the cutscene whatever hid it before.
        characterStateManager.currentCharacter.GetComponentsInChildren<Renderer>().Foreach(r => r.enabled = true);
        phase.SetModelVisibility(true);
        controller.RequestDisable(this);
        // Deactivate's StopAllCoroutines also stops the entrance and camera-cut coroutines that
        // this one launches.
        StartCoroutine("DoCutscene");
    }

	protected override void Deactivate() {
		base.Deactivate();
		phase.ActivateCamera();
		renderers.Foreach(ren => {
			ren.enabled = false;
		});
		oxygen.Refill();
		StopAllCoroutines();
		// fadeHandle is non-null only between the entrance fade request and its release, so this
		// frees a fade cut short by deactivation.
		if (fadeHandle != null) {
			fadeHandle.Release(1f);
			fadeHandle = null;
		}
		controller.RequestEnable(this);
	}

	private IEnumerator DoEntranceCutscene()
    {
		// All child renderers are enabled first, then the exit set is hidden and the entrance set
		// shown, so where those parents sit under this object the entrance props take effect.
		renderers.Foreach(ren => {
			ren.enabled = true;
		});
        
        exitCutsceneParent.GetComponentsInChildren<Renderer>().Foreach(r => r.enabled = false);
        entranceCutsceneParent.GetComponentsInChildren<Renderer>().Foreach(r => r.enabled = true);

        for (int i = 0; i < cutsceneAnimations.Length; i++) {
            cutsceneAnimations[i].Rewind();
        }
        cutsceneCameraAnimation.Rewind(sequence);

        cutsceneCameraAnimation.Play(sequence);
        if (cameraScript != null) {
            camControl.HardCut(cameraScript);
        }

        for (int i = 0; i < cutsceneAnimations.Length; i++) {
            cutsceneAnimations[i].Play();
        }
        waitForAnimation.Play();

        // The entrance stage lasts a fixed two seconds plus the fade-in, however long the
        // animations it started run.
        yield return new WaitForSeconds(2);
        fadeHandle = FadeManager.RequestFade(Color.black, 1f);
        yield return fadeHandle.WaitforFadeIn();
        fadeHandle.Release(1f);
        fadeHandle = null;
    }

	private IEnumerator DoCutscene() {
        // Waits for the whole entrance stage before the exit stage begins.
        yield return StartCoroutine(DoEntranceCutscene());

        StartCoroutine("PlayCuts");

        exitCutsceneParent.GetComponentsInChildren<Renderer>().Foreach(r => r.enabled = true);
        entranceCutsceneParent.GetComponentsInChildren<Renderer>().Foreach(r => r.enabled = false);
		
        airlockAnimation.Rewind("cutscene_intro");
        // The rewound clip starts at 2.5% of its length and the wait below ends at 30%, so only
        // that stretch plays before "Next". For a 20-second clip, that is from 0.5 s to 6 s.
        airlockAnimation["cutscene_intro"].normalizedTime = 0.025f;
        airlockAnimation.Play("cutscene_intro");
        while (airlockAnimation["cutscene_intro"].normalizedTime < 0.3f)
        {
            yield return null;
        };

        SendEvent("Next");
	}

	private void FireThrusters() {
		thrusters.Foreach(p => {
			p.Play();
		});
	}

	/// <summary>
	/// Each cut is held for its activeTime. This coroutine runs in parallel, so sending "Next" does
	/// not wait for the last cut.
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
