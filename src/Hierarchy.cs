/*
 * Finds components through the scene hierarchy: on the object carrying a tag, or up a transform's
 * parents, and destroys objects that may already be gone.
 */
using UnityEngine;

public static class Hierarchy
{
	/// <summary>
	/// The component T of the first GameObject with the tag, or null when there is none.
	/// </summary>
	public static T GetComponentWithTag<T>(string tag) where T : Component
	{
		GameObject go = GameObject.FindWithTag(tag);
		return go == null ? null : go.GetComponent<T>();
	}

	/// <summary>
	/// The tag is the type's name.
	/// </summary>
	public static T GetComponentWithTag<T>() where T : Component
	{
		return GetComponentWithTag<T>(typeof(T).Name);
	}

	public static T GetComponentInParents<T>(Transform start) where T : Component
	{
		for (Transform t = start; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null)
				return c;
		}
		return null;
	}

	public static void SafeDestroy(GameObject go)
	{
		if (go != null)
			Object.Destroy(go);
	}
}
