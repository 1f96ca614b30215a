/// <summary>
/// A multiplayer message passed through StaticEventDispatcher.
/// </summary>
public class MultiplayerRequestCartridgeChange
{
	public GameCartridgeSettings CartridgeSettings { get; private set; }

	public MultiplayerRequestCartridgeChange(GameCartridgeSettings cartridgeSettings)
	{
		CartridgeSettings = cartridgeSettings;
	}
}
