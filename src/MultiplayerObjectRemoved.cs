/// <summary>
/// A multiplayer message passed through StaticEventDispatcher.
/// </summary>
public class MultiplayerObjectRemoved
{
	public UnityEngine.GameObject PlayerObject { get; private set; }
	public int OwnerId { get; private set; }

	public MultiplayerObjectRemoved(UnityEngine.GameObject playerObject, int ownerId)
	{
		PlayerObject = playerObject;
		OwnerId = ownerId;
	}
}
