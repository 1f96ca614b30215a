/*
 * Loads the mission's sub-scenes (props and cutscene sets) into the running scene by name. Loading
 * one removes the objects of the one loaded before; loading the one already loaded keeps it.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour
{
	private GameObject[] loadedObjects = new GameObject[0];

	private string loadedScene;

	public void Load(string sceneName)
	{
		if (sceneName == loadedScene)
			return;
		foreach (GameObject go in loadedObjects)
			Destroy(go);
		loadedObjects = EngineHost.LoadSceneAdditive(sceneName);
		loadedScene = sceneName;
	}
}
