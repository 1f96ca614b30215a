// Stand-in for UnityEngine.LineRenderer: keeps its points, widths and colours; nothing is drawn.
namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[0];
		float startWidth, endWidth;
		Color startColor = Color.white, endColor = Color.white;

		/// <summary>
		/// Only stored here; in Unity it chooses between world and local space for the points.
		/// </summary>
		public bool useWorldSpace { get; set; } = true;

		public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}
}
