/// <summary>
/// A multiplayer message passed through StaticEventDispatcher.
/// </summary>
public class MultiplayerRequestStateChange
{
	public string State { get; private set; }

	public MultiplayerRequestStateChange(string state)
	{
		State = state;
	}
}
