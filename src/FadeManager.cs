/*
 * Draws a full-screen tint over the GUI from a static list of fades. RequestFade adds a fade that
 * rises over t seconds and returns a handle; Release on the handle starts a fade-out from the
 * alpha reached so far. Each OnGUI blends all live fades onto clear in list order, drops expired
 * ones, and disables the component once the result is fully transparent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FadeManager : MonoBehaviour
{
    static FadeManager _instance;

    public class FadeHandle
    {
        InternalFadeHandle fade;
        public FadeHandle(InternalFadeHandle fade)
        {
            this.fade = fade;
        }

        /// <summary>
        /// When the handle is finalized its fade is marked orphan, and GetColor then releases it
        /// over half a second.
        /// </summary>
        ~FadeHandle()
        {
            fade.orphan = true;
        }

        public void Release(float d)
        {
            fade.Release(d);
        }

        public Coroutine WaitforFadeIn()
        {
            return Coroutines.Run(WaitforFadeInImpl());
        }

        public Coroutine WaitforFadeOut()
        {
            return Coroutines.Run(WaitforFadeOutImpl());
        }

        IEnumerator WaitforFadeInImpl()
        {
            while (fade.fadingIn) {
                yield return null;
            }
        }

        IEnumerator WaitforFadeOutImpl()
        {
            while (!fade.expired) {
                yield return null;
            }
        }
    }

    public class InternalFadeHandle
    {
        public InternalFadeHandle(Color c, float duration)
        {
            targetColor = c;
            timer = new Timer(duration, true);
        }

        public bool fadingOut { get; private set; }

        public bool orphan { get; set; }

        public Color color { get { return targetColor; } }
        Color targetColor;

        Timer timer;

        float baseAlpha = 1;

        /// <summary>
        /// Worked example: released at progress 0.6, baseAlpha becomes 0.6, so alpha falls from 0.6
        /// to 0 as the new timer runs.
        /// </summary>
        public float alpha { get { return baseAlpha * Mathf.Clamp01(fadingOut ? 1 - timer.progress : timer.progress); } }

        public void Release(float d)
        {
            orphan = false;
            baseAlpha = Mathf.Clamp01(timer.progress);
            fadingOut = true;
            timer = new Timer(d, true);
        }

        public bool expired { get { return fadingOut && timer.expired; } }

        public bool fadingIn { get { return !fadingOut && !timer.expired; } }
    }

    /// <summary>
    /// Lazily creates a GameObject with this component and keeps it across scene loads.
    /// </summary>
    static FadeManager instance {
        get {
            if (_instance == null) {
                GameObject go = new GameObject("FadeManager");
                _instance = go.AddComponent<FadeManager>();
                DontDestroyOnLoad(go);
            }
            return _instance;
        }
    }

    static List<InternalFadeHandle> fades = new List<InternalFadeHandle>();
    List<InternalFadeHandle> del = new List<InternalFadeHandle>();

    public static FadeHandle RequestFade(Color col, float t)
    {
        // Re-enables the component so OnGUI runs again after it switched itself off.
        instance.enabled = true;
        InternalFadeHandle mine = new InternalFadeHandle(col, t);
        fades.Add(mine);
        return new FadeHandle(mine);
    }

    Color GetColor()
    {
        del.Clear();
        Color current = Color.clear;
        foreach (var c in fades) {

            if (c.orphan && !c.fadingOut) {
                    c.Release(0.5f);
            }

            if (c.expired) {
                del.Add(c);
            } else {
                // Each fade is blended over the running color by its alpha, so later fades lie on
                // top of earlier ones.
                current = Color.Lerp(current, c.color, c.alpha);
            }
        }
        // Removal happens after the loop because the list cannot change during foreach.
        foreach (var c in del) {
            fades.Remove(c);
        }
        return current;
    }

    void OnGUI()
    {
        // A very low depth draws this GUI on top of other OnGUI output.
        GUI.depth = -1000000;
        Color c = GetColor();
        if (c.a <= 0) {
            enabled = false;
        } else {
            GUI.color = c;
            // The rect extends 10 pixels past each screen edge.
            GUI.DrawTexture(new Rect(-10, -10, Screen.width + 20, Screen.height + 20), Imaging.blankTexture);
        }
    }
}
