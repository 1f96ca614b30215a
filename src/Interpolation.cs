/*
 * Buffers received poses by their send time and shows the pose of a moment a little in the past,
 * between the two poses around it, so remote objects move smoothly between updates.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Interpolation : IInterpolation
{
	private const double DELAY = 0.1;
	private const int MAX_SAMPLES = 20;

	private List<Vector3> positions = new List<Vector3>();
	private List<Quaternion> rotations = new List<Quaternion>();
	private List<double> times = new List<double>();

	public void Write(Vector3 pos, Quaternion rot, double timestamp)
	{
		int i = times.Count;
		while (i > 0 && times[i - 1] > timestamp) i--;
		positions.Insert(i, pos);
		rotations.Insert(i, rot);
		times.Insert(i, timestamp);
		if (times.Count > MAX_SAMPLES)
		{
			positions.RemoveAt(0);
			rotations.RemoveAt(0);
			times.RemoveAt(0);
		}
	}

	public void Apply(Transform trans, double currentTime)
	{
		if (times.Count == 0)
			return;
		double at = currentTime - DELAY;
		int next = times.FindIndex(t => t >= at);
		if (next == -1)
			next = times.Count - 1;
		if (next == 0 || times[next] < at)
		{
			trans.position = positions[next];
			trans.rotation = rotations[next];
			return;
		}
		float f = (float)((at - times[next - 1]) / (times[next] - times[next - 1]));
		trans.position = Vector3.Lerp(positions[next - 1], positions[next], f);
		trans.rotation = Quaternion.Lerp(rotations[next - 1], rotations[next], f);
	}
}
