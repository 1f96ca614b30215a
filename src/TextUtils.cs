/*
 * Draws IMGUI labels, buttons and toggles whose font size is scaled by screen width, and by a
 * further 0.9 for Thai, by overwriting the passed GUIStyle's fontSize for the draw and restoring
 * it afterwards, so callers can share one style. Buttons and toggles detect clicks themselves by
 * testing the mouse, flipped into GUI coordinates, against a click rectangle on mouse-up, and draw
 * only during Repaint. Convenience overloads forward to the full Button, Toggle and
 * LabelWithShadow versions, and shadowed text stacks several faint black copies behind the label.
 */
using UnityEngine;

public static class TextUtils
{
	private const float THAI_MULTIPLIER = 0.9f;

	/// <summary>
	/// Offsets are fractions of the scaled font size; LabelWithShadow multiplies each one by
	/// fontSize and distanceMultiplier before shifting a copy.
	/// </summary>
	private static Vector2[] shadowOffsets = new Vector2[5]
	{
		new Vector2(0.05f, 0.07f),
		new Vector2(0f, 0.07f),
		new Vector2(0.03f, 0.03f),
		new Vector2(0.05f, 0.05f),
		new Vector2(0.05f, 0.07f)
	};

	private static Material _overlayMat = null;

	/// <summary>
	/// Возвращает множитель масштабирования текста в зависимости от текущей ширины экрана
	/// </summary>
	public static float textScaleFactor
	{
		get
		{
			// Linear in width relative to 1024: a 1280-wide screen gives 1.25 and a 768-wide
			// screen gives 0.75.
			float scale = Screen.width / 1024f;
			if (scale > 1f)
			{
				scale = 1f + (scale - 1f);
			}
			return scale;
		}
	}

	public static Vector2 guiMousePos
	{
		get
		{
			// Input reports y from the bottom of the screen, while GUI rects measure y from the
			// top, so y is flipped against Screen.height.
			return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		}
	}

	public static void Label(Rect rect, string text, GUIStyle guiStyle, float additionalFontScalingFactor = 1f)
	{
		if (GameLocalizer.Locale.usedLocale.language == GameLocalizer.Language.Thai)
		{
			additionalFontScalingFactor *= THAI_MULTIPLIER;
		}
		// The style is mutated in place, so the original size must be restored after drawing or
		// every later call would compound the scaling.
		int fontSize = guiStyle.fontSize;
		guiStyle.fontSize = Mathf.RoundToInt(fontSize * textScaleFactor * additionalFontScalingFactor);
		GUI.Label(rect, text, guiStyle);
		guiStyle.fontSize = fontSize;
	}

	public static bool Button(Rect rect, string text, GUIStyle guiStyle, float additionalFontScalingFactor = 1f)
	{
		return Button(rect, rect, text, guiStyle, additionalFontScalingFactor);
	}

	public static bool Button(Rect rect, string text, GUIStyle guiStyle, Vector2 interactScale, float additionalFontScalingFactor = 1f)
	{
		// The visible rect stays as given, and only the area that reacts to the mouse comes from
		// Math.ScaleRect with interactScale.
		return Button(rect, Math.ScaleRect(rect, interactScale), text, guiStyle, additionalFontScalingFactor);
	}
	public static bool Button(Rect rect, Rect clickRect, string text, GUIStyle guiStyle, float additionalFontScalingFactor = 1f)
	{
		if (GameLocalizer.Locale.usedLocale.language == GameLocalizer.Language.Thai)
		{
			additionalFontScalingFactor *= THAI_MULTIPLIER;
		}
		int fontSize = guiStyle.fontSize;
		guiStyle.fontSize = Mathf.RoundToInt(fontSize * textScaleFactor * additionalFontScalingFactor);
		// This is the same flipped mouse position as guiMousePos, tested against clickRect rather
		// than the drawn rect.
		bool mouseOver = clickRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		bool isActive = mouseOver && Input.GetKey(KeyCode.Mouse0);
		// A click counts only on the frame the left button is released inside clickRect, and only
		// while the current event is MouseUp or already Used.
		bool clicked = mouseOver && Input.GetKeyUp(KeyCode.Mouse0) && (Event.current.type == EventType.Used || Event.current.type == EventType.MouseUp);
		if (Event.current.type == EventType.Repaint)
		{
			guiStyle.Draw(rect, text, isActive, clicked, false, false);
		}
		guiStyle.fontSize = fontSize;
		if (clicked)
		{
			// The click sound plays only on a registered click, and it is skipped when no object
			// with that tag provides a SoundEffectsManager.
			SoundEffectsManager soundEffects = Hierarchy.GetComponentWithTag<SoundEffectsManager>("SoundEffectsManager");
			if (soundEffects)
			{
				soundEffects.PlayButton();
			}
		}
		return clicked;
	}

	public static bool Toggle(Rect rect, bool on, string text, GUIStyle guiStyle, Vector2 interactScale, float additionalFontScalingFactor = 1f)
	{
		return Toggle(rect, Math.ScaleRect(rect, interactScale), on, text, guiStyle, additionalFontScalingFactor);
	}

	public static bool Toggle(Rect rect, Rect clickRect, bool on, string text, GUIStyle guiStyle, float additionalFontScalingFactor = 1f)
	{
		if (GameLocalizer.Locale.usedLocale.language == GameLocalizer.Language.Thai)
		{
			additionalFontScalingFactor *= THAI_MULTIPLIER;
		}
		int fontSize = guiStyle.fontSize;
		guiStyle.fontSize = Mathf.RoundToInt(fontSize * textScaleFactor * additionalFontScalingFactor);
		bool mouseOver = clickRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		bool isActive = mouseOver && Input.GetKey(KeyCode.Mouse0);
		bool clicked = mouseOver && Input.GetKeyUp(KeyCode.Mouse0) && (Event.current.type == EventType.Used || Event.current.type == EventType.MouseUp);
		if (Event.current.type == EventType.Repaint)
		{
			guiStyle.Draw(rect, text, isActive, clicked, on, false);
		}
		guiStyle.fontSize = fontSize;
		// Returns the inverted state on the release frame and the unchanged state otherwise, so
		// callers store the result back into their flag.
		return !clicked ? on : !on;
	}

	private static Material overlayMat
	{
		get
		{
			if (_overlayMat == null)
			{
				// Built once on first access and cached in the static field for later calls.
				_overlayMat = new Material("Shader \"Hidden/Overlay\"\n\t\t\t\t\t{\n\t\t\t\t\t\tProperties \n\t\t\t\t\t\t{ \n\t\t\t\t\t\t\t_MainTex (\"Tex\", 2D) = \"white\" {}\n\t\t\t\t\t\t}\n\t\t\t\t\t\tSubShader\n\t\t\t\t\t\t{\n\t\t\t\t\t\t\tTags {\"Queue\"=\"Transparent\" \"RenderType\"=\"Transparent\"}\n\t\t\t\t\t\t\tZWrite Off\n\t\t\t\t\t\t\tZTest Always\n\t\t\t\t\t\t\t\n\t\t\t\t\t\t\tBlend DstColor Zero\n\t\t\t\t\t\t\tPass \n\t\t\t\t\t\t\t{\n\t\t\t\t\t\t\t\tLighting Off\n\t\t\t\t\t\t\t\tSetTexture [_MainTex] { combine texture }\n\t\t\t\t\t\t\t}\n\t\t\t\t\t\t}\n\t\t\t\t\t}");
			}
			return _overlayMat;
		}
	}
	public static void LabelWithOverlay(Rect rect, string text, GUIStyle style, Texture2D overlay, float additionalFontScalingFactor = 1f)
	{
		// Nothing is drawn outside Repaint.
		if (Event.current.type != EventType.Repaint)
		{
			return;
		}
		// The rect grows by 20% of its height above and below, for example height 50 gives d = 10,
		// so y moves up 10 and the height becomes 70.
		float d = rect.height * 0.2f;
		rect = new Rect(rect.x, rect.y - d, rect.width, rect.height + d * 2.0f);
		Label(rect, text, style, additionalFontScalingFactor);
	}

	public static void LabelWithShadow(Rect rect, string text, GUIStyleAsset guiStyle)
	{
		LabelWithShadow(rect, text, guiStyle.guiStyle);
	}

	public static void LabelWithShadow(Rect rect, string text, GUIStyle guiStyle)
	{
		LabelWithShadow(rect, text, guiStyle, 1f);
	}

	public static void LabelWithShadow(Rect rect, string text, GUIStyle guiStyle, float distanceMultiplier)
	{
		Color color = GUI.color;
		float shadowAlpha = 0.9f;
		float fontScale = 1f;
		if (GameLocalizer.Locale.usedLocale.language == GameLocalizer.Language.Thai)
		{
			fontScale *= THAI_MULTIPLIER;
		}
		// The shadow alpha is split across the copies, so five overlapping copies add up to
		// roughly 0.9 of the current GUI alpha.
		GUI.color = new Color(0f, 0f, 0f, color.a * (shadowAlpha / shadowOffsets.Length));
		int fontSize = guiStyle.fontSize;
		guiStyle.fontSize = Mathf.RoundToInt(fontSize * textScaleFactor * fontScale);
		foreach (Vector2 offset in shadowOffsets)
		{
			// With a scaled fontSize of 20, the offset (0.05, 0.07) shifts this copy by (1, 1.4)
			// pixels.
			GUI.Label(Math.MoveRect(rect, offset * guiStyle.fontSize * distanceMultiplier), text, guiStyle);
		}
		GUI.color = color;
		GUI.Label(rect, text, guiStyle);
		guiStyle.fontSize = fontSize;
	}

	public static void LabelWithOutline(Rect rect, string text, GUIStyle guiStyle, Color outlineColor)
	{
		Color color = GUI.color;
		GUI.color = outlineColor;
		// Draws the text at the eight one-pixel neighbour positions in outlineColor, then at the
		// centre in the caller's colour.
		for (int i = -1; i < 2; i++)
		{
			for (int j = -1; j < 2; j++)
			{
				if (j != 0 || i != 0)
				{
					Rect position = new Rect(rect.x + i, rect.y + j, rect.width, rect.height);
					Math.MoveRect(position, Vector2.one);
					GUI.Label(position, text, guiStyle);
				}
			}
		}
		GUI.color = color;
		GUI.Label(rect, text, guiStyle);
	}
}
