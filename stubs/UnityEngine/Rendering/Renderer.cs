// Stand-in for the engine's renderers, text meshes and particle systems: plain state, nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material instance;

		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get; set; }

		/// The renderer's own copy of its material, made on first use as the engine does.
		public Material material
		{
			get
			{
				if (instance == null && sharedMaterial != null) instance = sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
				return instance ?? (instance = sharedMaterial = new Material("Default-Diffuse"));
			}
			set { instance = sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer {}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
