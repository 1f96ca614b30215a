/*
 * Supplies IMGUI drawing helpers: a two-layer progress bar, textured or vertex-coloured quads and
 * polylines drawn with the GL API through lazily built materials, a focus reset, and stacks for
 * GUI.enabled, GUI.color and GUI.matrix. The GL drawers act only during Repaint events and tint
 * with GUI.color. The Draw overloads that take a Shader reuse one private material and overwrite
 * its shader and texture on each call. The stacks are static and shared by every caller, so each
 * push needs a matching pop.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GUIUtils
{
    public enum Direction
    {
        Horizontal,
        Vertical
    }
    /// <summary>
    /// Draws the background over the whole rect, then the foreground over the clamped fraction.
    /// Both colours have their alpha multiplied by the current GUI.color alpha, which is restored
    /// at the end.
    /// </summary>
    public static void DrawProgressBar( Rect r, float progress, Color foreground, Color background, Direction direction = Direction.Horizontal)
    {
        Color startColor = GUI.color;

        GUI.color = new Color(background.r, background.g, background.b, startColor.a * background.a);
        GUI.DrawTexture(r, Imaging.blankTexture);

        GUI.color = new Color(foreground.r, foreground.g, foreground.b, startColor.a * foreground.a);

        Rect foreRect;
        if (direction == Direction.Horizontal)
            foreRect = new Rect(r.x, r.y, r.width * Mathf.Clamp01(progress), r.height);
        else
        {
            // Vertical bars fill upward from the bottom: a height of 100 and progress of 0.25 give
            // a bar 25 high starting at r.y + 75.
            float fullHeight = r.height;
            float foreHeight = r.height * Mathf.Clamp01(progress);
            foreRect = new Rect(r.x, r.y + fullHeight - foreHeight, r.width, foreHeight);
        }

        GUI.DrawTexture(foreRect, Imaging.blankTexture);

        GUI.color = startColor;
    }

    #region FUNCS
    /// <summary>
    /// Backing material for the shader-taking Draw overloads; its initial shader is replaced by the
    /// caller's before every draw.
    /// </summary>
    static Material _mat;
    static Material mat
    {
        get
        {
            if (_mat == null)
            {
                _mat = new Material("Shader \"Hidden/P\"{Subshader{Pass{}}}");
            }
            return _mat;
        }
    }
    /// <summary>
    /// Alpha-blended material that colours geometry from per-vertex colour without sampling a
    /// texture; both line drawers use it.
    /// </summary>
    static Material _vertexColorMat;
    public static Material vertexColorMat
    {
        get
        {
            if (_vertexColorMat == null)
            {
                _vertexColorMat = new Material(@"
Shader ""Hidden/GUIVTX"" 
{
	SubShader 
	{ 
		BindChannels 
		{
		   Bind ""Vertex"", vertex
		   Bind ""Color"", color
		} 
		Blend SrcAlpha OneMinusSrcAlpha
		Pass
		{
			SetTexture [_] { combine primary }
		}
	}
}");
            }
            return _vertexColorMat;
        }
    }
    /// <summary>
    /// Draws _MainTex with alpha blending and no extra colour change.
    /// </summary>
    static Material _normalMat;
    public static Material normalMat
    {
        get
        {
            if (_normalMat == null)
            {
                _normalMat = new Material(@"
Shader ""Hidden/GUI"" 
{
	Properties { _MainTex (""Tex"",	2D)	= ""white""	{} }
	SubShader 
	{ 
		Blend SrcAlpha OneMinusSrcAlpha
		Pass
		{
			SetTexture [_MainTex] { combine texture }
		}
	}
}");
            }
            return _normalMat;
        }
    }
    /// <summary>
    /// Same as normalMat except the sampled colour is doubled, which brightens the texture.
    /// </summary>
    static Material _hoverMat;
    public static Material hoverMat
    {
        get
        {
            if (_hoverMat == null)
            {
                _hoverMat = new Material(@"
Shader ""Hidden/Hover"" 
{
	Properties { _MainTex (""Tex"",	2D)	= ""white""	{} }
	SubShader 
	{ 
		Blend SrcAlpha OneMinusSrcAlpha
		Pass
		{
			SetTexture [_MainTex] { combine texture DOUBLE }
		}
	}
}");
            }
            return _hoverMat;
        }
    }
    public static void Draw(Rect rect, Material mat)
    {
        Draw(rect, new Vector2(rect.width, rect.height), mat);
    }
    /// <summary>
    /// U runs from 0 to rect.width / uvSize.x and V does the same for height. A 200-wide rect with
    /// uvSize.x of 50 maps U from 0 to 4, so the texture repeats when its wrap mode allows. The top
    /// edge gets V = uvYMax and the bottom gets V = 0 because GUI y grows downward while texture V
    /// grows upward.
    /// </summary>
    public static void Draw(Rect rect, Vector2 uvSize, Material mat)
    {
        if (Event.current.type != EventType.Repaint)
            return;
        float uvXMax = rect.width / uvSize.x;
        float uvYMax = rect.height / uvSize.y;
        // SetPass must run before GL.Begin so that the quad is drawn with this material.
        mat.SetPass(0);
        GL.Begin(GL.QUADS);
        GL.Color(GUI.color);

        GL.TexCoord3(0, uvYMax, 0);
        GL.Vertex3(rect.x, rect.y, 0);

        GL.TexCoord3(uvXMax, uvYMax, 0);
        GL.Vertex3(rect.x + rect.width, rect.y, 0);

        GL.TexCoord3(uvXMax, 0, 0);
        GL.Vertex3(rect.x + rect.width, rect.y + rect.height, 0);

        GL.TexCoord3(0, 0, 0);
        GL.Vertex3(rect.x, rect.y + rect.height, 0);

        GL.End();
    }
    public static void Draw(Rect rect, Texture2D tex, Shader shader)
    {
        Draw(rect, new Vector2(rect.width, rect.height), tex, shader);
    }
    /// <summary>
    /// Writes the shader and texture into the shared material, where they stay until the next such
    /// call.
    /// </summary>
    public static void Draw(Rect rect, Vector2 uvSize, Texture2D tex, Shader shader)
    {
        mat.shader = shader;
        mat.SetTexture("_MainTex", tex);
        Draw(rect, uvSize, mat);
    }
    public static void Draw(Rect rect, Shader shader)
    {
        mat.shader = shader;
        Draw(rect, new Vector2(rect.width, rect.height), mat);
    }
    public static void Draw(Rect rect, Texture2D tex, Material mat)
    {
        mat.SetTexture("_MainTex", tex);
        Draw(rect, new Vector2(rect.width, rect.height), mat);
    }


    /// <summary>
    /// GL.LINES joins vertices in pairs, so every point after the first is emitted twice to end one
    /// segment and start the next; points A, B, C give segments A-B and B-C.
    /// </summary>
    public static void DrawLine(List<Vector2> line)
    {
        if (Event.current.type != EventType.Repaint)
            return;
        vertexColorMat.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Color(GUI.color);
        bool first = true;
        foreach (var p in line)
        {
            GL.Vertex3(p.x, p.y, 0f);
            if (!first)
                GL.Vertex3(p.x, p.y, 0f);
            first = false;
        }
        GL.End();
    }
    public static void DrawLine(params Vector2[] points)
    {
        if (Event.current.type != EventType.Repaint)
            return;
        vertexColorMat.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Color(GUI.color);
        bool first = true;
        foreach (var p in points)
        {
            GL.Vertex3(p.x, p.y, 0f);
            if (!first)
                GL.Vertex3(p.x, p.y, 0f);
            first = false;
        }
        GL.End();
    }
    #endregion

    #region UTIL
    /// <summary>
    /// Clears keyboard focus by asking IMGUI to focus an unnamed control.
    /// </summary>
    public static void UnfocusGUI()
    {
        GUI.SetNextControlName(string.Empty);
        GUI.FocusControl(string.Empty);
    }
    #endregion
    #region PUSH POP ENABLED
    static Stack<bool> enabledStack = new Stack<bool>();
    public static bool PushGUIEnabled(bool enabled)
    {
        enabledStack.Push(enabled);
        GUI.enabled = enabled;
        return enabled;
    }
    /// <summary>
    /// Pop restores the value pushed before the last one, or true once the stack is empty, because
    /// pushes do not save the state in effect before the first push. Popping an empty stack logs an
    /// error and sets true.
    /// </summary>
    public static bool PopGUIEnabled()
    {
        if (enabledStack.Count == 0)
        {
            Debug.LogError("No enabled on the stack to pop!");
            GUI.enabled = true;
            return GUI.enabled;
        }
        enabledStack.Pop();
        GUI.enabled = enabledStack.Count == 0 ? true : enabledStack.Peek();
        return GUI.enabled;
    }
    #endregion

    #region PUSH POP COLOR
    static Stack<Color> colorStack = new Stack<Color>();
    public static Color PushGUIColor(Color c)
    {
        colorStack.Push(c);
        GUI.color = c;
        return c;
    }
    /// <summary>
    /// Works like PopGUIEnabled, with white as the fallback colour.
    /// </summary>
    public static Color PopGUIColor()
    {
        if (colorStack.Count == 0)
        {
            Debug.LogError("No color on the stack to pop!");
            GUI.color = Color.white;
            return Color.white;
        }
        colorStack.Pop();
        GUI.color = colorStack.Count == 0 ? Color.white : colorStack.Peek();
        return GUI.color;
    }
    #endregion

    #region PUSH POP MATRIX

    static Stack<Matrix4x4> matrixStack = new Stack<Matrix4x4>();
    /// <summary>
    /// The first push saves the current GUI.matrix underneath, so pushing M and then popping
    /// restores the original matrix. One further pop removes that saved entry and sets the identity
    /// matrix.
    /// </summary>
    public static Matrix4x4 PushGUIMatrix(Matrix4x4 m)
    {
        if (matrixStack.Count == 0)
            matrixStack.Push(GUI.matrix);
        matrixStack.Push(m);
        GUI.matrix = m;
        return m;
    }
    public static Matrix4x4 PopGUIMatrix()
    {
        if (matrixStack.Count == 0)
        {
            Debug.LogError("No matrix on the stack to pop!");
            GUI.matrix = Matrix4x4.identity;
            return Matrix4x4.identity;
        }
        matrixStack.Pop();
        GUI.matrix = matrixStack.Count == 0 ? Matrix4x4.identity : matrixStack.Peek();
        return GUI.matrix;
    }
    #endregion

}
