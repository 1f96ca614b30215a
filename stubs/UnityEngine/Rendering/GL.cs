// Stand-in for the renderer's immediate drawing calls: quads and triangles drawn during OnGUI are recorded
// like GUI controls ("GL", the bounds of their vertices, the name of the material set with SetPass).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GL
	{
		public const int LINES = 1, TRIANGLES = 4, QUADS = 7;

		static int mode;
		static List<Vector3> vertices = new List<Vector3>();
		internal static Material material;

		public static void Begin(int mode) { GL.mode = mode; vertices.Clear(); }

		public static void End()
		{
			if (mode == LINES || vertices.Count == 0) return;
			float xMin = float.MaxValue, yMin = float.MaxValue, xMax = float.MinValue, yMax = float.MinValue;
			foreach (Vector3 v in vertices)
			{
				xMin = Mathf.Min(xMin, v.x); yMin = Mathf.Min(yMin, v.y);
				xMax = Mathf.Max(xMax, v.x); yMax = Mathf.Max(yMax, v.y);
			}
			if (Time.inGUI) GUI.Record("GL", new Rect(xMin, yMin, xMax - xMin, yMax - yMin), new GUIContent(material != null ? material.name : ""), null);
		}

		public static void Color(Color c) {}
		public static void Vertex3(float x, float y, float z) { vertices.Add(new Vector3(x, y, z)); }
		public static void TexCoord3(float x, float y, float z) {}
		public static void PushMatrix() {}
		public static void PopMatrix() {}
		public static void LoadPixelMatrix() {}
	}
}
