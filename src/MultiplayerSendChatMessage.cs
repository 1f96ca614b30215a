/// <summary>
/// A multiplayer message passed through StaticEventDispatcher.
/// </summary>
public class MultiplayerSendChatMessage
{
	public PhotonPlayer Sender { get; private set; }
	public string Message { get; private set; }

	public MultiplayerSendChatMessage(PhotonPlayer sender, string message)
	{
		Sender = sender;
		Message = message;
	}
}
