/*
 * Plays an astronaut death cutscene. Activate shows the renderers that Initialize hid, plays the
 * named animation, and hard-cuts through each camera for its own time. After a two-second pause it
 * asks the player whether to retry, then sends "Retry" or "Menu". Meanwhile DoFloat drifts and
 * turns the astronaut every frame, until Deactivate stops all coroutines and restores the pose
 * saved at the start.
 */
using System.Collections;
using SLinq;
using UnityEngine;

public class CutscenePhase6Death : InterfaceScreen
{
	protected CameraControl _camControl;
	protected CameraControl camControl 
	{
		get
		{
			// Looked up by tag only on the first read; after that the cached component is reused.
			return _camControl = _camControl ?? Hierarchy.GetComponentWithTag<CameraControl>("CameraControl");
		}
	}

	[SerializeField]
	private CamCut[] cams;

	private Renderer[] renderers;

	public string animName;

	public Animation astronautAnimationComponent;

	public Transform astronautTransform;

	public float floatSpeed;

	public float turnSpeed;

	private Vector3 astroStartPos;

	private Vector3 astroStartForward;



	protected override void Initialize()
	{
		renderers = GetComponentsInChildren<Renderer>();
		renderers.Foreach(ren =>
		{
			ren.enabled = false;
		});
		base.Initialize();
	}

	protected override void Activate()
	{
		base.Activate();
		StartCoroutine(DoCutscene());
		StartCoroutine(DoFloat());
	}

	private IEnumerator DoCutscene()
	{
		// Saved before DoFloat moves anything: StartCoroutine runs DoCutscene up to its first
		// yield before DoFloat is started.
		astroStartPos = astronautTransform.position;
		astroStartForward = astronautTransform.forward;
		renderers.Foreach(ren =>
		{
			ren.enabled = true;
		});
		astronautAnimationComponent[animName].normalizedTime = 0f;
		astronautAnimationComponent.Play(animName);
		foreach (var cam in cams)
		{
			camControl.HardCut(cam.cam);
			yield return new WaitForSeconds(cam.activeTime);
		}
		yield return new WaitForSeconds(2f);
		Notifiers.RetryResult result;
		yield return Hierarchy.GetComponentWithTag<Notifiers>("Notifiers").RetryQuery(Localization.Translate("out_of_oxygen_hint"), out result);
		if (result.retry)
		{
			SendEvent("Retry");
		}
		else
		{
			SendEvent("Menu");
		}
	}

	private IEnumerator DoFloat()
	{
		while (true)
		{
			// Drifts opposite the saved forward rather than the current one, so the turning
			// doesn't bend the path; e.g. floatSpeed 0.6 at 60 fps moves 0.01 units per frame.
			astronautTransform.position += (-astroStartForward) * floatSpeed * Time.deltaTime;
			astronautTransform.RotateAroundLocal(Vector3.right, turnSpeed * Time.deltaTime);
			yield return null;
		}
	}


	protected override void Deactivate()
	{
		renderers.Foreach(ren =>
		{
			ren.enabled = false;
		});
		StopAllCoroutines();
		astronautTransform.position = astroStartPos;
		astronautTransform.forward = astroStartForward;
		base.Deactivate();
	}
}
