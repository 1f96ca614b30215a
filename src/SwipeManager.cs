/*
 * Turns presses of the pointer into swipes: a press starts a SwipeHandle at the pointer's GUI
 * position (origin top left) and tells onSwipeDetected; while held its lastPosition follows the
 * pointer; the release ends it. A handle is true while its swipe goes on.
 */
using System;
using UnityEngine;

public class SwipeManager : MonoBehaviour
{
	public class SwipeHandle
	{
		public Vector2 firstPosition;
		public Vector2 lastPosition;
		internal bool active = true;

		public static implicit operator bool(SwipeHandle swipe)
		{
			return swipe != null && swipe.active;
		}
	}

	public event Action<SwipeHandle> onSwipeDetected = s => {};

	private SwipeHandle current;

	private static Vector2 pointer
	{
		get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); }
	}

	private void Update()
	{
		if(current != null)
		{
			current.lastPosition = pointer;
			if(!Input.GetMouseButton(0))
			{
				current.active = false;
				current = null;
			}
		}
		if(current == null && Input.GetMouseButtonDown(0))
		{
			current = new SwipeHandle { firstPosition = pointer, lastPosition = pointer };
			onSwipeDetected(current);
		}
	}
}
