/*
 * Draws an editor-only overlay with one bar per animation state of the child Animation, showing
 * layer, weight, normalized time and name. Each OnGUI pass uses either one set rebuilt from every
 * state or the sets chosen by the user. It then matches the colour list to the number of sets,
 * draws the rows from top to bottom, and can reorder each set by layer afterwards.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class AnimationDebugger : MonoBehaviour {
    private Animation _animator;

    public bool monitorAllAnimations;

    [System.Serializable]
    public class AnimationSet {
        public List<string> animations = new List<string>();
    }

    /// <summary>
    /// Holds exactly one set, whose name list is cleared and refilled from the Animation on each
    /// pass while monitorAllAnimations is on.
    /// </summary>
    private List<AnimationSet> fullSet = new List<AnimationSet>() { new AnimationSet() };
    public List<AnimationSet> animationSetsToWatch = new List<AnimationSet>();

    private Animation animator {
        get {
            if (_animator == null) _animator = gameObject.GetComponentInChildren<Animation>();
            return _animator;
        }
    }

    public float backgroundAlpha = 0.3f;
    public List<Color> colors = new List<Color>();
    public bool sortByLayer = true;

    protected void Awake() {
        if (!Application.isEditor) {
            Destroy(this);
        }
    }

    /// <summary>
    /// Trims extra colours or appends new ones from Imaging.randomOpaqueColor until there is one
    /// colour per set. Existing colours keep their index, so each set keeps its colour across
    /// passes.
    /// </summary>
    private void MakeColors(int numSets) {
        var count = colors.Count;
        if (count > numSets) {
            colors.RemoveRange(numSets, count - numSets);
        } else {
            while (colors.Count < numSets) {
                colors.Add(Imaging.randomOpaqueColor);
            }
        }
    }

    private void OnGUI() {
        // A lower depth draws on top, so the overlay renders above other OnGUI content.
        GUI.depth = int.MinValue;
        var sets = monitorAllAnimations ? fullSet : animationSetsToWatch;

        if (monitorAllAnimations && animator != null) {
            var names = fullSet[0].animations;
            names.Clear();
            foreach (AnimationState state in animator) {
                names.Add(state.name);
            }
        }

        var setCount = sets.Count; if (animator == null || setCount == 0) return;

        MakeColors(setCount);

        var rect = new Rect(5, 5, Screen.width - 10, 20);

        for (int i = 0; i < setCount; i++) {
            Color color = colors[i];
            var s = sets[i];
            foreach (var animName in s.animations) {
                AnimationState a = animator[animName];
                var clrBg = color;
                // The background strip uses backgroundAlpha and the weight fill doubles it, so 0.3
                // becomes 0.6. The fill width scales with weight, so a weight of 0.5 fills half
                // the row.
                clrBg.a = backgroundAlpha;
                GUI.color = clrBg;
                GUI.DrawTexture(rect, Imaging.blankTexture);

                clrBg.a *= 2;
                GUI.color = clrBg;
                GUI.DrawTexture(new Rect(rect.x, rect.y, rect.width * a.weight, rect.height), Imaging.blankTexture);

                GUI.color = animator.IsPlaying(animName) ? Color.white : Color.black;
                var r = rect;

                r.x += 10;
                GUI.Label(r, string.Format("L: {0}", a.layer.ToString("00")));

                r.x += 70;
                GUI.Label(r, string.Format("W: {0}", a.weight.ToString("#0.000")));

                r.x += 90;
                GUI.Label(r, string.Format("NT: {0}", a.normalizedTime.ToString("#0.000")));

                r.x += 95;
                GUI.Label(r, a.name);

                // Rows are 20 pixels tall with a 1-pixel gap, and they continue downward across
                // all sets.
                rect.y += rect.height + 1;
            }
        }
        // Sorting happens after drawing and reorders the lists in place, so the new order shows on
        // a later pass.
        if (sortByLayer) {
            SortByLayer(sets);
        }
    }

    public void SortByLayer(IEnumerable<AnimationSet> sets) {
        foreach (var s in sets) {
            s.animations.Sort(LayerSorter);
        }
    }

    /// <summary>
    /// Higher layers come first and ties sort by name, so a layer-2 state precedes a layer-0 one.
    /// </summary>
    int LayerSorter(string animA, string animB) {
        var aa = animator[animA];
        var ab = animator[animB];
        var cmp = ab.layer.CompareTo(aa.layer);
        if (cmp == 0) {
            return aa.name.CompareTo(ab.name);
        } else {
            return cmp;
        }
    }
}
