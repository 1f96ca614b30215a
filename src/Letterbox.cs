/*
 * Animates black bars at the top and bottom of the screen so the visible area approaches a 2.33:1
 * frame. A 0–1 amount t controls the bars, and coroutines ease it toward a target. Starting any
 * fade stops the one that is running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Letterbox : MonoBehaviour
{
    public const float ASPECT_RATIO = 2.33f;
    public const float DURATION = 1;
    public void Show()
    {
        Show(DURATION);
    }
    public void Show(float duration)
    {
        StopAllCoroutines();
        StartCoroutine(DoFade(duration, 1f));
    }
    public void Hide()
    {
        Hide(DURATION);
    }
    public void Hide(float duration)
    {
        StopAllCoroutines();
        StartCoroutine(DoFade(duration, 0f));
    }
    public void Fade(float duration, float destination)
    {
        StopAllCoroutines();
        StartCoroutine(DoFade(duration, destination));
    }
    float t = 0;

    public const int fadeDepth = -900;
    IEnumerator DoFade(float duration, float destination)
    {
        // Duration scales with the distance left to cover: hiding from t = 0.5 with 1 second takes
        // 0.5 seconds.
        duration *= Mathf.Abs(destination - t);
        Timer timer = new Timer(duration, true);
        float start = t;
        while (timer)
        {
            t = Mathf.Lerp(start, destination, timer.progress);
            yield return null;
        }
        t = destination;
    }

    void OnGUI()
    {
        if (t > 0)
        {
            GUI.depth = fadeDepth;
            // At 1920×1080 the target height is about 824, so each bar is about 128 × t pixels
            // tall.
            float height = (Screen.width / ASPECT_RATIO);
            float perHeight = ((Screen.height - height) / 2f) * t;
            GUI.color = Color.black;
            Rect r = new Rect(0, 0, Screen.width, perHeight);
            GUI.DrawTexture(r, Imaging.blankTexture);
            r = new Rect(0, Screen.height - perHeight, Screen.width, perHeight);
            GUI.DrawTexture(r, Imaging.blankTexture);
        }
    }
}
