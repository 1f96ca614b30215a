/// <summary>
/// Asks the StateSyncObject to add Score to a player's scores (Additive) or to set them to it.
/// </summary>
public class MultiplayerRequestScoreChange
{
	public int OwnerId { get; private set; }
	public int Score { get; private set; }
	public double TimeStamp { get; private set; }
	public bool Additive { get; private set; }

	public MultiplayerRequestScoreChange(int ownerId, int score, double timeStamp, bool additive = false)
	{
		OwnerId = ownerId;
		Score = score;
		TimeStamp = timeStamp;
		Additive = additive;
	}
}
