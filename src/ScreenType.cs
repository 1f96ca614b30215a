/*
 * Classifies the display by its physical size. A screen that reports no dpi counts as a tablet-sized
 * one; a diagonal under seven inches is a phone, whose text is drawn larger.
 */
using UnityEngine;

public static class ScreenType
{
	public enum Type
	{
		Phone,
		Tablet
	}

	const float PHONE_MAX_INCHES = 7f;
	const float BASE_DPI = 160f;

	public static Type type
	{
		get
		{
			if (Screen.dpi <= 0)
				return Type.Tablet;
			float inches = Mathf.Sqrt((float)Screen.width * Screen.width + (float)Screen.height * Screen.height) / Screen.dpi;
			return inches < PHONE_MAX_INCHES ? Type.Phone : Type.Tablet;
		}
	}

	public static float fontMultiplier
	{
		get { return type == Type.Phone ? 1.2f : 1f; }
	}

	/// <summary>
	/// Screen density relative to 160 dpi; 1 when the dpi is unknown.
	/// </summary>
	public static float dpiMultiplier
	{
		get { return Screen.dpi > 0 ? Screen.dpi / BASE_DPI : 1f; }
	}
}
