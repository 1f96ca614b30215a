/*
 * Sends "Next" one frame after activation, passing straight through this cutscene.
 */
using UnityEngine;
using System.Collections;

public class DummyCutScene : CutScene {
	protected override void Activate() {
		base.Activate();
		StartCoroutine("AutoContinue");
	}
	
	private IEnumerator AutoContinue() {
		// The one-frame wait makes "Next" go out after Activate has returned.
		yield return null;
		SendEvent("Next");
	}
}
