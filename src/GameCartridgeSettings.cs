using UnityEngine;

/// <summary>
/// One game mode on the shelf: its name and the prefab PhotonNetwork instantiates for it.
/// </summary>
[System.Serializable]
public class GameCartridgeSettings
{
	public string Name;
	public GameObject Prefab;
}
