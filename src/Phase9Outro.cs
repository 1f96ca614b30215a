/*
 * Plays the mission-three outro as three timed camera shots. Each shot hard-cuts to a parented
 * camera, repositions the Earth and restarts a pan animation, while a parallel coroutine fades to
 * black around the cuts. Initialize hides every renderer under RenderersRoot and Run shows them
 * again, so these props are only visible while the cutscene plays. Run hides the space station
 * through the Phase_9_Config tagged "config" and waits for Outro to finish. It then sends "Next"
 * and records a GameAnalytics design event. Deactivate removes the camera shake, stops all
 * coroutines and hides the renderers again.
 */
using UnityEngine;
using System.Collections;

public class Phase9Outro : CutScene
{
	[SerializeField]
	private Animation dockingPanAnimationComponent;
	[SerializeField]
	private string dockingPanAnimationString;
	[SerializeField]
	private GameObject RenderersRoot;
	[SerializeField]
	private Transform dockingPanEarthTransform;
	[SerializeField]
	private CameraParentedPosition dockingPanCamera;
	
	[SerializeField]
	private Animation decopPanAnimationComponent;
	[SerializeField]
	private string decopPanAnimationString;
	[SerializeField]
	private Transform decopPanEarthTransform;
	[SerializeField]
	private CameraParentedPosition decopPanCamera;

	[SerializeField]
	private Material burnyMat;
	[SerializeField]
	private GameObject explosion1FX;
	[SerializeField]
	private GameObject flameTrailFX;
	[SerializeField]
	private Transform explosion1Trans;
	[SerializeField]
	private Transform explosion2Trans;
		
	[SerializeField]
	private Animation finalPanAnimationComponent;
	[SerializeField]
	private string finalPanAnimationString;
	[SerializeField]
	private Transform finalPanEarthTransform;
	[SerializeField]
	private CameraParentedPosition finalPanCamera;

	protected CameraControl _camControl;
	/// <summary>
	/// Finds the CameraControl by tag on first use and caches it for the later cuts and shake
	/// calls.
	/// </summary>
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
		foreach(Renderer r in RenderersRoot.GetComponentsInChildren<Renderer>())
		{
			 r.enabled = false;
		}
	}

	private void ActivateRennies()
	{
		foreach(Renderer r in RenderersRoot.GetComponentsInChildren<Renderer>())
		{
			r.enabled = true;
		}
	}

	private IEnumerator Run()
	{
		Phase_9_Config config = Hierarchy.GetComponentWithTag<Phase_9_Config>("config");
		config.ChangeStationState(false);
		
		ActivateRennies();

		StartCoroutine("FadeAfterTime");
		
		//Do stuff
		yield return StartCoroutine("Outro");
		
		//Over!
		SendEvent("Next");

		GA.API.Design.NewEvent("Singleplayer_mission3_Completed");
	}
	
	/// <summary>
	/// Shot timeline: docking pan at 0 s, decoupling pan at 20 s, final pan at 30 s, end at 40 s.
	/// Rewind before Play restarts each clip from its first frame even if it has run before.
	/// </summary>
	private IEnumerator Outro()
	{
		camControl.HardCut(dockingPanCamera);
		SetEarthPos(dockingPanEarthTransform);
		dockingPanAnimationComponent.Rewind(dockingPanAnimationString);
		dockingPanAnimationComponent.Play(dockingPanAnimationString);

		yield return new WaitForSeconds(20f);

		camControl.HardCut(decopPanCamera);
		SetEarthPos(decopPanEarthTransform);
		decopPanAnimationComponent.Rewind(decopPanAnimationString);
		decopPanAnimationComponent.Play(decopPanAnimationString);
		StartCoroutine(FadeBurnyMat());
		
		yield return new WaitForSeconds(10f);

		camControl.HardCut(finalPanCamera);
		SetEarthPos(finalPanEarthTransform);
		finalPanAnimationComponent.Rewind(finalPanAnimationString);
		finalPanAnimationComponent.Play(finalPanAnimationString);

		yield return new WaitForSeconds(10f);
	}

	/// <summary>
	/// Runs alongside Outro. The fade at 17 s is followed by the cut at 20 s, the fade at 27 s by
	/// the cut at 30 s, and the fade at 37 s by Outro ending at 40 s, where the last handle is left
	/// held. Each of these is requested 3 s before the shot change. The first fade, at 9 s, falls
	/// inside the docking shot.
	/// </summary>
	private IEnumerator FadeAfterTime()
	{
		yield return new WaitForSeconds(9f);
		FadeManager.FadeHandle handle = FadeManager.RequestFade(Color.black, 3f);
		yield return new WaitForSeconds(4f);
		handle.Release(3f);
		yield return new WaitForSeconds(4f);
		handle = FadeManager.RequestFade(Color.black, 3f);
		yield return new WaitForSeconds(3f);
		handle.Release(3f);
		yield return new WaitForSeconds(7f);
		handle = FadeManager.RequestFade(Color.black, 3f);
		yield return new WaitForSeconds(3f);
		handle.Release(3f);
		yield return new WaitForSeconds(7f);
		handle = FadeManager.RequestFade(Color.black, 3f);
		yield return new WaitForSeconds(3f);
	}
	
	protected override void Deactivate ()
	{
		base.Deactivate();

		//Cleanup
		camControl.RemoveAdditiveCamera(camControl.GetComponent<CameraShaker>());
		finalPanAnimationComponent.Stop();
		StopAllCoroutines();
		DeactivateRennies();
	}

	/// <summary>
	/// Starts with the decoupling shot and shakes the camera. It resets the burn material's tint
	/// alpha to 0, waits 5 s, then raises the alpha to 0.1 over 5 s, giving 0.05 halfway through
	/// the timer.
	/// </summary>
	private IEnumerator FadeBurnyMat()
	{
		//Shake earth
		camControl.AddAdditiveCamera(camControl.GetComponent<CameraShaker>());
		camControl.GetComponent<CameraShaker>().Shake(0.05f,17*10,17f);
		//fade in the mat
		Color c = burnyMat.GetColor("_TintColor");
		burnyMat.SetColor("_TintColor", new Color(c.r,c.g,c.b,0f));

		//wait a little
		yield return new WaitForSeconds(5f);

		Timer t = new Timer(5f);
		while(t)
		{
			burnyMat.SetColor("_TintColor",new Color(c.r,c.g,c.b,Mathf.Lerp(0f,0.1f,t.progress)));
			yield return null;
		}
	}

	/// <summary>
	/// Copies the local position and rotation of a per-shot marker onto the object tagged "Earth",
	/// so each shot places it from its own layout.
	/// </summary>
	public void SetEarthPos(Transform t)
	{
		Transform earth = Hierarchy.GetComponentWithTag<Transform>("Earth");
		earth.localPosition = t.localPosition;
		earth.localRotation = t.localRotation;
	}

}
