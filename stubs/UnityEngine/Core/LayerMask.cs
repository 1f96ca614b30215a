// Stand-in for UnityEngine.LayerMask: the engine's built-in layer names (a project's own layers have no names here).
namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

		public static int NameToLayer(string layerName) { return System.Array.IndexOf(names, layerName); }
	}
}
