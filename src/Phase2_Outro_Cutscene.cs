/*
 * Plays an outro cutscene. Initialize collects the child renderers and hides them. Activate shows
 * them, moves the Earth to earthNode, loads the "No Props" scene, starts the heartbeat and starts
 * WaitForSkip and Run. Play hard-cuts the camera, plays each pan clip to its end and then waits
 * for fadeComplete. Only FadeImpl sets fadeComplete, so Run sends "Next" only after DoFade's fade
 * has also finished; pressing Space sends it early. SetFPSMode and EndFPSMode toggle a set of
 * renderers and a blinking oxygen readout. Deactivate stops all of this and releases the fade.
 */
using UnityEngine;
using System.Collections;

public class Phase2_Outro_Cutscene : CutScene 
{
	protected CameraControl _camControl;
	protected SceneManager _sceneManager;
	public Material oxygenMaterial;
	Oxygen oxygen;
	OxygenHUD oxygenHUD;
	protected CameraControl camControl
	{
		get
		{
			// Looks the component up on first use and caches it in the backing field.
			return _camControl = (_camControl ?? Hierarchy.GetComponentWithTag<CameraControl>("CameraControl"));
		}
	}

	protected SceneManager sceneManager
	{
		get
		{
			return _sceneManager = (_sceneManager ?? Hierarchy.GetComponentWithTag<SceneManager>("SceneManager"));
		}
	}

	public Animation cutsceneAnimation;
	public string[] pans;
	public Animation astronautAnimation;
	public string stableAnim;
	public TextMesh percentageText;
	public TextMesh descriptionText;
	public string normalOxygenKey;
	public string lowOxygenKey;
	public Renderer oxygenBarRenderer;
	public Renderer[] fpsRenderers;
	public CameraParentedPosition parentedCamScript;
	public Transform earthNode;


	void Start()
	{
		// Replaces the assigned material with its own copy, so the SetFloat calls below do not
		// change the shared asset.
		oxygenMaterial = new Material(oxygenMaterial);
		oxygen = Hierarchy.GetComponentWithTag<Oxygen>("Oxygen");
		oxygenHUD = Hierarchy.GetComponentWithTag<OxygenHUD>("OxygenHUD");
	}

	Renderer[] rennies;

	protected override void Initialize ()
	{
		base.Initialize ();
		rennies = GetComponentsInChildren<Renderer>();
		DeactivateRennies();
	}

	bool cutsceneComplete;
	bool fadeComplete;
	FadeManager.FadeHandle fadeHandle;

	protected override void Activate ()
	{
		base.Activate ();
		ActivateRennies();
		// The FPS renderers start hidden each time the cutscene activates.
		EndFPSMode();
		
		var earth = Hierarchy.GetComponentWithTag<Transform>("Earth");
		earth.localPosition = earthNode.localPosition;
		earth.localRotation = earthNode.localRotation;
		
		// Reset on every activation, because these flags gate Play, WaitForSkip and FadeImpl.
		cutsceneComplete = false;
		fadeComplete = false;
		StartCoroutine("WaitForSkip");
		sceneManager.Load ("No Props");
		StartCoroutine("Run");
		
		Hierarchy.GetComponentWithTag<SoundEffectsManager>("SoundEffectsManager").StartHeartbeat(); 
		Hierarchy.GetComponentWithTag<HeartbeatController>("SoundEffectsManager").chaosWeight = 0;
	}

	IEnumerator Run ()
	{
		// Play does not return until both the pans and the fade are finished.
		yield return StartCoroutine("Play");
		SendEvent("Next");
	}

	void DeactivateRennies()
	{
		foreach(var r in rennies)
		{
			r.enabled = false;
		}
	}

	void ActivateRennies()
	{
		foreach(var r in rennies)
		{
			r.enabled = true;
		}
	}
	
	IEnumerator Play()
	{
		camControl.HardCut(parentedCamScript);
		astronautAnimation.Play(stableAnim);
		
		for(int i = 0; i < pans.Length; i ++)
		{
			cutsceneAnimation.Play(pans[i]);

			// The AnimationState for the clip; normalizedTime reaches 1 at the clip's end, e.g. 1
			// s into a 2 s clip it is 0.5.
			var anis = cutsceneAnimation[pans[i]];
			while(anis.normalizedTime < 1)
			{
				yield return null;
			}
		}
		
		cutsceneComplete = true;
		
		// Blocks until FadeImpl sets fadeComplete. If DoFade is never called, only Space ends the
		// cutscene.
		while(!fadeComplete)
		{
			yield return null;
		}
	}
	
	protected override void Deactivate ()
	{
		base.Deactivate ();
		
		cutsceneAnimation.Stop();
		DeactivateRennies();
		Hierarchy.GetComponentWithTag<SoundEffectsManager>("SoundEffectsManager").StopHeartbeat();

		// fadeHandle is set only once DoFade has run.
		if(fadeHandle != null)
		{
			fadeHandle.Release(2f);
		}
		// Stops Run, WaitForSkip, BlinkDescription and FadeImpl together.
		StopAllCoroutines();
	}
	
	IEnumerator WaitForSkip()
	{
		while(!cutsceneComplete)
		{
			// Sends "Next" on each Space press until the pans have finished.
			if(Input.GetKeyDown(KeyCode.Space))
			{
				SendEvent("Next");
			}
			
			yield return null;
		}
	}
	
	public void DoFade()
	{
		StartCoroutine(FadeImpl());
	}
	
	IEnumerator FadeImpl()
	{
		fadeHandle = FadeManager.RequestFade(Color.black, 0.5f);
		yield return fadeHandle.WaitforFadeIn();

		Timer t = new Timer(0.5f, true);
		// Keeps waiting for as long as the Timer evaluates to true.
		while(t)
		{
			yield return null;
		}
		
		// The fade stays held until the pans have finished, so Play and FadeImpl meet here.
		while(!cutsceneComplete)
		{
			yield return null;
		}
		
		fadeComplete = true;
		fadeHandle.Release(2f);
	}

	public void SetFPSMode()
	{
		foreach(var r in fpsRenderers)
		{
			r.enabled = true;
		}

		StartCoroutine("BlinkDescription");

		oxygen.SetValue(0.5f);
		// _AlphaCut follows oxygen.remaining after the value has been set to half.
		oxygenMaterial.SetFloat("_AlphaCut", oxygen.remaining);
		if(oxygen.remaining <= 0)
		{
			// An empty bar also gets no blend edge.
			oxygenMaterial.SetFloat("_BlendSize", 0);
		}
		oxygenBarRenderer.material = oxygenMaterial;
	}

	IEnumerator BlinkDescription()
	{
		while(true)
		{
			descriptionText.renderer.material.color = oxygenHUD.oxygenTextColor;
			percentageText.renderer.material.color = oxygenHUD.oxygenTextColor;
			descriptionText.text = string.Empty;
			// During an alert the text is visible for 0.2 s of every 0.4 s, e.g. at Time.time 1.3
			// the remainder is 0.1, so the text stays blank. Without an alert it always shows.
			if((oxygenHUD.oxygenAlert && Time.time % 0.4f > 0.2f) || (!oxygenHUD.oxygenAlert))
			{
				descriptionText.text = oxygenHUD.oxygenText;
			}
			percentageText.text = oxygenHUD.oxygenPercentage;

			yield return null;
		}
	}

	public void EndFPSMode()
	{
		foreach(var r in fpsRenderers)
		{
			r.enabled = false;
		}
	}
}
