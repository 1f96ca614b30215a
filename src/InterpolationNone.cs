/*
 * Keeps the most recently written pose and snaps the transform straight to it on Apply, with no
 * smoothing; both timestamps are ignored.
 */
using UnityEngine;

public class InterpolationNone : IInterpolation
{
    private Vector3 pos;
    private Quaternion rot;

    public void Write(Vector3 pos, Quaternion rot, double timestamp)
    {
        this.pos = pos;
        this.rot = rot;
    }

    public void Apply(Transform trans, double currentTime)
    {
        trans.position = this.pos;
        trans.rotation = this.rot;
    }
}
