using System.Collections;

/// <summary>
/// One line of the leaderboard: the player, its place, its win points and those points as a share
/// (0..1) of the leader's.
/// </summary>
public class LeaderboardEntry {
	public Person person { get; private set; }
	public int number { get; private set; }
	public int winPoints { get; private set; }
	public float rank { get; private set; }

	public LeaderboardEntry(Hashtable data) {
		person = Person.Create(data);
		number = (int)(double)data["number"];
		winPoints = (int)(double)data["win_points"];
		rank = (float)(double)data["rank"];
	}
}
