/*
 * Collects debug text: lines from Add are cleared on every Update, while SetFixed entries persist
 * and a repeated key overwrites its line.
 */
using UnityEngine;

using System.Collections.Generic;

public class DebugLines : MonoBehaviour
{
	static List<string> debugLines = new List<string>();
	static Dictionary<string,string> debugLinesFixed = new Dictionary<string, string>();

	void Update()
	{
		debugLines.Clear();
	}

	public static void SetFixed(string key, string line)
	{
		debugLinesFixed[key] = line;
	}

	public static void Add (string line)
	{
		debugLines.Add (line);
	}
}
