/*
 * Publishes a global colour correction for shaders. In expensive mode it raises each basicCC pixel
 * to the gamma power into a texture set as _ColorCorrection; otherwise it sets _CorrectionColor to
 * white scaled by gamma. Changing gamma republishes, and cc builds on first read.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetColorCorrect : MonoBehaviour {
    
    public bool expensiveCC;
    public Texture2D basicCC;
    
    private Texture2D _cc;
    private float _gamma;
    
    public Texture2D cc{
        get{
            if (_cc == null){
                CreateCC();
            }
            return _cc;
        }
    }
    
    public float gamma{
        get{
            return _gamma;
        }
        set{
            if (value != _gamma){
                _gamma = value;
                CreateCC();
            }
        }
    }
    
    public float highGamma{
        get{ return expensiveCC ? 0.5f : 0.3f; }
    }
    public float lowGamma{
        get{ return expensiveCC ? 2 : -0.3f; }
    }
    
    private void Awake(){
        // _gamma starts at 0, so in cheap mode this is no change and nothing is published;
        // expensive mode sets 1 and builds.
        gamma = expensiveCC ? 1 : 0;
    }
    
    private Color32 GammaCorrect(Color32 col, float gamma){
        // Channels become 0 to 1, so 0.25 with gamma 0.5 gives 0.5; alpha is kept.
        Color c = col;
        c.r = Mathf.Pow(c.r, gamma);
        c.g = Mathf.Pow(c.g, gamma);
        c.b = Mathf.Pow(c.b, gamma);
        return c;
    }
    
    private void CreateCC(){
        if (expensiveCC){
            // The texture is created once and reused; later calls only rewrite its pixels.
            if (_cc == null){
                _cc = new Texture2D(basicCC.width, basicCC.height, TextureFormat.ARGB32, false);
            }
            _cc.hideFlags = HideFlags.HideAndDontSave;
            _cc.wrapMode = TextureWrapMode.Clamp;

            Color32[] colors = basicCC.GetPixels32();

            for (int i = 0; i < colors.Length; i++){
                colors[i] = GammaCorrect(colors[i], gamma);
            }

            _cc.SetPixels32(colors);
            _cc.Apply();
            Shader.SetGlobalTexture("_ColorCorrection", _cc);
        }
        else{
            // Alpha scales too: gamma 0.3 gives (0.3, 0.3, 0.3, 0.3).
            Shader.SetGlobalVector("_CorrectionColor", Color.white * gamma );
        }
    }

}
