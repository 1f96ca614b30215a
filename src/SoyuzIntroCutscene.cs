/*
 * Plays a single camera pan as an intro cutscene. Initialize hides the listed renderers, and
 * Activate starts Run, which shows them, hard-cuts to the parented camera and places the Earth.
 * Run then waits until the pan clip reaches its end before sending "Next". A separate coroutine
 * starts fading to black 13 s in. Deactivate stops the clip and all coroutines and hides the
 * renderers again.
 */
using UnityEngine;
using System.Collections;

public class SoyuzIntroCutscene : CutScene
{
	public Animation cutsceneAnimationComponent;
	public string pan;
	public CameraParentedPosition parentedCamScript;
	public Transform earthNode;
	public Renderer[] soyuzRenderers;
	
	protected CameraControl _camControl;
	protected CameraControl camControl 
	{
		get 
		{
			if(_camControl == null)
			{
				_camControl = Hierarchy.GetComponentWithTag<CameraControl>("CameraControl");
			}
			return _camControl;
		}
	}
	
	protected override void Initialize()
	{
		base.Initialize();
		DeactivateRennies();
	}
	
	protected override void Activate()
	{
		base.Activate();
		
		StartCoroutine("Run");
	}
	
	private void DeactivateRennies()
	{
		foreach(Renderer r in soyuzRenderers)
		{
			r.enabled = false;
		}
	}
	
	private void ActivateRennies()
	{
		foreach(Renderer r in soyuzRenderers)
		{
			r.enabled = true;
		}
	}
	
	private IEnumerator Run()
	{
		ActivateRennies();
		
		StartCoroutine("FadeAfterTime");
		
		//Do stuff
		yield return StartCoroutine("Intro");
		
		//Over!
		SendEvent("Next");
	}
	
	
	private IEnumerator Intro()
	{
		camControl.HardCut(parentedCamScript);

		SetEarthPos();
		cutsceneAnimationComponent.Rewind(pan);
		cutsceneAnimationComponent.Play(pan);
		
		// Polls the clip's state every frame; the loop ends once normalizedTime reaches 1, one
		// full pass of the clip.
		AnimationState anis = cutsceneAnimationComponent[pan];
		while(anis.normalizedTime < 1f)
		{
			yield return null;
		}
	}
	
	/// <summary>
	/// Independent of Intro: "Next" is sent when the pan ends whether or not this fade has
	/// finished, and the handle is not released here.
	/// </summary>
	private IEnumerator FadeAfterTime()
	{
		yield return new WaitForSeconds(13f);
		FadeManager.FadeHandle handle = FadeManager.RequestFade(Color.black, 3f);
		yield return handle.WaitforFadeIn();
	}

	protected override void Deactivate ()
	{
		base.Deactivate();

		//Cleanup
		cutsceneAnimationComponent.Stop();
		StopAllCoroutines();
		DeactivateRennies();
	}

	/// <summary>
	/// Copies the local pose of earthNode onto the object tagged "Earth".
	/// </summary>
	public void SetEarthPos()
	{
		Transform earth = Hierarchy.GetComponentWithTag<Transform>("Earth");
		earth.localPosition = earthNode.localPosition;
		earth.localRotation = earthNode.localRotation;
	}

}
