// Stand-in for UnityEngine.Gizmos: gizmos are drawn in the editor's scene view only, so a player build draws none.
namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static void DrawLine(Vector3 from, Vector3 to) {}
		public static void DrawRay(Vector3 from, Vector3 direction) {}
		public static void DrawWireSphere(Vector3 center, float radius) {}
		public static void DrawSphere(Vector3 center, float radius) {}
		public static void DrawIcon(Vector3 center, string name) {}
	}
}
