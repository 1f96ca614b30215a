/*
 * Offsets GUI drawing by a vector that moves from offset toward zero. Play maps the from and to
 * fractions onto that line and starts a coroutine that, after delay, eases actual between them.
 * BeginAnimate and EndAnimate must bracket the drawing: one multiplies a translation by actual
 * into GUI.matrix, the other restores the saved matrix.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FlyInAnimation : GUIAnimation
{
    public Vector2 offset;
    public float delay;
    public EasingType easing;

    Vector2 actual;
    Matrix4x4 prev;
    public override void Play(float duration, float from, float to)
    {
        // A fraction of 0 gives the full offset and 1 gives zero, so Play() slides content in to
        // its resting place.
        Vector2 src = Vector2.Lerp(offset, Vector2.zero, from);
        Vector2 target = Vector2.Lerp(offset, Vector2.zero, to);

        actual = src;
        Coroutines.Run(Animate(src, target, duration, EasingFunction.Create(easing), delay));
    }

    IEnumerator Animate(Vector2 src, Vector2 tgt, float duration, EasingFunction ef, float delay)
    {
        yield return new WaitForSeconds(delay);
        Timer timer = new Timer(duration);
        while (timer) {
            float frac = timer.progress;
            if (ef != null) {
                frac = ef.Ease(frac);
            }
            actual = Vector2.Lerp(src, tgt, frac);
            yield return null;
        }
        // Snaps to the exact target once the timer ends.
        actual = tgt;
    }

    public override void Stop()
    {
        throw new Exception("Stop not supported");
    }

    public override void BeginAnimate()
    {
        prev = GUI.matrix;
        GUI.matrix *= Matrix4x4.TRS(actual, Quaternion.identity, Vector3.one);
    }

    public override void EndAnimate()
    {
        GUI.matrix = prev;
    }
}
