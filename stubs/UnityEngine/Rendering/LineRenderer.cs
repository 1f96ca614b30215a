// Stand-in for UnityEngine.LineRenderer: keeps its points, widths and colours; nothing is drawn.
namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[0];

		public bool useWorldSpace { get; set; } = true;
		public float startWidth { get; private set; }
		public float endWidth { get; private set; }
		public Color startColor { get; private set; } = Color.white;
		public Color endColor { get; private set; } = Color.white;
		public int positionCount { get { return positions.Length; } }

		public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) { return positions[index]; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}
}
