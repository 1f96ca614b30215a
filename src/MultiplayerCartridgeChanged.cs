/// <summary>
/// A multiplayer message passed through StaticEventDispatcher.
/// </summary>
public class MultiplayerCartridgeChanged
{
	public GameCartridgeSettings CartridgeSettings { get; private set; }

	public MultiplayerCartridgeChanged(GameCartridgeSettings cartridgeSettings)
	{
		CartridgeSettings = cartridgeSettings;
	}
}
