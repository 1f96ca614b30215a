/*
 * Plays an outro sequence of object and camera animations when activated, then sends the "Next"
 * event. Activate loads the outro scene, swaps this object's child renderers in for the static
 * airlock renderers, and starts Run, which waits for Play. Play and FadeImpl hand off through two
 * flags. Play sets cutsceneComplete and then waits for fadeComplete. FadeImpl waits for its
 * fade-in and for cutsceneComplete, then sets fadeComplete and releases the fade. Deactivate
 * reverses the renderer swap, stops the coroutines and releases any fade still held.
 */
using System.Collections;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class Cutscene7 : CutScene
{
	public Animation[] cutsceneAnimations;
	public Animation cutsceneCameraAnimation;
	public Animation waitForAnimation;
	public string sequence;
	public CameraScript cameraScript;

	protected SceneManager _sceneManager;
	protected CameraControl _camControl;

	private FadeManager.FadeHandle fadeHandle;

	private Renderer[] rennies;

	private bool cutsceneComplete = false;
	private bool fadeComplete = false;

	public Renderer[] airlockUnanimatedRenderers;

	public Cutscene7Part cutscenePart;

	private bool skippedFade = false;

	protected SceneManager sceneManager
	{
		get
		{
			// Looked up on first use and cached; a null result is looked up again on the next
			// access.
			return _sceneManager
				?? (_sceneManager = Hierarchy.GetComponentWithTag<SceneManager>("SceneManager"));
		}
	}

	protected CameraControl camControl
	{
		get
		{
			return _camControl ?? (_camControl = Hierarchy.GetComponentWithTag<CameraControl>("CameraControl"));
		}
	}

	protected override void Activate()
	{
		base.Activate();
		this.cutsceneComplete = false;
		this.fadeComplete = false;
		this.sceneManager.Load("OutroCutscene");
		ActivateRennies();
		this.StartCoroutine(this.Run());
	}

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Deactivate()
	{
		base.Deactivate();
		DeactivateRennies();
		this.cutsceneCameraAnimation.Stop(this.sequence);
		this.StopAllCoroutines();

		if(this.fadeHandle != null)
		{
			this.fadeHandle.Release(2.0f);
		}

		this.skippedFade = false;
	}

	protected override void Initialize()
	{
		base.Initialize();
		// Collected once here; ActivateRennies and DeactivateRennies only toggle this cached set.
		this.rennies = this.GetComponentsInChildren<Renderer>();
		this.DeactivateRennies();
	}

	public override void Skip()
	{
		base.Skip();
	}

	protected override void OnGUI()
	{
		base.OnGUI();
	}

	private IEnumerator Run()
	{
        yield return this.StartCoroutine(this.Play());
		Debug.Log("NEXT");
		this.SendEvent("Next");
		yield break;
	}

	private IEnumerator Play()
	{
		// The Part1 branch never calls DoFade, so the wait loop at the end of Play only ends once
		// DoFade has been called and FadeImpl has finished.
		if (cutscenePart == Cutscene7Part.Part1)
		{
			for (int i = 0; i < cutsceneAnimations.Length; i++)
			{
				cutsceneAnimations[i].Rewind();
			}
			this.cutsceneCameraAnimation.Rewind(this.sequence);
			this.cutsceneCameraAnimation.Play(this.sequence);

			if (this.cameraScript != null)
			{
				this.camControl.HardCut(this.cameraScript);
			}
			for (int i = 0; i < cutsceneAnimations.Length; i++)
			{
				cutsceneAnimations[i].Play();
			}
			this.waitForAnimation.Play();
			yield return new WaitForSeconds(3);
		}
		else
		{
            if (this.cameraScript != null)
			{
				this.camControl.HardCut(this.cameraScript);
			}
			this.cutsceneCameraAnimation.Rewind(this.sequence);
			this.cutsceneCameraAnimation.Play(this.sequence);
			for (int i = 0; i < cutsceneAnimations.Length; i++)
			{
				// The first animation starts 82% through and every other one starts 45% through,
				// so this part picks up partway into the clips.
				foreach(AnimationState animState in cutsceneAnimations[i])
				{
					if (i == 0)
					{
						animState.normalizedTime = 0.82f;
					}
					else
					{
						animState.normalizedTime = 0.45f;
					}

				}
				cutsceneAnimations[i].Play();
			}


			yield return new WaitForSeconds(5);
			this.cutsceneCameraAnimation.Stop();
			yield return new WaitForSeconds(5);
			// In Part2 this call is the first DoFade of the activation, which the skippedFade
			// check swallows.
			this.DoFade();
		}

		Debug.Log("FinishedAnimation");
		this.cutsceneComplete = true;

		// fadeComplete is cleared in Activate, so a later activation waits for its own fade.
		while(!this.fadeComplete)
		{
			yield return null;
		}
	}

	private void DeactivateRennies()
	{
		foreach (var renny in rennies)
		{
			renny.enabled = false;
		}
		foreach (var renny in airlockUnanimatedRenderers)
		{
			renny.enabled = true;
		}
	}

	private void ActivateRennies()
	{
		foreach (var renny in rennies)
		{
			renny.enabled = true;
		}
		foreach (var renny in airlockUnanimatedRenderers)
		{
			renny.enabled = false;
		}
	}

    public void DoFade()
	{
		// In Part2 only the second DoFade after each activation starts the fade. skippedFade is
		// reset in Deactivate.
		if (cutscenePart == Cutscene7Part.Part2 && !skippedFade)
		{
			skippedFade = true;
			return;
		}
		this.StartCoroutine(FadeImpl());
    }

	private IEnumerator FadeImpl()
	{
		this.fadeHandle = FadeManager.RequestFade(Color.black, 2f);

		yield return this.fadeHandle.WaitforFadeIn();
		// Holds the screen black for half a second after the fade-in before checking for the end
		// of the animation.
		var t = new Timer(0.5f, true);
		while (t)
		{
			yield return null;
		}
		while(!this.cutsceneComplete)
		{
			yield return null;
		}

		this.fadeComplete = true;
		this.fadeHandle.Release(2f);
	}
}
