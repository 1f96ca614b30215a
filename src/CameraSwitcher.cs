/*
 * Switches the view between first and third person. It follows the settings screen's camera
 * preference unless a view has been forced, and it toggles the matching model objects and hands
 * the matching CameraScript to the camera control by hard cut or cross-fade. The settings event is
 * subscribed in Start and unsubscribed in OnDestroy, and it only takes effect between
 * ActivateCamera and DeactivateCamera.
 */
using UnityEngine;

public class CameraSwitcher : MonoBehaviour
{
	public CameraScript FirstPersonCameraScript;
	public CameraScript ThirdPersonCameraScript;
	
	public GameObject[] FirstPersonCameraModels;
	public GameObject[] ThirdPersonCameraModels;
	
	public GameObject firstPersonCameraObject;
	public AnimationClip headBobAnimation;
	
	public enum ViewState
	{
		None,
		FirstPerson,
		ThirdPerson
	}
	
	private ViewState forcedViewState = ViewState.None;
	
	private CameraControl _ctrl;
	
	/// <summary>
	/// The camera control is looked up by tag on first use and then cached.
	/// </summary>
	private CameraControl ctrl
	{
		get
		{
			if(_ctrl == null)
				_ctrl = Hierarchy.GetComponentWithTag<CameraControl>("CameraControl");
			
			return _ctrl;
		}
	}
	
	private bool isActive;
	
	/// <summary>
	/// Forcing one view blocks the other. Forcing None allows both.
	/// </summary>
	private bool allowFirstPerson { get { return forcedViewState != ViewState.ThirdPerson; } }
	private bool allowThirdPerson { get { return forcedViewState != ViewState.FirstPerson; } }
	
	void Start()
	{
		VideoSettingsScreen.CameraViewChanged += CameraViewChanged;
	}
	
	private void CameraViewChanged(bool firstPerson)
	{
		// The && binds first, so a forced first-person view wins even when the setting asks for
		// third person.
		if (isActive)
		{
			// Hack if it opens in an illegal state, just change state
			if (firstPerson && allowFirstPerson || !allowThirdPerson)
				ActivateFirstPerson();
			else
				ActivateThirdPerson();
		}
	}
	
	public void ActivateCamera(float duration = 0)
	{
		// Follows the same rule as the settings handler, using the stored preference.
		if (VideoSettingsScreen.isFirstCameraOn && allowFirstPerson || !allowThirdPerson)
			ActivateFirstPerson(duration);
		else
			ActivateThirdPerson(duration);

		isActive = true;
	}

	public void DeactivateCamera()
	{
		isActive = false;

		// None falls to the default branch, which enables the third-person objects.
		ActivateCameraView(ViewState.None);
	}

	private void ActivateCameraView(ViewState state)
	{
		ActivateGameObjects(state);
	}

	private void ActivateFirstPerson(float duration = 0)
	{
		ActivateGameObjects(ViewState.FirstPerson);

		// A duration of 0 cuts immediately. Any other value cross-fades over that many seconds.
		if (duration == 0)
		{
			ctrl.HardCut(FirstPersonCameraScript);
		} else {
			ctrl.CrossFade(FirstPersonCameraScript, duration);
		}
	}

	private void ActivateThirdPerson(float duration = 0)
	{
		ActivateGameObjects(ViewState.ThirdPerson);

		if (duration == 0)
		{
			ctrl.HardCut(ThirdPersonCameraScript);
		} else {
			ctrl.CrossFade(ThirdPersonCameraScript, duration);
		}
	}

	private void ActivateGameObjects(ViewState state)
	{
		switch(state)
		{
			case ViewState.FirstPerson:
				ActivateFirstPersonGameObjects(true);
				ActivateThirdPersonGameObjects(false);
				break;
			case ViewState.ThirdPerson:
			default:
				ActivateFirstPersonGameObjects(false);
				ActivateThirdPersonGameObjects(true);
				break;
		}
	}
	
	private void ActivateFirstPersonGameObjects(bool enable)
	{
		for (var i = 0; i < FirstPersonCameraModels.Length; i++)
			FirstPersonCameraModels[i].SetActive(enable);
		
		if(enable)
		{
			Animation anim = firstPersonCameraObject.GetComponent<Animation>();
		
			if(anim == null)
				anim = firstPersonCameraObject.AddComponent<Animation>();
			
			// Registers the head-bob clip on the first-person camera, adding an Animation
			// component first if there is none, and plays it each time first person is activated.
			anim.AddClip(headBobAnimation, "headBobAnimation");
			anim.Play("headBobAnimation");
		}
	}
	
	private void ActivateThirdPersonGameObjects(bool enable)
	{
		for (var i = 0; i < ThirdPersonCameraModels.Length; i++)
			ThirdPersonCameraModels[i].SetActive(enable);
	}

	/// <summary>
	/// Only stores the restriction. It applies at the next activation or settings change.
	/// </summary>
	public void ForceCameraView(ViewState forceState) {
		this.forcedViewState = forceState;
	}
	
	void OnDestroy()
	{
		VideoSettingsScreen.CameraViewChanged -= CameraViewChanged;
	}
}
