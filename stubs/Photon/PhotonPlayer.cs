// Stand-in for PUN's PhotonPlayer: one player of the room (its actor ID), with name and custom properties.
using System.Collections;

public class PhotonPlayer
{
	readonly NetworkingPeer peer;
	internal string nameField;

	public int ID { get; internal set; }
	public readonly bool isLocal;
	public Hashtable customProperties { get; private set; }

	internal PhotonPlayer(NetworkingPeer peer, bool isLocal, int id, string name)
	{
		this.peer = peer;
		this.isLocal = isLocal;
		ID = id;
		nameField = name;
		customProperties = new Hashtable();
	}

	public string name
	{
		get { return nameField; }
		set
		{
			nameField = value;
			if (isLocal) peer.SendProps(ID, null, value);
		}
	}

	public bool isMasterClient { get { return peer.room != null && peer.masterId == ID; } }

	/// Merges the properties (a null value removes its key) and, in a room, sends them to the other players.
	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		foreach (DictionaryEntry e in propertiesToSet)
		{
			if (e.Value == null) customProperties.Remove(e.Key);
			else customProperties[e.Key] = e.Value;
		}
		peer.SendProps(ID, propertiesToSet, null);
	}

	public override string ToString() { return "#" + ID.ToString("00") + " '" + name + "'"; }
}
