/*
 * Plays the mission-one failure sequence and then offers a retry. Initialize gathers this object's
 * renderers and hides them. Activate logs a failure event, shows the renderers, loads the "No
 * Props" scene, restores the arm pose and starts Run. Run starts Play, waits two seconds, then
 * asks the player to retry and either sends "Retry" or loads the main menu. Play places the Earth,
 * cuts the camera, starts the astronaut and belt clips and the mover scripts, then runs the pans
 * in order. Deactivate stops the clips, the movers and every coroutine, and hides the renderers
 * again.
 */
using UnityEngine;
using System.Collections;

public class Cutscene_Phase1_LOSE : InterfaceScreen {
	protected CameraControl _camControl;
	protected CameraControl camControl { get { return _camControl ?? (_camControl = Hierarchy.GetComponentWithTag<CameraControl>("CameraControl")); } }
	protected SceneManager _sceneManager;
	protected SceneManager sceneManager { get { return _sceneManager ?? (_sceneManager = Hierarchy.GetComponentWithTag<SceneManager>("SceneManager")); } }
	
	/// <summary>
	/// The player's Animation is looked up by tag on first read and cached.
	/// </summary>
	private Animation _playerAnim;
	private Animation playerAnim {
		get {
			if(_playerAnim == null)
				_playerAnim = Hierarchy.GetComponentWithTag<Animation>("Player");
			return _playerAnim;
		}
	}
	
	public Animation cutsceneAnimation;
	public string[] pans;
	
	public Animation beltAnimation;
	public string beltAnim;
	
	public Animation astronautAnimation;
	public string flyawayAnim;
	
	public CameraParentedPosition parentedCamScript;
	public MoveTowards moveScript;
	public RotateAround rotateScript;
	public Transform earthNode;
	
	public Transform canadaArmNodeTransform;
	
	/// <summary>
	/// Filled in Initialize; GetComponentsInChildren also returns renderers on this object itself.
	/// </summary>
	private Renderer[] rennies;
	
	private Vector3 cachedCanadaArmPosition;
	private Quaternion cachedCanadaArmRotation;
	
	protected override void Initialize() {
		base.Initialize();
		rennies = GetComponentsInChildren<Renderer>();
		DeactivateRennies();
	}
	
	protected override void Activate() {
		base.Activate();
		GA.API.Design.NewEvent("Singleplayer_mission1_Failed");
		ActivateRennies();
		sceneManager.Load("No Props");
		
		StartCoroutine("Run");
		
		// The arm's local pose is captured on the first activation, while the cached position is
		// still zero, and is reapplied on every later one. A replay therefore starts from that
		// first pose, but an arm whose real local position is zero is captured again each time.
		if(cachedCanadaArmPosition == Vector3.zero)
		{
			cachedCanadaArmPosition = canadaArmNodeTransform.localPosition;
			cachedCanadaArmRotation = canadaArmNodeTransform.localRotation;
		}
		canadaArmNodeTransform.localPosition = cachedCanadaArmPosition;
		canadaArmNodeTransform.localRotation = cachedCanadaArmRotation;
	}
	
	private IEnumerator Run() {
		StartCoroutine("Play");
		yield return new WaitForSeconds(2f);		// let the cutscene play for a bit before telling them they're a failure, otherwise it's just sad.
		Notifiers.RetryResult result;
		// The player's choice arrives through result and is read only after the yielded query
		// completes.
		yield return Hierarchy.GetComponentWithTag<Notifiers>("Notifiers").RetryQuery(Localization.Translate("detach_failed_message"), out result);
		if(result.retry) SendEvent("Retry");
		else Application.LoadLevel("MainMenu");
	}
	
	private void DeactivateRennies() {
		foreach(Renderer renderer in rennies) renderer.enabled = false;
	}
	
	private void ActivateRennies() {
		foreach(Renderer renderer in rennies) renderer.enabled = true;
	}
	
	private IEnumerator Play() {
		SetEarthPos();
		
		camControl.HardCut(parentedCamScript);
		astronautAnimation.Rewind();
		beltAnimation.Rewind();
		
		astronautAnimation.Play(flyawayAnim);
		beltAnimation.Play(beltAnim);
		
		moveScript.enabled = true;
		rotateScript.enabled = true;
		
		// Each pan starts only once the previous clip's normalized time reaches 1, so the pans
		// play back to back in array order. An empty array ends Play right after setup.
		for(int i=0; i < pans.Length; i++) {
			cutsceneAnimation.Play(pans[i]);
			AnimationState anis = cutsceneAnimation[pans[i]];
			while(anis.normalizedTime < 1f) yield return null;
		}
	}
	
	protected override void Deactivate() {
		base.Deactivate();
		cutsceneAnimation.Stop();
		
		moveScript.enabled = false;
		rotateScript.enabled = false;
		DeactivateRennies();
		// This also ends Run, so a retry answer arriving after deactivation is never acted on.
		StopAllCoroutines();
	}
	
	
	/// <summary>
	/// Copies earthNode's local pose onto the object tagged "Earth".
	/// </summary>
	public void SetEarthPos() {
		Transform earth = Hierarchy.GetComponentWithTag<Transform>("Earth");
		earth.localPosition = earthNode.localPosition;
		earth.localRotation = earthNode.localRotation;
	}
}
