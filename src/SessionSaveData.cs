/// <summary>
/// One player's result in a finished game.
/// </summary>
public class SessionSaveData {
	public int score { get; private set; }
	public int totalPlayers { get; private set; }
	public int rank { get; private set; }

	public SessionSaveData(int score, int totalPlayers, int rank) {
		this.score = score;
		this.totalPlayers = totalPlayers;
		this.rank = rank;
	}
}
