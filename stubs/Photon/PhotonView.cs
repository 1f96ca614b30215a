// Stand-in for PUN's PhotonView: a networked object's view ID and owner (the actor whose IDs it uses, 0 for the
// scene), registered with its client; RPC calls [RPC] methods by name on the copies in every client.
using UnityEngine;

public class PhotonView : MonoBehaviour
{
	[SerializeField] internal int viewIdField;
	public int ownerId;
	public int instantiationId;
	public int prefix;
	NetworkingPeer peer;

	NetworkingPeer Peer { get { return peer ?? PhotonNetwork.networkingPeer; } }

	public int viewID
	{
		get { return viewIdField; }
		set
		{
			if (peer != null) peer.Unregister(this);
			viewIdField = value;
			ownerId = value / PhotonNetwork.MAX_VIEW_IDS;
			peer = null;
			if (value != 0)
			{
				peer = PhotonNetwork.networkingPeer;
				peer.Register(this);
			}
		}
	}

	public bool isSceneView { get { return ownerId == 0; } }

	public bool isMine { get { return ownerId == Peer.player.ID || (isSceneView && Peer.isMasterClient); } }

	void Awake()
	{
		if (viewIdField != 0) viewID = viewIdField;
	}

	void OnDestroy()
	{
		if (peer != null) peer.Unregister(this);
	}

	public static PhotonView Get(Component component) { return component.GetComponent<PhotonView>(); }

	public static PhotonView Get(GameObject gameObj) { return gameObj.GetComponent<PhotonView>(); }

	public void RPC(string methodName, PhotonTargets target, params object[] parameters) { Peer.Rpc(this, methodName, target, null, parameters ?? new object[0]); }

	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters) { Peer.Rpc(this, methodName, PhotonTargets.Others, targetPlayer, parameters ?? new object[0]); }

	public override string ToString() { return string.Format("View ({0}) {1} (scene: {2})", viewID, gameObject != null ? gameObject.name : "GO==null", isSceneView); }
}
