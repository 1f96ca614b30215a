/*
 * Traces the path of a point 3 units along the object's up axis. Each frame Update draws a cyan
 * debug line from last frame's point to the new one, kept for 300 s, leaving a trail in the Scene
 * view. OnDrawGizmos draws arrows 3 units up and down along the local y axis.
 */
using UnityEngine;

public class WobbleGizmo : MonoBehaviour
{
	private Vector3 lastPoint;

	private void Awake()
	{
		// Seeds the first point so the first segment starts at the tip, not at the world origin.
		lastPoint = transform.position + transform.up*3f;
	}
	
	private void Update()
	{
		Vector3 newPoint = transform.position + transform.up*3f;
		Debug.DrawLine(lastPoint, newPoint, Color.cyan, 300f);
		lastPoint = newPoint;
	}

	private void OnDrawGizmos()
	{
		Gizmos.matrix = transform.localToWorldMatrix;

		
		GizmosUtils.DrawArrow(Vector3.zero, Vector3.up*3f, 0.4f, 0.5f, Vector3.forward);
		GizmosUtils.DrawArrow(Vector3.zero, Vector3.up*3f, 0.4f, 0.5f, Vector3.right);
		GizmosUtils.DrawArrow(Vector3.zero, -Vector3.up*3f, 0.4f, 0.5f, Vector3.forward);
		GizmosUtils.DrawArrow(Vector3.zero, -Vector3.up*3f, 0.4f, 0.5f, Vector3.right);

	}

}
