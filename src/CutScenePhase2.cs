/*
 * On activation, cuts the camera to the assigned parented position, waits two seconds and sends
 * "Next".
 */
using UnityEngine;
using System.Collections;

public class CutScenePhase2 : InterfaceScreen {
	public CameraParentedPosition cameraScript;
	public CharacterStateManager characterStateManager;
	
	private CameraControl _camControl;
	/// <summary>
	/// The tagged camera controller is looked up on first use and cached.
	/// </summary>
	private CameraControl camControl { get { return _camControl ?? (_camControl = Hierarchy.GetComponentWithTag<CameraControl>("CameraControl")); } }
	
	protected override void Activate() {
		base.Activate ();
		Debug.Log("Activate in CutScenePhase2");
		// Stopping first means a second activation restarts the two-second wait instead of running
		// two waits side by side.
		StopCoroutine("Run");
		StartCoroutine("Run");
	}
	
	private IEnumerator Run() {
		camControl.HardCut(cameraScript);
		yield return new WaitForSeconds(2f);
		SendEvent("Next");
	}
}
