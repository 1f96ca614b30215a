/// <summary>
/// A multiplayer message passed through StaticEventDispatcher.
/// </summary>
public class MultiplayerRequestHudTextOverlay
{
	public string Text { get; private set; }
	public float Duration { get; private set; }

	public MultiplayerRequestHudTextOverlay(string text, float duration)
	{
		Text = text;
		Duration = duration;
	}
}
