/*
 * Plays the mission outro and moves on only after two independent steps finish. Play marks
 * cutsceneComplete three seconds after starting the animations. FadeImpl, started through DoFade,
 * marks fadeComplete once the screen is black and cutsceneComplete is set. Run then logs the
 * mission-completed analytics event and sends "Next". Activate and Deactivate swap the cutscene
 * renderers with the unanimated airlock renderers, and hold or return input.
 */
using System.Collections;
using UnityEngine;

using API = GA.API;

public class CutsceneMissionOutro : BaseMissionInterfaceScreen {
	public enum Cutscene7Part {
		Part1,
		Part2
	}

	

	public Animation[] cutsceneAnimations;
	public Animation cutsceneCameraAnimation;

	public Animation waitForAnimation;

	public string sequence;

	public CameraScript cameraScript;
	protected SceneManager _sceneManager;
	protected SceneManager sceneManager {
		get {
			if (ReferenceEquals(_sceneManager, null)) {
				_sceneManager = Hierarchy.GetComponentWithTag<SceneManager>("SceneManager");
			}
			return _sceneManager;
		}
	}

	private FadeManager.FadeHandle fadeHandle;
	private Renderer[] rennies;

	/// <summary>
	/// The two flags form a handshake between Play and FadeImpl. Activate resets both, so a replay
	/// waits for both steps again.
	/// </summary>
	private bool cutsceneComplete = false;
	private bool fadeComplete = false;

	public Renderer[] airlockUnanimatedRenderers;

    public CutsceneMissionOutro.Cutscene7Part cutscenePart;

	private InitializeRepairISSMission _phase;
	private InitializeRepairISSMission phase {
		get {
			if (ReferenceEquals(_phase, null)) {
				_phase = Hierarchy.GetComponentWithTag<InitializeRepairISSMission>("SpaghettiRoot");
			}
			return _phase;
		}
	}

    /// <summary>
    /// Lets a Part2 screen ignore the first DoFade call after each activation; Deactivate clears
    /// it, so the next run ignores one call again.
    /// </summary>
    bool skippedFade = false;

	protected override void Activate()
	{
		base.Activate();

		controller.RequestDisable(this);
		cutsceneComplete = false;
		fadeComplete = false;
		sceneManager.Load("OutroCutscene");
		phase.SetModelVisibility(true);
		ActivateRennies();
		StartCoroutine(Run());
	}

	protected override void Deactivate()
	{
		base.Deactivate();

		controller.RequestEnable(this);
		DeactivateRennies();
		phase.SetModelVisibility(false);
		cutsceneCameraAnimation.Stop(sequence);
		StopAllCoroutines();
		if (fadeHandle != null)
		{
			fadeHandle.Release(2f);
		}
        skippedFade = false;
	}

    protected override void Initialize()
    {
        base.Initialize();
        rennies = GetComponentsInChildren<Renderer>();
        DeactivateRennies();
    }

	private IEnumerator Run()
	{
		yield return StartCoroutine(Play());
		Debug.Log("NEXT");
        
        API.Design.NewEvent("Singleplayer_mission2_Completed");
        
		SendEvent("Next");
	}

	private IEnumerator Play()
	{
		for (int i = 0; i < cutsceneAnimations.Length; i++)
		{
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

		yield return new WaitForSeconds(3);
		Debug.Log("FinishedAnimation");
		cutsceneComplete = true;
		// Play cannot end until FadeImpl sets fadeComplete, so Run sends "Next" only after DoFade
		// has started a fade.
		while (!fadeComplete)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Child renderers are switched off before the airlock ones are switched on, so an airlock
	/// renderer that is also a child ends up visible. ActivateRennies uses the reverse order, so
	/// the same renderer ends up hidden.
	/// </summary>
	private void DeactivateRennies()
	{
		foreach (var renderer in rennies)
		{
			renderer.enabled = false;
		}
		foreach (var renderer in airlockUnanimatedRenderers)
		{
			renderer.enabled = true;
		}
	}

	private void ActivateRennies()
	{
        for (int i =0; i < rennies.Length; i++)
        {
            rennies[i].enabled = true;
        }
		
		foreach (var renderer in airlockUnanimatedRenderers)
		{
			renderer.enabled = false;
		}
	}

	public void DoFade()
	{
        // For Part2, the first call only sets skippedFade; the second and later calls start the
        // fade.
        if (cutscenePart == Cutscene7Part.Part2 && skippedFade == false)
        {
            skippedFade = true;
            return;
        }
        StartCoroutine(FadeImpl());
	}

	private IEnumerator FadeImpl()
	{
		fadeHandle = FadeManager.RequestFade(Color.black, 2f);
		yield return fadeHandle.WaitforFadeIn();
		
		Timer t = new Timer(0.5f);

		// Yields one frame at a time while the Timer created with 0.5f converts to true.
		while (t)
		{
			yield return null;
		}

		while (!cutsceneComplete)
		{
			yield return null;
		}
		fadeComplete = true;

		// fadeComplete is set in the same frame, before this release, and Play sees it on its next
		// frame.
		fadeHandle.Release(2f);
	}
    
}
