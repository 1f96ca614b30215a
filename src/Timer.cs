/*
 * Measures a duration from the moment it is made, in game time or, when realtime, in unscaled real
 * time. It is true while running. A default Timer has no duration and reads as expired.
 */
using System.Collections;
using UnityEngine;

public struct Timer
{
	readonly float start;
	readonly float duration;
	readonly bool realtime;

	public Timer(float duration, bool realtime = false)
	{
		this.duration = duration;
		this.realtime = realtime;
		start = realtime ? Time.realtimeSinceStartup : Time.time;
	}

	/// <summary>
	/// Seconds since the timer was made.
	/// </summary>
	public float time
	{
		get { return (realtime ? Time.realtimeSinceStartup : Time.time) - start; }
	}

	public bool expired
	{
		get { return time >= duration; }
	}

	/// <summary>
	/// 0 at the start to 1 at the end; 1 for a zero duration.
	/// </summary>
	public float progress
	{
		get { return duration > 0 ? Mathf.Clamp01(time / duration) : 1f; }
	}

	/// <summary>
	/// A coroutine that ends when the timer expires.
	/// </summary>
	public Coroutine Wait()
	{
		return Coroutines.Run(WaitImpl(this));
	}

	static IEnumerator WaitImpl(Timer t)
	{
		while (!t.expired)
			yield return null;
	}

	public static implicit operator bool(Timer t)
	{
		return !t.expired;
	}
}
