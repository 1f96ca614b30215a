/*
 * Makes a scene object an IRangeEntity, with its world position and sleepRange as the range and
 * with empty enter and exit hooks for subclasses.
 */
using UnityEngine;

public class RangeBase : MonoBehaviour, IRangeEntity
{
	public float sleepRange;
	Transform _cached;
	protected Transform cachedTransform
	{
		get
		{
			if (_cached == null)
				_cached = transform;
			return _cached;
		}
	}
	public Vector3 position
	{
		get
		{
			return cachedTransform.position;
		}
	}
	public float range
	{
		get
		{
			return sleepRange;
		}
	}

	public virtual void OnEnterRange(IRangeEntity other)
	{

	}

	public virtual void OnExitRange(IRangeEntity other)
	{

	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = new Color(0, 0.2f, 0.8f, 0.5f);
		// Draws the range as a 25-segment circle in the XZ plane by rotating the forward offset in
		// steps about the vertical axis.
		Vector3 start = cachedTransform.forward * range;
		const int steps = 25;
		for (int i = 1; i <= steps; i++)
		{
			Vector3 end = Quaternion.Euler(0, 360 * i / (float)steps, 0) * cachedTransform.forward * range;
			Gizmos.DrawLine(position + start, position + end);
			start = end;
		}
	}

}
