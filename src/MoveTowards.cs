/*
 * Moves the object every frame along direction at speed units per second. direction is normalized,
 * so only its heading matters, and the gizmo arrow's length equals speed.
 */
using UnityEngine;

public class MoveTowards : MonoBehaviour
{
	private Transform _trans;

	public Vector3 direction;
	public float speed = 10f;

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
	
	private void Update()
	{
		trans.position += direction.normalized * speed * Time.deltaTime;
	}
	
	private void OnDrawGizmos()
	{
		GizmosUtils.DrawArrow(trans.position, direction.normalized*speed, 1f, 3f, Vector3.forward);
	}
}
