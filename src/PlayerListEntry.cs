/// <summary>
/// One player of the room in a player list: its place in the list, the person, its win points,
/// those points as a share (0..1) of the most in the room, and its Photon player id.
/// </summary>
public class PlayerListEntry
{
	public int number { get; private set; }
	public Person person { get; private set; }
	public int winPoints { get; private set; }
	public float rank { get; private set; }
	public int photonID { get; private set; }

	public PlayerListEntry(int number, Person person, int winPoints, float rank, int photonID)
	{
		this.number = number;
		this.person = person;
		this.winPoints = winPoints;
		this.rank = rank;
		this.photonID = photonID;
	}
}
