/*
 * A sleeper or activator of the RangeSystem: where it is, how near an activator must come to wake
 * it, and the calls when one comes within that range or leaves it.
 */
using UnityEngine;

public interface IRangeEntity
{
	Vector3 position { get; }
	float range { get; }
	void OnEnterRange(IRangeEntity other);
	void OnExitRange(IRangeEntity other);
}
