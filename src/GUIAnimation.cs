/*
 * Base for GUI animations: subclasses implement a ranged Play and the Begin/End pair around
 * drawing; Play() runs 0 to 1 over defaultDuration.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class GUIAnimation
{
    public float speed = 1.0f;
    public float defaultDuration = 0.4f;

    public abstract void Play(float duration, float from, float to);

    public abstract void Stop();

    public void Play()
    {
        Play(defaultDuration, 0, 1);
    }

    public void Play(float duration)
    {
        Play(duration, 0, 1);
    }

    public abstract void BeginAnimate();
    public abstract void EndAnimate();
}
