using UnityEngine;

/// <summary>
/// The game modes a room can play; StateSyncObject syncs the chosen one by its index here.
/// </summary>
public class GameCartridgeShelf : MonoBehaviour
{
	public GameCartridgeSettings[] Games = new GameCartridgeSettings[0];

	public GameCartridgeSettings GetRandomGameCartridge()
	{
		return Games[Random.Range(0, Games.Length)];
	}
}
