/*
 * The clip is added to target under its own name each time the scene activates, then played. The
 * coroutine waits while target plays any animation, stops it, and waits one more frame before
 * sending the event.
 */
using UnityEngine;
using System.Collections;

/******
 * A CutScene that plays a camera animation
 * 
 * When it is activated it will play the camera animation, then it will send the "Next" event
 */

public class CameraAnimationCutScene : CutScene
{
	public Animation target;
	public AnimationClip clip;

	protected override void Activate()
	{
		base.Activate();

		StartCoroutine("PlayAnimation");
	}

	private IEnumerator PlayAnimation()
	{
		target.AddClip(clip, clip.name);

		target.Play(clip.name);
		
		while(target.isPlaying)
		{
			yield return null;
		}

		target.Stop();
		yield return null;

		SendEvent("Next");
	}
}
