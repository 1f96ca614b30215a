/*
 * Starts coroutines that outlive scene loads: the same runner as Coroutines.
 */
using System.Collections;
using UnityEngine;

public static class StickyCoroutineRunner
{
	public static Coroutine StartStickyCoroutine(IEnumerator routine)
	{
		return Coroutines.Run(routine);
	}
}
