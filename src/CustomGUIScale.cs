using UnityEngine;

public class CustomGUIScale
{
    public static GUILayoutOption Width(float perc)
    {
        return GUILayout.Width(CustomGUIScale.WidthValue(perc));
    }

    public static GUILayoutOption Height(float perc)
    {
        return GUILayout.Height(CustomGUIScale.HeightValue(perc));
    }

    public static float WidthValue(float perc)
    {
        return (float) Screen.width / 100f * perc;
    }

    public static float HeightValue(float perc)
    {
        return (float) Screen.height / 100f * perc;
    }

    public static GUILayoutOption[] Size(float percWidth, float percHeight)
    {
        return new GUILayoutOption[2]
        {
            CustomGUIScale.Width(percWidth),
            CustomGUIScale.Height(percHeight)
        };
    }
}
