/*
 * Draws a flat ring gizmo in the object's local space, half a unit thick, whose outer edge is
 * radius; with radius 5 it spans 4.5 to 5. direction picks the plane: up uses XY, forward XZ and
 * right YZ.
 */
using UnityEngine;

public class GymnasticWheelGizmo : MonoBehaviour
{
	public enum WheelDirection
	{
		forward,
		up,
		right
	}

	public Color color;
	public WheelDirection direction = WheelDirection.up;
	public float radius = 5.0f;

	private void OnDrawGizmos()
	{
		Color prevCol = GUI.color;

		Gizmos.color = color;
		Gizmos.matrix = transform.localToWorldMatrix;

		if(direction == WheelDirection.up)
		{
			GizmosUtils.DrawRingXY(Vector3.zero, radius-0.5f, radius);
		}
		else if(direction == WheelDirection.forward)
		{
			GizmosUtils.DrawRingXZ(Vector3.zero, radius-0.5f, radius);
		}
		else if(direction == WheelDirection.right)
		{
			GizmosUtils.DrawRingYZ(Vector3.zero, radius-0.5f, radius);
		}

		GUI.color = prevCol;
	}
}
