/*
 * Plays the mission-one success sequence and can blend into a first-person oxygen view. Activate
 * loads the "No Props" scene, clears both completion flags, resets the astronaut layer and starts
 * a Space-key skip watcher and Run. Run shows this object's renderers, hides the first-person ones
 * and waits for Play, then sends "Next". Play ends only after all pans have run and fadeComplete
 * is set. Only FadeImpl, started by DoFade, sets fadeComplete, and it waits for cutsceneComplete
 * first. Without DoFade, Run never sends "Next" by itself. The public camera, layer, tumbling, FPS
 * and fade methods switch the scene's state partway through the sequence.
 */
using UnityEngine;
using System.Collections;

public class Cutscene_Phase1_WIN : CutScene {
	public CharacterStateManager characterStateManager;
	
	protected CameraControl _camControl;
	protected CameraControl camControl { get { return _camControl ?? (_camControl = Hierarchy.GetComponentWithTag<CameraControl>("CameraControl")); } }
	protected SceneManager _sceneManager;
	protected SceneManager sceneManager { get { return _sceneManager ?? (_sceneManager = Hierarchy.GetComponentWithTag<SceneManager>("SceneManager")); } }
	
	public Material oxygenMaterial = null;
	private Oxygen oxygen;
	private OxygenHUD oxygenHUD;
	public Transform cameraNode;
	
	public string clip_idle;
	public string clip_release;
	
	public Animation cutsceneAnimation;
	public string[] pans;
	
	public Animation astronautAnimation;
	public string flyawayAnim;
	public string tumblingAnim;
	
	public Animation beltAnimation;
	public string beltAnim;
	
	public TextMesh percentageText;
	public TextMesh descriptionText;
	public string normalOxygenKey;
	public string lowOxygenKey;
	public Renderer oxygenBarRenderer;
	public CameraParentedPosition parentedCamScript;
	public CameraParentedPosition parentedCamScript2;
	public Transform earthPos;
	public Renderer[] fpsRenderers;

	public Renderer astroBodyRenderer;
	public string defaultLayer;
	public string helmetLayer;
	
	private Renderer[] rennies;
	
	private bool cutsceneComplete = false;
	private bool fadeComplete = false;
	private FadeManager.FadeHandle fadeHandle;

	private void Start() {
		// The serialized material is replaced with a copy, so later SetFloat calls change only
		// this instance and not the shared asset.
		oxygenMaterial = new Material(oxygenMaterial);
		oxygen = Hierarchy.GetComponentWithTag<Oxygen>("Oxygen");
		oxygenHUD = Hierarchy.GetComponentWithTag<OxygenHUD>("OxygenHUD");
	}
	
	protected override void Initialize() {
		base.Initialize();
		
		rennies = GetComponentsInChildren<Renderer>();
		DeactivateRennies();
		
	}
	
	protected override void Activate() {
		base.Activate();
		
		sceneManager.Load("No Props");
		cutsceneComplete = false;
		fadeComplete = false;
		// Resetting to the default layer here and in Deactivate undoes the helmet layer that
		// SetCam2 applies.
		astroBodyRenderer.gameObject.layer = LayerMask.NameToLayer(defaultLayer);
		
		StartCoroutine("WaitForSkip");
		StartCoroutine("Run");
	}
	
	private void DeactivateRennies() {
		foreach(Renderer renderer in rennies) renderer.enabled = false;
	}
	
	private void ActivateRennies() {
		foreach(Renderer renderer in rennies) renderer.enabled = true;
	}
	
	private IEnumerator Run() {
		ActivateRennies();
		EndFPSMode();
		
		// Yielding the started coroutine makes Run resume only once Play, including its wait for
		// the fade, has finished.
		yield return StartCoroutine("Play");
		
		Debug.Log("cutscene complete");
		SendEvent("Next");
	}
	
	/// <summary>
	/// Sets the same flag that Play sets once its pans finish; this ends WaitForSkip and lets
	/// FadeImpl finish.
	/// </summary>
	public void CutsceneComplete() {
		cutsceneComplete = true;
	}
	
	private IEnumerator Play() {
		
		// Every pan is set back to time zero before the astronaut and belt clips start.
		for(int i=0; i < pans.Length; i++) {
			AnimationState anis = cutsceneAnimation[pans[i]];
			anis.normalizedTime = 0;
		}
		
		Transform earth = Hierarchy.GetComponentWithTag<Transform>("Earth");
		earth.localPosition = earthPos.localPosition;
		earth.localRotation = earthPos.localRotation;
		
		astronautAnimation.Play(flyawayAnim);
		beltAnimation.Play(beltAnim);
		
		for(int i=0; i < pans.Length; i++) {
			// Rewind before Play makes a pan restart from its beginning on a repeat activation.
			cutsceneAnimation.Rewind(pans[i]);
			cutsceneAnimation.Play(pans[i]);
			AnimationState anis = cutsceneAnimation[pans[i]];
			
			while(anis.normalizedTime < 1f) yield return null;
		}
		
		// From here the Space key no longer skips, and a fade that is already waiting can finish.
		cutsceneComplete = true;
		while(!fadeComplete) yield return null;
	}
	
	protected override void Deactivate() {
		base.Deactivate();
		cutsceneAnimation.Stop();
		astroBodyRenderer.gameObject.layer = LayerMask.NameToLayer(defaultLayer);
		
		DeactivateRennies();
		// A fade that is still held is released over 3 seconds when the screen leaves.
		if(fadeHandle != null) fadeHandle.Release(3f);
		
		StopAllCoroutines();
	}
	
	private IEnumerator WaitForSkip() {
		while(!cutsceneComplete) {
			// "Next" is sent on every frame the key goes down until the pans finish.
			if(Input.GetKeyDown(KeyCode.Space)) SendEvent("Next");
			yield return null;
		}
	}
	
	public void SetCam2() {
		camControl.HardCut(parentedCamScript2);
		// The astronaut body moves to the helmet layer while the second camera is active.
		astroBodyRenderer.gameObject.layer = LayerMask.NameToLayer(helmetLayer);
	}
	
	public void SetCam() {
		camControl.HardCut(parentedCamScript);
	}
	
	public void DoTumblingAnim() {
		astronautAnimation.Play(tumblingAnim);
	}
	
	public void SetFPSMode() {
		foreach(Renderer renderer in fpsRenderers)
			renderer.enabled = true;
		
		// Oxygen is forced to 0.85, and the bar's _AlphaCut then takes whatever remaining reports.
		oxygen.SetValue(0.85f);
		oxygenMaterial.SetFloat("_AlphaCut", oxygen.remaining);
		
		if(oxygen.remaining <= 0)
			oxygenMaterial.SetFloat("_BlendSize", 0f);
		
		oxygenBarRenderer.material = oxygenMaterial;
		// BlinkDescription loops until Deactivate stops all coroutines.
		StartCoroutine("BlinkDescription");
	}
	
	private IEnumerator BlinkDescription() {
		while(true) {
			descriptionText.renderer.material.color = oxygenHUD.oxygenTextColor;
			percentageText.renderer.material.color = oxygenHUD.oxygenTextColor;
			descriptionText.text = string.Empty;
			// During an alert the description shows only in the back half of each 0.4-second
			// cycle. At time 1.3, 1.3 % 0.4 is 0.1 and the text is hidden; at 1.5 it is 0.3 and
			// the text is shown. Without an alert it always shows.
			if((oxygenHUD.oxygenAlert && Time.time % 0.4f > 0.2f) || !oxygenHUD.oxygenAlert)
				descriptionText.text = oxygenHUD.oxygenText;
			percentageText.text = oxygenHUD.oxygenPercentage;
			yield return null;
		}
	}
	
	public void EndFPSMode() {
		foreach(Renderer renderer in fpsRenderers)
			renderer.enabled = false;
	}
	
	public void DoFade() {
		StartCoroutine(FadeImpl());
	}
	
	private IEnumerator FadeImpl() {
		// The fade to black takes half a second; the yield below waits until the screen is fully
		// covered.
		fadeHandle = FadeManager.RequestFade(Color.black, 0.5f);
		yield return fadeHandle.WaitforFadeIn();
		// After the fade is in, the screen is held black for another half second, and then longer
		// if the pans are still running.
		Timer t = new Timer(0.5f, true);
		while(t) yield return null;
		
		while(!cutsceneComplete) yield return null;
		fadeComplete = true;
		// Release takes 3 seconds to fade back.
		fadeHandle.Release(3f);
	}
}
