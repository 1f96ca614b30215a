// Stand-in for the engine's renderers, text meshes and particle systems: plain state, nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material shared, instance;

		public bool enabled { get; set; } = true;

		public Material sharedMaterial { get { return shared; } set { shared = value; instance = null; } }

		/// The renderer's own copy of its material, made on first use as the engine does.
		public Material material
		{
			get
			{
				if (instance == null)
				{
					instance = shared != null ? new Material(shared) { name = shared.name + " (Instance)" } : new Material("Default-Diffuse");
					shared = instance;
				}
				return instance;
			}
			set { shared = instance = value; }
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
