/*
 * An additive camera: while shaking it moves the pose given by the cameras before it up and to the
 * side, swinging the given number of times over the duration and dying away towards the end.
 */
using UnityEngine;

public class CameraShaker : CameraScript
{
	private float amplitude;
	private int swings;
	private float duration;
	private float startTime = -1f;

	public void Shake(float amplitude, int swings, float duration)
	{
		this.amplitude = amplitude;
		this.swings = swings;
		this.duration = duration;
		startTime = Time.time;
	}

	public override void GetPositionAndLookVector(ref Vector3 pos, ref Vector3 forward, ref Vector3 up)
	{
		if (startTime < 0f || duration <= 0f)
			return;
		float t = (Time.time - startTime) / duration;
		if (t >= 1f)
		{
			startTime = -1f;
			return;
		}
		float phase = t * swings * 360f * Mathf.Deg2Rad;
		Vector3 side = Vector3.Cross(up, forward).normalized;
		pos += (up * Mathf.Sin(phase) + side * Mathf.Sin(phase * 0.7f)) * amplitude * (1f - t);
	}
}
