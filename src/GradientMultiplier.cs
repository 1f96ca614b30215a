/*
 * Camera image effect that multiplies each rendered frame by a vertical colour gradient. The
 * 1-pixel-wide gradient texture is rebuilt only when the colours or size change, and the old one is
 * destroyed. One material built from the embedded shader is shared by all instances. Start
 * disables the component where image effects or that shader are unsupported.
 */
using UnityEngine;

[ExecuteInEditMode] [AddComponentMenu("Image Effects/GradientMultiplier")]
public class GradientMultiplier : MonoBehaviour {

	/// <summary>
	/// Shader source: the screen texture is multiplied by the gradient, with depth testing,
	/// culling, depth writes and fog disabled.
	/// </summary>
	static string matString = @"Shader ""GradientBlend"" {
	Properties
	{ 
		_MainTex	("""", any)	= """" {} 
		_Gradient	("""", any)	= """" {}
	}
	SubShader 
	{
		Pass 
		{
			ZTest Always Cull Off ZWrite Off Fog { Mode Off }
			SetTexture [_MainTex] {combine texture}
			SetTexture [_Gradient] {combine texture * previous}
		}
	}
	Fallback off
}";
	
	public int gradientSize = 32;
	public Color top;
	public Color bottom;
	
	Texture2D _grad;
	Color _gt = Color.clear, _gb = Color.clear;
	int _gs = -1;
	Texture2D gradient {
		get {
			if( top != _gt || bottom != _gb || !_grad || _gs != gradientSize ) {
				if( _grad ) DestroyImmediate( _grad );
				_grad = new Texture2D(1, gradientSize, TextureFormat.ARGB32, false );
				Color[] colors = new Color[gradientSize];
        		// Row 0 is the bottom colour and the last row is the top colour; with size 32, row
        		// 16 blends at 16/31.
        		for(int i=0; i < gradientSize; i++)
            		colors[i]=Color.Lerp (bottom, top, (float)i/(gradientSize-1));

				this._grad.SetPixels(colors);
				this._grad.Apply();
				_gt = top;
				_gb = bottom;
				_gs = gradientSize;
			}
			return _grad;
		}
	}

	protected static Material m_Material = null;
	protected static Material material {
		get {
			if( m_Material == null ) {
				m_Material = new Material( matString );
				m_Material.hideFlags = HideFlags.HideAndDontSave;
				m_Material.shader.hideFlags = HideFlags.HideAndDontSave;
			}
			return m_Material;
		}
	}
		
	protected void OnDisable() {
		if( m_Material ) {
			DestroyImmediate( m_Material.shader );
			DestroyImmediate( m_Material );
		}
	}
	
	protected void Start () {
		if( !SystemInfo.supportsImageEffects ) {
			enabled = false;
			return;
		}
		
		if( !material.shader.isSupported ) {
			enabled = false;
			return;
		}
	}

	// Called by camera to apply image effect
	public void OnRenderImage (RenderTexture source, RenderTexture destination) {
		
		material.SetTexture("_Gradient", gradient);
		Graphics.Blit (source, destination, material );
	}
}
