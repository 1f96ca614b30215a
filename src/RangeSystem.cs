/*
 * Tracks which activators come within range of each sleeper and calls the sleeper's enter and exit
 * hooks when this changes. A coroutine cycles through the sleepers without end, spreading the
 * distance checks over several frames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Handles inactivation of AI that are not likely to be seen by a player.
/// </summary>
public class RangeSystem : MonoBehaviour
{
	public int numberOfGroups = 5;
	List<IRangeEntity> sleepers = new List<IRangeEntity>();
	List<IRangeEntity> activators = new List<IRangeEntity>(1);
	/// <summary>
	/// Maps each sleeper to the activators currently within its range.
	/// </summary>
	Dictionary<IRangeEntity, List<IRangeEntity>> lookup = new Dictionary<IRangeEntity, List<IRangeEntity>>();

	void Start()
	{
		StartCoroutine(UpdateRange());
	}

	public void SubscribeSleeper(IRangeEntity s)
	{
		lookup.Add(s, new List<IRangeEntity>(1));
		sleepers.Add(s);
		UpdateDistance(s);
	}

	public void SubscribeActivator(IRangeEntity a)
	{
		activators.Add(a);
	}

	public void UnsubscribeSleeper(IRangeEntity s)
	{
		lookup.Remove(s);
		sleepers.Remove(s);
	}

	public void UnsubscribeActivator(IRangeEntity a)
	{
		activators.Remove(a);
		foreach (IRangeEntity s in sleepers)
		{
			if (lookup[s].Remove(a))
				s.OnExitRange(a);
		}
	}

	void UpdateDistance(IRangeEntity sleeper)
	{
		foreach (IRangeEntity a in activators)
		{
			float dist = Vector3.Distance(a.position, sleeper.position);
			if (dist < sleeper.range)
			{
				if (!lookup[sleeper].Contains(a))
				{
					lookup[sleeper].Add(a);
					sleeper.OnEnterRange(a);
				}
			}
			else if (lookup[sleeper].Contains(a))
			{
				lookup[sleeper].Remove(a);
				sleeper.OnExitRange(a);
			}
		}
	}

	IEnumerator UpdateRange()
	{

		while (true)
		{
			// With 20 sleepers and 5 groups, groupSize is 4, and the loop yields after sleepers 0,
			// 4, 8, 12 and 16; the result is never below 2.
			int groupSize = Mathf.Max(2, sleepers.Count / numberOfGroups);

			int cnt = 0;

			for (int i = 0; i < sleepers.Count; i++)
			{
				UpdateDistance(sleepers[i]);
				if (cnt++ % groupSize == 0)
					yield return null;
			}
			yield return null;
		}
	}
}
