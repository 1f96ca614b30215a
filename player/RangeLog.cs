// The example scene's sleeper (host's part): a RangeBase that logs when the range system wakes or sleeps it.
using UnityEngine;

public class RangeLog : RangeBase
{
	public override void OnEnterRange(IRangeEntity other)
	{
		Debug.Log(name + " wakes: " + ((Component)other).name + " within " + range + " at " + other.position);
	}

	public override void OnExitRange(IRangeEntity other)
	{
		Debug.Log(name + " sleeps: " + ((Component)other).name + " left at " + other.position);
	}
}
