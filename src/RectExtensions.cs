using UnityEngine;

public static class RectExtensions
{
	/// <summary>
	/// Places the rect inside the container at the given anchor, keeping its size.
	/// </summary>
	public static Rect Align(this Rect r, Rect container, TextAnchor alignment)
	{
		int column = (int)alignment % 3, row = (int)alignment / 3;
		r.x = container.x + (container.width - r.width) * column * 0.5f;
		r.y = container.y + (container.height - r.height) * row * 0.5f;
		return r;
	}
}
