/*
 * Spins xRotator about its x axis and yRotator about its y axis at xRotation and yRotation degrees
 * per second, and lets swipes change those speeds. Each detected swipe gets its own DoHandle, so
 * overlapping swipes all count.
 */
using UnityEngine;
using System.Collections;

public class SpinnerTEST : MonoBehaviour
{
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

	public Transform xRotator;
	public Transform yRotator;
	
	public float xRotation = 45f;
	public float yRotation = 45f;

	private void Start()
	{
		StartCoroutine("DoRotation");
		swipeManager.onSwipeDetected += HandleSwipe;
	}

	private void HandleSwipe(SwipeManager.SwipeHandle swipe)
	{
		StartCoroutine("DoHandle", swipe);
	}

	/// <summary>
	/// Waits until the swipe ends, then scales its travel by screen size. A swipe covering the full
	/// height in +y lowers xRotation by 15, and a swipe in +x across half the width raises
	/// yRotation by 7.5.
	/// </summary>
	private IEnumerator DoHandle(SwipeManager.SwipeHandle swipe)
	{
		Vector2 firstPos = swipe.firstPosition;

		while(swipe)
		{
			yield return null;
		}
		
		Vector2 lastPos = swipe.lastPosition;
		Vector2 swiped = lastPos - firstPos;

		float xFactor = swiped.y / Screen.height;
		float yFactor = swiped.x / Screen.width;

		xRotation -= xFactor*15f;
		yRotation += yFactor*15f;
	}

	private IEnumerator DoRotation()
	{
		while(true)
		{
			xRotator.Rotate((xRotation * Time.deltaTime), 0f, 0f);
			yRotator.Rotate(0f, yRotation * Time.deltaTime, 0f);
			
			yield return null;
		}
	}
}
