/*
 * Holds player input off for a three-second pause, then skips on with "Next" and restores input
 * when the screen deactivates; OnGUI shows a label while enabled.
 */
using UnityEngine;
using System.Collections;

public class CutsceneDebrisBreaks : BaseMissionInterfaceScreen {

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Initialize()
	{
		base.Initialize();
	}

	protected override void Activate()
	{
		base.Activate();

		controller.RequestDisable(this);
		Debug.Log("Activate " + GetType());
		StartCoroutine("WaitForExit");
	}

	private IEnumerator WaitForExit()
	{
		yield return new WaitForSeconds(3f);
		Skip();
	}

	protected override void Deactivate()
	{
		base.Deactivate();

		controller.RequestEnable(this);
	}

	private void OnGUI()
	{
		if ( enabled )
		{
			GUILayout.Label( "CutsceneDebrisBreaks" );
		}
	}

}
