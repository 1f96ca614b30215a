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

	public static Vector2 Center(this Rect r)
	{
		return new Vector2(r.x + r.width * 0.5f, r.y + r.height * 0.5f);
	}

	/// <summary>
	/// The corner with the smallest x and y.
	/// </summary>
	public static Vector2 Min(this Rect r)
	{
		return new Vector2(r.xMin, r.yMin);
	}
}
