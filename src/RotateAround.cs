/*
 * Each frame turns the object around axis by angularVelocity times the frame time, converted from
 * degrees to radians before the call. The gizmo draws two arrows along axis, one built with
 * Vector3.forward and one with Vector3.right.
 */
using UnityEngine;

public class RotateAround : MonoBehaviour
{
	private Transform _trans;
	
	public Vector3 axis;
	public float angularVelocity = 3f;
	
	private Transform trans 
	{
		get 
		{
			if(_trans == null)
			{
				_trans = transform;
			}
			return _trans;
		}
	}
	
	protected void Update()
	{
		trans.RotateAround(axis, angularVelocity * Time.deltaTime * Mathf.Deg2Rad);
	}
	
	protected void OnDrawGizmos()
	{
		GizmosUtils.DrawArrow(trans.position, axis, 0.1f, 0.3f, Vector3.forward);
		GizmosUtils.DrawArrow(trans.position, axis, 0.1f, 0.3f, Vector3.right);
	}
}
