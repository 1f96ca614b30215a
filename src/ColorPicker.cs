/*
 * Keeps a color entirely in an ordered list of SubSelectors, each owning one or two HSBA channels,
 * a selection vector and a gradient texture. Reading hsba starts from a fresh HSBAColor and lets
 * each selector overwrite its channels in list order. Writing hsba pushes the color's channel
 * values into every selector's selection. GetColor and GetHSBA hand a pointer position to the
 * selectors, and only a selector whose rect contains the point moves its selection.
 * GenerateHSBSelector builds the gradient textures that show each selector's range.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ColorPicker
{
    public ColorPicker() : this(Color.green) { }

    public ColorPicker(Color c) : this(c,
        new SubSelector(ColorType.hue, ColorType.saturation),
        new SubSelector(ColorType.brightness)
        ) { }

    /// <summary>
    /// The color assignment reaches no selector yet because the list is still empty; the SetToColor
    /// calls below are what load c into the selections.
    /// </summary>
    public ColorPicker(Color c, SubSelector subSelectorA, SubSelector subSelectorB)
    {
        this.color = c;
        selectors.Add(subSelectorA);
        selectors.Add(subSelectorB);
        subSelectorA.SetToColor(new HSBAColor(c));
        subSelectorB.SetToColor(new HSBAColor(c));
    }

    public ColorPicker(Color c, SubSelector subSelectorA, SubSelector subSelectorB, SubSelector subSelectorC)
        : this(c, subSelectorA, subSelectorB)
    {
        selectors.Add(subSelectorC);
        subSelectorC.SetToColor(new HSBAColor(c));
    }
    /// <summary>
    /// Order matters: when two selectors own the same channel, the later one wins when hsba is
    /// read.
    /// </summary>
    public readonly List<SubSelector> selectors = new List<SubSelector>();

    /// <summary>
    /// Channels owned by no selector keep whatever a parameterless HSBAColor holds.
    /// </summary>
    public HSBAColor hsba {
        get {
            HSBAColor c = new HSBAColor();
            foreach (var s in selectors) { c = s.ApplyToColor(c); }
            return c;
        }
        set { 
            foreach (var s in selectors) { s.SetToColor(value); } 
        }
    }

    public Color color {
        get { return hsba.ToRGB(); }
        set { hsba = (HSBAColor)value; }
    }

    /// <summary>
    /// Destroys each selector's texture but leaves the selectors in the list.
    /// </summary>
    public void Clear()
    {
        foreach (var s in selectors) { Object.Destroy(s.texture); }
    }

    /// <summary>
    /// Each selector whose rect holds pos updates its selection as a side effect, so the return
    /// values are ignored and the color is rebuilt from all selections afterwards.
    /// </summary>
    public Color GetColor(Vector2 pos)
    {
        foreach (var s in selectors) { s.RequestColor(pos, color); }
        return color;
    }

    /// <summary>
    /// Each pass reads hsba from every selector, lets one selector apply pos, then writes the
    /// result back to all selectors, so a selector sharing a channel with an earlier one is
    /// resynced before its own turn.
    /// </summary>
    public HSBAColor GetHSBA(Vector2 pos)
    {
        foreach (var s in selectors) { hsba = s.RequestHSBA(pos, hsba); }
        return hsba;
    }

    public enum ColorType
    {
        hue,
        saturation,
        brightness,
        alpha,
        none
    }

    /// <summary>
    /// ColorType.none, or any unlisted type, returns c unchanged, so an axis of none has no effect.
    /// </summary>
    static HSBAColor SetValue(ColorType type, HSBAColor c, float val)
    {
        switch (type) {
            case ColorType.hue:
                c.hue = val; break;
            case ColorType.saturation:
                c.saturation = val; break;
            case ColorType.brightness:
                c.brightness = val; break;
            case ColorType.alpha:
                c.alpha = val; break;
        }
        return c;
    }

    /// <summary>
    /// Returns 0 for ColorType.none.
    /// </summary>
    static float GetValue(ColorType type, HSBAColor c)
    {
        switch (type) {
            case ColorType.hue:
                return c.hue;
            case ColorType.saturation:
                return c.saturation;
            case ColorType.brightness:
                return c.brightness;
            case ColorType.alpha:
                return c.alpha;
        }
        return 0f;
    }

    /// <summary>
    /// These overloads default to a 128-pixel side and an all-ones base color; passing a single
    /// channel sets y to none, which yields a texture one pixel tall.
    /// </summary>
    public static Texture2D GenerateHSBSelector(ColorType x)
    {
        return GenerateHSBSelector(x, ColorType.none, 128);
    }

    public static Texture2D GenerateHSBSelector(ColorType x, ColorType y)
    {
        return GenerateHSBSelector(x, y, new HSBAColor(1, 1, 1, 1), 128);
    }

    public static Texture2D GenerateHSBSelector(ColorType x, ColorType y, HSBAColor defaultColor)
    {
        return GenerateHSBSelector(x, y, defaultColor, 128);
    }

    public static Texture2D GenerateHSBSelector(ColorType x, HSBAColor defaultColor)
    {
        return GenerateHSBSelector(x, ColorType.none, defaultColor, 128);
    }

    public static Texture2D GenerateHSBSelector(ColorType x, int pixels)
    {
        return GenerateHSBSelector(x, ColorType.none, pixels);
    }

    public static Texture2D GenerateHSBSelector(ColorType x, ColorType y, int pixels)
    {
        return GenerateHSBSelector(x, y, new HSBAColor(1, 1, 1, 1), pixels);
    }

    public static Texture2D GenerateHSBSelector(ColorType x, HSBAColor defaultColor, int pixels)
    {
        return GenerateHSBSelector(x, ColorType.none, defaultColor, pixels);
    }

    public static Texture2D GenerateHSBSelector(ColorType x, ColorType y, HSBAColor defaultColor, int pixels)
    {
        // An axis of none gets one pixel along that side. RGB24 drops alpha, Clamp stops edge
        // pixels wrapping, and HideAndDontSave means the texture is neither saved nor cleaned up
        // automatically, which is why Clear and UpdateColor destroy it.
        Texture2D picker = new Texture2D(x == ColorType.none ? 1 : pixels, y == ColorType.none ? 1 : pixels, TextureFormat.RGB24, false) { name = x + "-" + y, wrapMode = TextureWrapMode.Clamp, hideFlags = HideFlags.HideAndDontSave };
        var cols = picker.GetPixels32();

        for (int i = 0; i < picker.width; i++) {
            for (int j = 0; j < picker.height; j++) {

                HSBAColor c = defaultColor;
                // The fraction reaches both 0 and 1: for width 64, i = 63 gives 63/63 = 1; for
                // width 1 the divisor is clamped to 1 so the fraction stays 0.
                var xfrac = i / Mathf.Max((float)picker.width - 1, 1);
                var yfrac = j / Mathf.Max((float)picker.height - 1, 1);
                c = SetValue(x, c, xfrac);
                c = SetValue(y, c, yfrac);
                // Pixels are stored row by row, with j selecting the row and i the column.
                cols[j * picker.width + i] = c.ToRGB();
            }

        }
        picker.SetPixels32(cols);
        picker.Apply();
        return picker;
    }

    /// <summary>
    /// Maps one or two HSBA channels onto a rect: component i of currentSelection holds the 0–1
    /// value for types[i], starting at 0.5.
    /// </summary>
    public class SubSelector
    {
        public SubSelector(Rect r, ColorType a) : this(a) { rect = r; }
        public SubSelector(Rect r, ColorType a, ColorType b) : this(a, b) { rect = r; }

        Vector3 _currentSelection = Vector3.one * 0.5f;
        List<ColorType> types = new List<ColorType>(2);
        
        public SubSelector(ColorType a)
        {
            types.Add(a);
            texture = GenerateHSBSelector(a,StartColorFor(a), 64);
        }

        public SubSelector(ColorType a, ColorType b)
        {
            types.Add(a);
            types.Add(b);
            // The base color for the gradient follows the first channel when it is hue, otherwise
            // the second.
            texture = GenerateHSBSelector(a, b, a == ColorType.hue ? StartColorFor(a) : StartColorFor(b), 64);
        }

        public Texture2D texture { get; private set; }

        /// <summary>
        /// Reverses the mapping used by RequestColor: the selection's vertical value is flipped
        /// back and placed inside rect.
        /// </summary>
        public Vector2 pickerLocation {
            get {
                Vector2 p = currentSelection;
                p.y = 1 - p.y;
                return Math.TransformFromBoundsSpace(p, rect);
            }
        }

        public Vector3 currentSelection {
            get { return _currentSelection; }
            set { _currentSelection = value; }
        }

        public Rect rect { get; set; }

        /// <summary>
        /// Hue gradients start from red; every other channel starts from white.
        /// </summary>
        HSBAColor StartColorFor(ColorType t)
        {
            switch (t) {
                case ColorType.hue: return HSBAColor.red;
                case ColorType.saturation: return HSBAColor.white;
                case ColorType.brightness: return HSBAColor.white;
                default: return HSBAColor.white;
            }
        }

        /// <summary>
        /// Converts pos to a fraction of rect and inverts the vertical part, then copies only the
        /// first types.Count components, so a one-channel selector follows the horizontal position
        /// alone. Outside rect, current is returned and the selection is untouched.
        /// </summary>
        public Color RequestColor(Vector2 pos, Color current)
        {
            
            if (rect.Contains(pos)) {
                Vector3 v = Math.TransformToBoundsSpace(pos, rect);
                Vector3 vv = currentSelection;
                v.y = 1 - v.y;
                for (int i = 0; i < types.Count; i++) {
                    vv[i] = v[i];
                }
                currentSelection = vv;
                return ApplyToColor(current);
                
            }
            return current;
        }

        /// <summary>
        /// Same mapping as RequestColor, but for an HSBAColor.
        /// </summary>
        public HSBAColor RequestHSBA(Vector2 pos, HSBAColor current)
        {

            if (rect.Contains(pos)) {
                Vector3 v = Math.TransformToBoundsSpace(pos, rect);
                Vector3 vv = currentSelection;
                v.y = 1 - v.y;
                for (int i = 0; i < types.Count; i++) {
                    vv[i] = v[i];
                }
                currentSelection = vv;
                return ApplyToColor(current);

            }
            return current;
        }

        /// <summary>
        /// The rect is stored, so it stays in effect for later calls that omit it.
        /// </summary>
        public Color RequestColor(Rect r, Vector2 pos, Color current)
        {
            rect = r;
            return RequestColor(pos, current);
        }

        public HSBAColor RequestHSBA(Rect r, Vector2 pos, HSBAColor current)
        {
            rect = r;
            return RequestHSBA(pos, current);
        }

        internal void SetToColor(Color c)
        {
            SetToColor((HSBAColor)c);
        }

        /// <summary>
        /// Copies each owned channel of c into the matching selection component; the other
        /// components are kept.
        /// </summary>
        internal void SetToColor(HSBAColor c)
        {
            Vector3 vv = currentSelection;
            for (int i = 0; i < types.Count; i++) {
                vv[i] = GetValue(types[i],c);
            }
            currentSelection = vv;
        }

        internal Color ApplyToColor(Color c)
        {
            return (Color)ApplyToColor((HSBAColor)c);
        }

        /// <summary>
        /// Writes each selection component into its channel, leaving the other channels of c as
        /// they were.
        /// </summary>
        public HSBAColor ApplyToColor(HSBAColor c)
        {
            for (int i = 0; i < types.Count; i++) {
                c = SetValue(types[i], c, currentSelection[i]);
            }
            return c;
        }

        /// <summary>
        /// The old texture is destroyed before regeneration since it is not freed automatically. A
        /// selector with a single channel, or with none on one axis, gets a one-axis gradient; c
        /// supplies the channels not on an axis.
        /// </summary>
        public void UpdateColor(Color c)
        {
            if (texture != null) {
                Object.Destroy(texture);
            }
            if (types.Count == 1) {
                texture = GenerateHSBSelector(types[0], (HSBAColor)c, 64);
            }
            else if (types[0] == ColorType.none) {
                texture = GenerateHSBSelector(types[1], (HSBAColor)c, 64);
            }
            else if (types[1] == ColorType.none) {
                texture = GenerateHSBSelector(types[0], (HSBAColor)c, 64);
            } else {
                texture = GenerateHSBSelector(types[0], types[1], (HSBAColor)c, 64);
            }
        }
    }

}
