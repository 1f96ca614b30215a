/*
 * Converts a percentage of the current screen width or height into pixels and wraps the result as
 * GUILayout size options, either one at a time or as a width and height pair.
 */
using UnityEngine;

public class CustomGUIScale
{
    public static GUILayoutOption Width(float perc)
    {
        return GUILayout.Width(WidthValue(perc));
    }

    public static GUILayoutOption Height(float perc)
    {
        return GUILayout.Height(HeightValue(perc));
    }

    public static float WidthValue(float perc)
    {
        // For example, on a 1920-pixel-wide screen a perc of 25 gives 1920 / 100f * 25 = 480; the
        // 100f keeps the division in floating point.
        return Screen.width / 100f * perc;
    }

    public static float HeightValue(float perc)
    {
        return Screen.height / 100f * perc;
    }

    public static GUILayoutOption[] Size(float percWidth, float percHeight)
    {
        return new GUILayoutOption[2]
        {
            Width(percWidth),
            Height(percHeight)
        };
    }
}
