// Stand-in for PUN's extension methods on GameObject.
using UnityEngine;

public static class GameObjectExtensions
{
	public static PhotonView GetPhotonView(this GameObject go) { return go.GetComponent<PhotonView>(); }
}
