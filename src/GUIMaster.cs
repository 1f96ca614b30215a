/*
 * Looks up the screen rect of each GUIRectangle that a GUICanvas registered under its GUILink enum
 * member. Keys compare enum type and value, so two GUILink enums may share numbers.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GUIMaster
{
	static Dictionary<System.Enum, GUIRectangle> rects = new Dictionary<System.Enum, GUIRectangle>();

	/// <summary>
	/// A later canvas registering the same link replaces the earlier rectangle.
	/// </summary>
	public static void Add(System.Enum link, GUIRectangle rect)
	{
		rects[link] = rect;
	}

	public static Rect Get(System.Enum link)
	{
		return rects[link];
	}
}
