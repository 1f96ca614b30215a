/// <summary>
/// A multiplayer message passed through StaticEventDispatcher.
/// </summary>
public class MultiplayerStateChanged
{
	public string State { get; private set; }

	public MultiplayerStateChanged(string state)
	{
		State = state;
	}
}
