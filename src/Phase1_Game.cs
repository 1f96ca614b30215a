/*
 * Runs the buckle-release minigame: a box follows the astronaut's buckle on screen, and the player
 * must drag a slider to the right end of it three times within 10 seconds in total. PlayGame sizes
 * the GUI, starts UpdateBucklePos to move the box and slider every frame, and returns MonitorState
 * for the caller to wait on. gameState ends as Success or Fail. Swipes from SwipeManager that
 * start on the slider run HandleSwipe, which lets the player hold the slider. Each full drag
 * except the last plays a fumble animation.
 */
using UnityEngine;
using System.Collections;

public class Phase1_Game : MonoBehaviour
{
	public enum GameState
	{
		Pending, Busy, Success, Fail
	}

	/// <summary>
	/// Limit for all three drags together, not per drag.
	/// </summary>
	private const float MAX_DURATION = 10f;
	
	protected Camera _mainCam;
	protected Camera mainCam 
	{
		get 
		{
			if(_mainCam == null)
			{
				_mainCam = Hierarchy.GetComponentWithTag<CameraControl>("CameraControl").mainCamera;
			}
			return _mainCam;
		}
	}

	private AstronautBeltAnimation _playerAnim;
	private AstronautBeltAnimation playerAnim
	{
		get 
		{
			if(_playerAnim == null)
			{
				_playerAnim = characterStateManager.currentCharacter.GetComponentInChildren<AstronautBeltAnimation>();
			}
			return _playerAnim;
		}
	}
	
	public CharacterStateManager characterStateManager;
	public Transform bucklePosition { get; private set; }
		
	private SwipeManager _swipeManager;
	private SwipeManager swipeManager
	{
		get 
		{
			if(_swipeManager == null)
			{
				_swipeManager = Hierarchy.GetComponentWithTag<SwipeManager>("SwipeManager");
			}
			return _swipeManager;
		}
	}

	public string clip_idle = "ArmsMoving";
	public string clip_idle_controlled = "ArmsMoving_Lower";
	public string clip_buckle_fiddle = "BeltFiddling";
	public string clip_buckle_release_fail = "BeltFiddlingMistake";
	
	private Rect buttonRect = new Rect(0,0,350,150);
	private float sliderWidth = 80;
	private float sliderHeight = 50;
	
	private SwipeManager.SwipeHandle currentSwipe;
	private Vector2 swipeOffset = Vector2.zero;
	
	private Rect scaleRect;
	private Rect slider;
	
	public GameState gameState { get; protected set; }

	private int requiredTries = 3;
	private bool drawGUI = true;
	
	private float dragPos = 0f;
	private float score = 0f;
	private int tries = 0;
	
	public Coroutine PlayGame()
	{
		playerAnim.Blend(clip_idle, 1f, 0.2f);

		LimbLookup limbLookup = characterStateManager.currentCharacter.GetComponentInChildren<LimbLookup>();
		bucklePosition = limbLookup.GetLimb("BucklePosition");
		
		// now the screen is loaded, recalculate the sizes.
		buttonRect.width = Screen.width * 0.4f;
		buttonRect.height = Screen.height * 0.25f;
		sliderHeight = Screen.height * 0.1f;
		sliderWidth = buttonRect.width * 0.2f;

		drawGUI = true;
		tries = 0;
		gameState = GameState.Busy;
		currentSwipe = null;
		StartCoroutine("UpdateBucklePos");
		return StartCoroutine("MonitorState");
	}

	private void OnSwipeDetected(SwipeManager.SwipeHandle swipe)
	{
		// Only one drag at a time, and only when it starts on the slider itself.
		if(currentSwipe != null) return;
		if(!slider.Contains(swipe.firstPosition)) return;

		StartCoroutine("HandleSwipe", swipe);
	}

	private IEnumerator HandleSwipe(SwipeManager.SwipeHandle swipe)
	{
		currentSwipe = swipe;
		// Keeps the grab point's offset from the slider's left edge so the slider does not jump
		// under the finger.
		swipeOffset = swipe.firstPosition - new Vector2(slider.x, slider.y);
		
		playerAnim.Blend(clip_buckle_fiddle, 1f, 0.15f);

		// The grip lasts while the swipe is active and stays inside the box; leaving the box lets
		// go.
		while(swipe && buttonRect.Contains(swipe.lastPosition))
		{
			yield return null;
		}

		playerAnim.Blend(clip_buckle_fiddle, 0f, 0.5f);
		playerAnim.CrossFade(clip_idle_controlled, 0.2f);

		currentSwipe = null;
	}

	private IEnumerator MonitorState()
	{
		swipeManager.onSwipeDetected += OnSwipeDetected;

		Timer alive = new Timer(MAX_DURATION);
		// Each pass waits for one full drag (score 1) or for the timer to run out.
		while(tries < requiredTries && alive)
		{
			while(score < 1f && alive)
			{
				yield return null;
			}

			// Stopping HandleSwipe skips its own reset, so currentSwipe is cleared here; the GUI
			// stays hidden while the fumble clip plays.
			StopCoroutine("HandleSwipe");
			drawGUI = false;
			currentSwipe = null;
			score = 0f;

			if(alive == false)
			{
				break;
			}

			tries++;
			// The third full drag plays no fumble and ends the loop.
			if(tries < requiredTries)
			{
				yield return StartCoroutine("FumbleFail");
			}
			drawGUI = true;
		}
		
		StopCoroutine("UpdateBucklePos");
		yield return new WaitForSeconds(0.2f);

		// Success needs all three drags done before the 10 s run out.
		if(tries == requiredTries)
		{
			gameState = GameState.Success;
		}
		else
		{
			gameState = GameState.Fail;
		}
		
		swipeManager.onSwipeDetected -= OnSwipeDetected;
	}

	private IEnumerator FumbleFail()
	{
		string failClip = clip_buckle_release_fail;
		playerAnim.Rewind(failClip);
		playerAnim.CrossFade(failClip, 0.1f);
		
		while(playerAnim.IsPlaying(failClip))
		{
			yield return null;
		}

		playerAnim.Blend(failClip, 0f, 0.2f);
		playerAnim.CrossFade(clip_idle_controlled, 0.2f);
	}


	private IEnumerator UpdateBucklePos()
	{
		while(true)
		{
			Vector3 screenPos = mainCam.WorldToScreenPoint(bucklePosition.position);
			Rect newRect = new Rect(
				(screenPos.x - buttonRect.width/2),
				Screen.height - screenPos.y - buttonRect.height/2,
				buttonRect.width, buttonRect.height);
			
			// WorldToScreenPoint has y up while GUI rects have y down, hence the flip above. The
			// box is blended toward the buckle by Time.deltaTime*15, about 0.25 at 60 fps.
			buttonRect = Math.Lerp(buttonRect, newRect, Time.deltaTime*15f);

			float margin = 10f;
			// The track is inset by margin on both sides and centred vertically in the box.
			scaleRect = new Rect(
				buttonRect.x + margin,  
				buttonRect.y + (buttonRect.height - sliderHeight) /2,
				buttonRect.width-(margin*2f),
				sliderHeight);
			
			float minPos = scaleRect.x;
			// This is the range of the slider's left edge, so its right edge stops at the track
			// end; slider.width comes from the previous frame.
			float maxPos = scaleRect.x + (scaleRect.width - slider.width);
			
			if(currentSwipe != null)
			{
				dragPos = currentSwipe.lastPosition.x - swipeOffset.x;
			}
			else if(gameState == GameState.Busy)
			{
				// When not held, the slider moves left at three track lengths per second, so from
				// the far right it is back at the start in a third of a second.
				dragPos -= (maxPos-minPos) * Time.deltaTime * 3;
			}
			
			dragPos = Mathf.Clamp(dragPos, minPos, maxPos);

			if(currentSwipe != null)
			{
				// Score is the slider's fraction of travel: min 100, max 600 and dragPos 350 give
				// 0.5. It changes only while the slider is held, so a release keeps the last
				// value.
				score =  (dragPos - minPos) / (maxPos - minPos);
			}
			
			score = Mathf.Clamp(score, 0, 1);
			
			slider = new Rect(dragPos, scaleRect.y, sliderWidth, sliderHeight);
			yield return new WaitForEndOfFrame();
		}
	}

	
	private void OnGUI()
	{
		if(gameState != GameState.Busy) return;
		if(!drawGUI) return;
		
		Color prev = GUI.color;
		// Green while held or at full score, red otherwise. The button's label shows the score and
		// its click result is unused, since input comes from swipes.
		Color col = currentSwipe != null || score == 1 ? Color.green : Color.red;

		GUI.color = col;
		GUI.Box(buttonRect, string.Empty);
		GUI.Box(scaleRect, string.Empty);
		GUI.Button(slider, score.ToString("#0.000"));
		GUI.color = prev;
	}
}
