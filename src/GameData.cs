using System.Collections;

/// <summary>
/// A player's multiplayer record: rank title, games won, win points and games ended last.
/// </summary>
public class GameData {
	public string title { get; private set; }
	public int gamesWon { get; private set; }
	public int winPoints { get; private set; }
	public int gamesEndedLast { get; private set; }

	public GameData() {
		title = string.Empty;
	}

	public static GameData Create(Hashtable data) {
		return new GameData {
			title = (string)data["title"],
			gamesWon = (int)(double)data["games_won"],
			winPoints = (int)(double)data["win_points"],
			gamesEndedLast = (int)(double)data["games_ended_last"]
		};
	}
}
