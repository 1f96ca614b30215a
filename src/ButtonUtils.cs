/*
 * Draws IMGUI text with a grey drop shadow and builds clickable text buttons on top of it,
 * scaling, rotating and fading around the rect's centre. Both public draw methods save GUI.matrix
 * and GUI.color, change them, and restore them before returning. They also change the caller's
 * GUIStyle in place while drawing and put each changed field back afterwards.
 */
using UnityEngine;

public static class ButtonUtils
{
    /// <summary>
    /// Shadow offset in pixels, which is (1, 1) while the scale factor below stays at 1.
    /// </summary>
    private static Vector2 dropShadowOffset
    {
        get { return new Vector2(1f, 1f) * textScaleFactor; }
    }

    private static Color dropShadowColor
    {
        get { return new Color(0.3f, 0.3f, 0.3f, 1f); }
    }

    private static float textScaleFactor
    {
        get
        {
            return 1f;
        }
    }

    /// <summary>
    /// An alpha of 0 returns before any GUI state is touched. Otherwise the text is drawn twice:
    /// first in dark grey at contentOffset plus the shadow offset, then in the style's own colour
    /// at the original offset on top.
    /// </summary>
    public static void Label(Rect rect, string label, GUIStyle style, float scale = 1, float alpha = 1, float rotation = 0)
    {
        if (alpha == 0)
            return;
        var m = GUI.matrix;
        GUIUtility.ScaleAroundPivot(new Vector2(scale, scale), rect.Center());
        GUIUtility.RotateAroundPivot(rotation, rect.Center());
        var c = GUI.color;
        GUI.color = new Color(c.r, c.g, c.b, c.a * alpha);

        var size = style.fontSize;
        style.fontSize = Mathf.FloorToInt(size * textScaleFactor);

        var offset = style.contentOffset;
        var color = style.normal.textColor;
        style.contentOffset = offset + dropShadowOffset;
        style.normal.textColor = dropShadowColor;
        GUI.Label(rect, label, style);

        style.contentOffset = offset * textScaleFactor;
        style.normal.textColor = color;
        GUI.Label(rect, label, style);

        style.fontSize = size;
        style.contentOffset = offset;
        GUI.matrix = m;
        GUI.color = c;
    }

    public static bool Button(Rect rect, string label, GUIStyle style, float scale = 1, float alpha = 1, AudioAsset clickSound = null, float rotation = 0)
    {
        return Button(rect, rect, label, style, scale, alpha, clickSound, rotation);
    }
    /// <summary>
    /// Returns true only when the mouse is over clickArea, the left button went down this frame,
    /// and the current event is MouseDown or Repaint. A scale or alpha of 0 draws nothing and
    /// returns false.
    /// </summary>
    public static bool Button(Rect rect, Rect clickArea, string label, GUIStyle style, float scale = 1, float alpha = 1, AudioAsset clickSound = null, float rotation = 0)
    {
        if (scale == 0 || alpha == 0)
            return false;
        var m = GUI.matrix;
        GUIUtility.ScaleAroundPivot(new Vector2(scale, scale), rect.Center());
        GUIUtility.RotateAroundPivot(rotation, rect.Center());
        var c = GUI.color;
        GUI.color = new Color(c.r, c.g, c.b, c.a * alpha);

        // Input.mousePosition counts y from the bottom of the screen while GUI rects count from
        // the top, so y is flipped. The test uses raw screen coordinates, not the scale or
        // rotation just applied to the matrix.
        bool mouseOver = clickArea.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
        bool hover = mouseOver;
        bool pressed = mouseOver && Input.GetKeyDown(KeyCode.Mouse0) && (Event.current.type == EventType.MouseDown || Event.current.type == EventType.Repaint);
        if (pressed && clickSound != null)
            AudioPlayer.Blast(clickSound, Vector3.zero);

        var b = style.normal.background;
        var t = style.normal.textColor;
        if (hover)
        {
            style.normal.background = style.hover.background;
            style.normal.textColor = style.hover.textColor;
        }

        // Label is called with its default scale and alpha because the matrix and colour already
        // carry them; passing them again would apply them twice.
        Label(rect, label, style);
        style.normal.background = b;
        style.normal.textColor = t;

        GUI.matrix = m;
        GUI.color = c;
        return pressed;
    }


}
