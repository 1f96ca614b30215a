/// <summary>
/// A multiplayer message passed through StaticEventDispatcher.
/// </summary>
public class MultiplayerScoreChanged
{
	public System.Collections.Generic.List<PlayerScore> PlayerScores { get; private set; }

	public MultiplayerScoreChanged(System.Collections.Generic.List<PlayerScore> playerScores)
	{
		PlayerScores = playerScores;
	}
}
