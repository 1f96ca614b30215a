/*
 * Plays the out-of-oxygen failure sequence from a plain class. The constructor disables the
 * player's input and starts two coroutines through StickyCoroutineRunner. One keeps the camera
 * aimed at the player. The other plays the death animation, asks whether to retry, and then sets
 * completed, which ends the camera loop and gives control back to the camera script. It then
 * either restarts through a screen event or returns to the main menu.
 */
using UnityEngine;

public class Phase_3_5_Cutscene
{
	public bool	completed = false;
	public float cutsceneTime = 5.0f;
	public float minSqrDistanceToPlayer1 = 3.0f;


	public Phase_3_5_Cutscene(GameObject player1, CameraControl currentCameraScript, string phase, string deathAnimation)
	{
		var input = player1.GetComponentInChildren<AstronautInputController>();
		if(input != null)
			input.enabled = false;

		StickyCoroutineRunner.StartStickyCoroutine(CutsceneCo(player1, currentCameraScript,phase));
		StickyCoroutineRunner.StartStickyCoroutine(DoResultScreen(phase, player1, deathAnimation));
	}
	
	private System.Collections.IEnumerator CutsceneCo(GameObject _player1, CameraControl _currentCameraScript, string phase)
	{
		_currentCameraScript.updateAutomatically = false;
		
		GameObject _camera = _currentCameraScript.GetComponentInChildren<Camera>().gameObject;
		float		currentTime = Time.time;

		completed = false;

		while(!completed)
		{
			Vector3 toCamera = _camera.transform.position - _player1.transform.position;
			float sqrDistance = toCamera.sqrMagnitude;

			// The limit is compared with the squared distance but the push treats it as a length.
			// For example, a camera 1 unit away (squared 1, below 3) is moved 3 units further out
			// along the same line and ends 4 units away.
			if(sqrDistance < minSqrDistanceToPlayer1)
			{
				_camera.transform.position = toCamera.normalized * minSqrDistanceToPlayer1 + _camera.transform.position;
			}
			_camera.transform.LookAt(_player1.transform.position);

			currentTime += Time.deltaTime;
			yield return null;
		}

		_currentCameraScript.updateAutomatically = true;
	}
	
	private System.Collections.IEnumerator DoResultScreen(string phase, GameObject _player1, string deathAnimation)
	{
		var anim = _player1.GetComponentInChildren<Animation>();
		if (anim[deathAnimation] != null)
		{
			anim[deathAnimation].normalizedTime = 0;
			anim.CrossFade(deathAnimation, 3);
		}
		else
		{
			Debug.LogWarning("Did not find death animation: " +deathAnimation);
		}

		// The retry prompt appears 2 seconds into the 3-second death crossfade.
		yield return new WaitForSeconds(2.0f);
		
		Notifiers.RetryResult result;
		yield return Hierarchy.GetComponentWithTag<Notifiers>("Notifiers").RetryQuery(Localization.Translate("out_of_oxygen_hint"), out result);

		completed = true;
		if(result.retry)
		{
			var manager = Hierarchy.GetComponentWithTag<ScreenManager>("SpaghettiRoot");
			// A retry is sent as an OutOfOxygen event to the first current screen of the root
			// screen manager.
			manager.currentScreens[0].SendEvent("OutOfOxygen");
		}
		else
		{
			// The fade covers the screen before MainMenu loads and is released 0.3 seconds after
			// the load call.
			var midFade = FadeManager.RequestFade(Color.black, 0.5f);
			yield return midFade.WaitforFadeIn();
			Application.LoadLevel("MainMenu");
			yield return new WaitForSeconds(0.3f);
			midFade.Release(0.5f);
		}
	}
}
