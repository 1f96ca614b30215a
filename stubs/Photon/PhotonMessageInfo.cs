// Stand-in for PUN's PhotonMessageInfo: who sent an RPC, when (PhotonNetwork.time at sending) and to which view.
public class PhotonMessageInfo
{
	public readonly PhotonPlayer sender;
	public readonly double timestamp;
	public readonly PhotonView photonView;

	internal PhotonMessageInfo(PhotonPlayer sender, double timestamp, PhotonView view)
	{
		this.sender = sender;
		this.timestamp = timestamp;
		photonView = view;
	}

	public override string ToString() { return string.Format("[PhotonMessageInfo: player='{0}' timestamp={1}]", sender, timestamp); }
}
