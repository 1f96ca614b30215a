// Stand-in for the engine's image-effect API (RenderTexture, Graphics.Blit, SystemInfo): nothing is rendered, so a blit only hands the source to the material as Unity does.
namespace UnityEngine
{
	public class RenderTexture : Texture {}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest, Material mat) { mat.mainTexture = source; }
	}

	public static class SystemInfo
	{
		public static bool supportsImageEffects { get { return true; } }
	}
}
