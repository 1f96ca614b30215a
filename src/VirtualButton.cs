/*
 * Reports whether any current touch falls inside the HUD rectangle for elementId. The touch y is
 * flipped to count from the top of the screen before the test, and a disabled component always
 * reports false.
 */
using UnityEngine;

public class VirtualButton : MonoBehaviour
{
	public GUILink_hud elementId;

	public Rect screenRectangle
	{
		get
		{
			return GUIMaster.Get(elementId);
		}
	}

	public bool pressed
	{
		get
		{
			if (!enabled)
			{
				return false;
			}

			foreach (var touch in Input.touches)
			{
				var touchPos = touch.position;
				touchPos.y = Screen.height - touchPos.y;
				if (screenRectangle.Contains(touchPos))
				{
					return true;
				}
			}
			return false;
		}
	}

	private void Start()
	{
	}
}
