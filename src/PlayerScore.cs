/*
 * Score and TimeStamps are parallel lists that AddScore extends in pairs; ScoreTotal sums Score on
 * each read, and 0 when empty.
 */
using System.Collections.Generic;

/// <summary>
/// One player's scores in the round, each with the time it was made.
/// </summary>
public class PlayerScore
{
	public int OwnerId { get; private set; }
	public List<int> Score { get; private set; }
	public List<double> TimeStamps { get; private set; }

	public PlayerScore(int ownerId)
	{
		OwnerId = ownerId;
		Score = new List<int>();
		TimeStamps = new List<double>();
	}

	public int ScoreTotal
	{
		get
		{
			int total = 0;
			foreach (int s in Score) total += s;
			return total;
		}
	}

	public void AddScore(int score, double timeStamp)
	{
		Score.Add(score);
		TimeStamps.Add(timeStamp);
	}

	public void SetScore(int score, double timeStamp)
	{
		Score.Clear();
		TimeStamps.Clear();
		AddScore(score, timeStamp);
	}

	/// <summary>
	/// Takes the given lists themselves, so later changes the caller makes to them show here.
	/// </summary>
	public void SetScore(List<int> scores, List<double> timeStamps)
	{
		Score = scores;
		TimeStamps = timeStamps;
	}
}
