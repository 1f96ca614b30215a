/*
 * Finds a bone of a character's skeleton by name among the transforms under this one.
 */
using UnityEngine;

public class LimbLookup : MonoBehaviour
{
	public Transform GetLimb(string boneName)
	{
		foreach (Transform t in GetComponentsInChildren<Transform>(true))
			if (t.name == boneName)
				return t;
		return null;
	}
}
