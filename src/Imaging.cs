/*
 * Supplies shared 1x1 white and clear textures, random colours, texture sampling at a GUI
 * position, colour get and set on materials exposing _Color or _TintColor, colour-to-text writers
 * with matching parsers, and GUI drawing of tinted rectangles and aligned textures. The two
 * textures are built on first use and kept in static fields, so every caller shares one instance.
 * DrawGUIRect paints the white texture under a pushed GUI colour. DrawTextureAligned relies on
 * IntRect fitting and aligning, and on Math.TransformToBoundsSpace for cropping. The byte and
 * float writers emit the same parenthesised comma form that their parsers split apart.
 */
using UnityEngine;
using System;
using System.Globalization;

/// <summary>
/// General image processing helpers for working with images in Unity
/// </summary>
public static class Imaging {

    static Texture2D _blankTexture;
    /// <summary>
    /// Returns a white 1x1 texture. Generated lazily.
    /// </summary>
    public static Texture2D blankTexture {
        get {
            // Unity's overloaded == treats a destroyed texture as null, so the texture is rebuilt
            // if it was destroyed elsewhere.
            if(_blankTexture == null)
            {
                _blankTexture = new Texture2D(1,1,TextureFormat.ARGB32,false);
                _blankTexture.SetPixel(0,0,Color.white);
                // Apply uploads the SetPixel change to the GPU; without it the drawn texture would
                // not show the white pixel.
                _blankTexture.Apply();
            }
            return _blankTexture;
        }
    }

    static Texture2D _clearTexture;
    /// <summary>
    /// Returns a transparent black 1x1 texture. Generated lazily.
    /// </summary>
    public static Texture2D clearTexture {
        get {
            // Same lazy pattern as blankTexture, but with a fully transparent pixel.
            if (_clearTexture == null) {
                _clearTexture = new Texture2D (1, 1, TextureFormat.ARGB32, false);
                _clearTexture.SetPixel (0, 0, Color.clear);
                _clearTexture.Apply ();
            }
            return _clearTexture;
        }
    }

    /// <summary>
    /// Returns a random rgba color, including a random alpha
    /// </summary>
    /// <value>The random color.</value>
    public static Color randomColor {
        // Each channel, alpha included, is an independent Random.value in [0,1], so a result can
        // be almost invisible.
        get { return new Color(UnityEngine.Random.value,UnityEngine.Random.value,UnityEngine.Random.value,UnityEngine.Random.value); }
    }

    /// <summary>
    /// Returns a random opaque rgb color
    /// </summary>
    /// <value>The random color.</value>
    public static Color randomOpaqueColor {
        get { return new Color(UnityEngine.Random.value,UnityEngine.Random.value,UnityEngine.Random.value,1f); }
    }

    /// <summary>
    /// Reads the color from the given texture at the given position, mapping it backward from the global output space into the texture space of the rectangle.
    /// </summary>
    public static Color ReadTexture(Vector2 position, Rect rectangle, Texture2D image) {
        position = Math.TransformToBoundsSpace(position, rectangle);
        // GetPixelBilinear takes normalized coordinates and blends neighbouring pixels; a point on
        // the rectangle's top edge gives y 0, read as texture y 1.
        return image.GetPixelBilinear(position.x,1-position.y); //Important to flip the y, because Rect coord. sys has its origin in the upper left corner.
    }


    /// <summary>
    /// Returns the color of either _TintColor or _Color for standard diffuse/glossy/transparent shaders 
    /// </summary>
    public static Color GetColor(Material m) {
        // _Color is checked first, so a shader exposing both returns _Color; a shader with neither
        // yields Color.clear.
        if(m.HasProperty("_Color")) {
            return m.GetColor("_Color");
        }
        else if(m.HasProperty("_TintColor")) {
            return m.GetColor("_TintColor");
        } else return Color.clear;
    }

    /// <summary>
    /// Sets the color on a material for either _TintColor or _Color properties on diffuse/glossy/transparency shaders
    /// </summary>
    public static void SetColor(Material m, Color c) {
        // Same precedence as GetColor; when neither property exists the material is left
        // unchanged.
        if(m.HasProperty("_Color")) {
            m.SetColor("_Color",c);
        }else if(m.HasProperty("_TintColor")) {
            m.SetColor("_TintColor",c);
        }
    }

    /// <summary>
    /// Draws a rectange using OnGUI, tinting it by the current PushGUIColor color (Only  sctive calls to GUIUtils.PushGUIColor affect this).
    /// </summary>
    public static void DrawGUIRect(Rect r, Color c) {
        // Multiplying by GUI.color keeps any tint already in effect, so red drawn under a
        // half-alpha GUI colour comes out half-transparent red; the Pop must pair with this Push
        // so later GUI calls see the old colour.
        GUIUtils.PushGUIColor(c*GUI.color);
        GUI.DrawTexture(r,Imaging.blankTexture);
        GUIUtils.PopGUIColor();
    }

    /// <summary>
    /// Returns the specified color as a tuple"(88,25,84,90)".  This format is parseable by ParseColorBytes().
    /// </summary>
    public static string ToColorBytes(Color c) {
        // The Color32 conversion clamps each channel to 0..1 and scales it to 0..255, so 1 becomes
        // 255 and detail finer than 1/255 is lost.
        return ToColorBytes((Color32) c);
    }

    /// <summary>
    /// Returns the specified color as a tuple"(88,25,84,90)".  This format is parseable by ParseColorBytes().
    /// </summary>
    public static string ToColorBytes(Color32 c) {
        return string.Format("({0},{1},{2},{3})",c.r,c.g,c.b,c.a);
    }

    /// <summary>
    /// Returns the specified color as a tuple of floats.  This format is parseable by ParseColorFloats().
    /// </summary>
    public static string ToColorFloats(Color32 c) {
        // Converting to Color divides each byte by 255, so 255 becomes 1.
        return ToColorFloats((Color) c);
    }

    /// <summary>
    /// Returns the specified color as a tuple of floats.  This format is parseable by ParseColorFloats().
    /// </summary>
    public static string ToColorFloats(Color c) {
        return string.Format(CultureInfo.InvariantCulture,"({0},{1},{2},{3})",c.r,c.g,c.b,c.a);
    }

    /// <summary>
    /// Parses a color from a tuple of bytes "(88,25,84,90)".
    /// </summary>
    public static Color ParseColorBytes(string c) {
        // Splitting on commas and both parentheses leaves empty pieces at the ends:
        // "(88,25,84,90)" gives "", "88", "25", "84", "90", "". The empty pieces fail TryParse and
        // are skipped.
        string[] pieces = c.Split(new char[]{',','(',')'});
        int i = 0;
        int byteV;
        // Starting from black means channels missing from the input stay 0 and alpha stays 1; an
        // empty or unparseable string returns opaque black.
        Color result = Color.black;
        for(int j = 0; j < pieces.Length; j++) {
            if(int.TryParse(pieces[j],out byteV)) {
                // Numbers fill r, g, b, a in the order they appear, so 88 becomes 88/255 ≈ 0.345;
                // the input must hold at most four numbers, as Color has only four indices.
                result[i] = byteV / 255f;
                i++;
            }
        }
        return result;
    }

    /// <summary>
    /// Parses a color from a tuple of floats "(88,25,84,90)".
    /// </summary>
    public static Color ParseColorFloats(string c) {
        string[] pieces = c.Split(new char[]{',','(',')'});
        int i = 0;
        float floatV;
        Color result = Color.black;
        for(int j = 0; j < pieces.Length; j++) {
            // Values are stored as parsed, with no division, so "(1,0.5,0,1)" gives exactly those
            // channels; empty pieces and missing channels behave as in ParseColorBytes.
            if(float.TryParse(pieces[j],NumberStyles.Float,CultureInfo.InvariantCulture,out floatV)) {
                result[i] = floatV;
                i++;
            }
        }
        return result;
    }

    /// <summary>
    /// Same as GUI.DrawTexture, except you can specify a preferred alignment (Same alignments as Label)
    /// ScaleMode.Stretch is non-aligned because it does not cause any alignment issues, unlike all of the other scale modes.
    /// </summary>
    public static void DrawTextureAligned(Rect rect, Texture2D texture, ScaleMode scaleMode, TextAnchor alignment) {
        // Stretching fills the whole rect, so alignment cannot change the result and the plain
        // draw is enough.
        if(scaleMode == ScaleMode.StretchToFill) {
            GUI.DrawTexture(rect,texture);
        }else {
            // The texture's pixel size is scaled into rect by the chosen mode, then placed inside
            // rect according to alignment.
            Rect textureRect = new IntRect(0,0,texture.width,texture.height).Fit(rect,scaleMode); //Fit the texture without stretch
            textureRect = textureRect.Align(rect,alignment); //Align it within the rect (Padded rect)

            // With ScaleAndCrop the fitted rect can overflow rect, so the texture is drawn into
            // rect itself with texture coordinates that select only the visible part.
            if(scaleMode == ScaleMode.ScaleAndCrop) {
                //Since we can't rely on GUI.DrawTexture clipping the rect outside allowable drawing space to the rect's bounds,
                //we need to calculate in texture space the where the crop boundaries are.
                Rect boundsInTextureSpace = Math.TransformToBoundsSpace(rect, textureRect); //Figure out where the rect is within the texture's normalized dimensions.

                //Now actually calculate the normalized rect according to the kind of alignment.
                if(alignment == TextAnchor.UpperLeft || alignment == TextAnchor.UpperCenter || alignment == TextAnchor.UpperRight) {
                    boundsInTextureSpace.y = 1-boundsInTextureSpace.height;    //Texture coordinates start at the bottom, so align the top of the area to the top of the texture.
                }else if(alignment == TextAnchor.LowerLeft || alignment == TextAnchor.LowerCenter || alignment == TextAnchor.LowerRight) {
                    boundsInTextureSpace.y = 0; //Ensure the rect is the bottom.
                }
                // The horizontal crop position, and the vertical one for middle alignments, come
                // straight from the transformed bounds.
                GUI.DrawTextureWithTexCoords(rect,texture,boundsInTextureSpace);
            }else {
                GUI.DrawTexture(textureRect,texture);    //Fit and aligned were easy.
            }
        }
    }
}
