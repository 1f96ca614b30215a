/*
 * Keeps its GameObject alive across scene loads, from the moment it wakes.
 */
using UnityEngine;

public class TestDontDestroyOnLoad:MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
	}
}
