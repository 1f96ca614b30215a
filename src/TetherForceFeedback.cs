/*
 * What the tether does to the body that tows: past minDistance from the other end it pulls the body
 * back, taking away a growing share of the speed it moves away with, all of it from maxDistance
 * on; the pull is never more than maxForce.
 */
using UnityEngine;

public class TetherForceFeedback : MonoBehaviour
{
	private Rigidbody body;
	private Transform other;
	private float minDistance;
	private float maxDistance;
	private float maxForce;

	public void Initialize(Rigidbody body, Transform other, float minDistance, float maxDistance, float maxForce)
	{
		this.body = body;
		this.other = other;
		this.minDistance = minDistance;
		this.maxDistance = maxDistance;
		this.maxForce = maxForce;
	}

	private void FixedUpdate()
	{
		if(body == null || other == null) return;
		Vector3 toOther = other.position - body.transform.position;
		float distance = toOther.magnitude;
		if(distance <= minDistance) return;
		Vector3 dir = toOther / distance;
		float away = -Vector3.Dot(body.velocity, dir);
		if(away <= 0) return;
		float share = Mathf.InverseLerp(minDistance, maxDistance, distance);
		float force = Mathf.Min(maxForce, share * away * body.mass / Time.fixedDeltaTime);
		body.AddForce(dir * force);
	}
}
