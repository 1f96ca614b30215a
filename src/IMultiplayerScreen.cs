/// <summary>
/// A screen of the game console, turned on and off with it and updated by master or client.
/// </summary>
public interface IMultiplayerScreen
{
	void Activate();
	void Deactivate();
	void UpdateClient();
	void UpdateMasterClient();
	bool Finished { get; }
}
