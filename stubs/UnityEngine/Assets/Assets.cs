// Stand-in for the engine's assets: text assets keep their text; textures, materials, shaders and fonts are
// blank placeholders that keep the values set on them (nothing is rendered).
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset() {}
		public TextAsset(string text) { this.text = text; bytes = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(string name, byte[] data) { this.name = name; bytes = data; text = Encoding.UTF8.GetString(data); }

		public string text { get; private set; } = "";
		public byte[] bytes { get; private set; } = new byte[0];
	}

	public class Texture : Object
	{
		public virtual int width { get; set; } = 1;
		public virtual int height { get; set; } = 1;
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, false) {}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		static Texture2D _white;
		public static Texture2D whiteTexture { get { if (_white == null) { _white = new Texture2D(1, 1) { name = "white" }; _white.SetPixel(0, 0, Color.white); } return _white; } }

		public void SetPixel(int x, int y, Color c) { pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)] = c; }
		public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
		/// <summary>
		/// Reads the nearest pixel without blending, unlike Unity, which interpolates between
		/// neighbouring pixels.
		/// </summary>
		public Color GetPixelBilinear(float u, float v) { return GetPixel(Mathf.FloorToInt(u * width), Mathf.FloorToInt(v * height)); }
		public void Apply() {}
		public void SetPixels(Color[] colors) { System.Array.Copy(colors, pixels, System.Math.Min(colors.Length, pixels.Length)); }
		public Color32[] GetPixels32() { return System.Array.ConvertAll(pixels, c => (Color32)c); }
		public void SetPixels32(Color32[] colors) { SetPixels(System.Array.ConvertAll(colors, c => (Color)c)); }

		/// Image data is art: the texture becomes a blank placeholder the size of the image when it can be read.
		public bool LoadImage(byte[] data)
		{
			// Any data of 24 bytes or more returns true here and only a PNG header changes the
			// size, unlike Unity, which decodes the image and returns false for data it cannot
			// read.
			if (data == null || data.Length < 24) return false;
			if (data[0] == 0x89 && data[1] == (byte)'P')
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			pixels = new Color[width * height];
			return true;
		}
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }

	public class Shader : Object
	{
		/// <summary>
		/// An unknown name still gives a new shader here, unlike Unity, which returns null when no
		/// shader of that name exists.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		internal static readonly Dictionary<string, object> globals = new Dictionary<string, object>();
		public bool isSupported { get { return true; } }
		public static void SetGlobalTexture(string name, Texture t) { globals[name] = t; }
		public static void SetGlobalVector(string name, Vector4 v) { globals[name] = v; }
	}

	public class Material : Object
	{
		Dictionary<string, object> values = new Dictionary<string, object>();

		public Material(string contents) { shader = new Shader { name = contents }; }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { name = source.name; shader = source.shader; values = new Dictionary<string, object>(source.values); }

		public Shader shader { get; set; }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public bool HasProperty(string name) { return values.ContainsKey(name) || (shader != null && shader.name.Contains(name)); }
		public void SetColor(string name, Color c) { values[name] = c; }
		public Color GetColor(string name) { return values.TryGetValue(name, out object v) ? (Color)v : Color.white; }
		public void SetFloat(string name, float f) { values[name] = f; }
		public float GetFloat(string name) { return values.TryGetValue(name, out object v) ? (float)v : 0f; }
		public void SetTexture(string name, Texture t) { values[name] = t; }
		public Texture GetTexture(string name) { return values.TryGetValue(name, out object v) ? (Texture)v : null; }
		public void SetTextureOffset(string name, Vector2 offset) { values[name + "_Offset"] = offset; }
		public Vector2 GetTextureOffset(string name) { return values.TryGetValue(name + "_Offset", out object v) ? (Vector2)v : Vector2.zero; }
		public bool SetPass(int pass) { GL.material = this; return true; }
	}

	public class Font : Object {}
}
