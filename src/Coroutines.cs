/*
 * Runs coroutines for code that has no MonoBehaviour of its own, on a hidden runner object that
 * survives scene loads and is made again if something destroys it.
 */
using System.Collections;
using UnityEngine;

public static class Coroutines
{
	class Runner : MonoBehaviour
	{
	}

	static Runner runner;

	public static Coroutine Run(IEnumerator routine)
	{
		if (runner == null)
		{
			GameObject go = new GameObject("Coroutines");
			Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<Runner>();
		}
		return runner.StartCoroutine(routine);
	}
}
