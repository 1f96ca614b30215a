// Stand-in for PUN's RoomInfo: a room as the lobby lists it, with the properties listed for the lobby.
using System.Collections;

public class RoomInfo
{
	internal int playerCountField;

	public string name { get; private set; }
	public bool open { get; internal set; }
	public bool visible { get; internal set; }
	public int maxPlayers { get; internal set; }
	public int playerCount { get { return playerCountField; } }
	public Hashtable customProperties { get; private set; }

	public RoomInfo(string roomName, Hashtable properties)
	{
		name = roomName;
		open = visible = true;
		customProperties = properties ?? new Hashtable();
	}

	public override string ToString() { return "Room: '" + name + "' " + (visible ? "visible" : "hidden") + "," + (open ? "open" : "closed") + " " + maxPlayers + " max, " + playerCount + " players."; }
}
