/*
 * Keeps only the most recent pose written to it and, on each Apply, eases the transform part of
 * the way toward that pose; both timestamps are ignored.
 */
using UnityEngine;

public class InterpolationLerp : IInterpolation
{
    private Vector3 pos = Vector3.zero;
    private Quaternion rot = Quaternion.identity;

    public void Write(Vector3 pos, Quaternion rot, double timestamp)
    {
        this.pos = pos;
        this.rot = rot;
    }

    public void Apply(Transform trans, double currentTime)
    {
        // Each frame covers deltaTime * 4 of the remaining gap, about 0.067 at 60 fps, so the
        // transform closes in on the target without exactly reaching it.
        trans.position = Vector3.Lerp(trans.position, this.pos, Time.deltaTime * 4f);
        trans.rotation = Quaternion.Lerp(trans.rotation, this.rot, Time.deltaTime * 4f);
    }
}
