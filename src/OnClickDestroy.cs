/*
 * Removes its GameObject on click. Objects created through the network go through
 * PhotonNetwork.Destroy; when DestroyByRpc is set, a buffered RPC instead destroys each client's
 * copy and releases the ViewID that was allocated by hand.
 */
using UnityEngine;

/// <summary>Use OnClick to destroy the GameObject that this is attached to.</summary>
/// <remarks>Ensure that the GameObject has an collider or the Update Raycast call will not find it.</remarks>
[RequireComponent(typeof(PhotonView))]
public class OnClickDestroy : Photon.MonoBehaviour
{
	/// <summary>
	/// ManualPhotonViewAllocator sets this on the objects it spawns.
	/// </summary>
	public bool DestroyByRpc;
	
	private void OnClick()
	{
		if (!DestroyByRpc)
		{
            PhotonNetwork.Destroy(this.gameObject);
		}
		else
		{
			photonView.RPC("DestroyRpc", PhotonTargets.AllBuffered);
		}
	}
	
	// in addition, the PhotonView can call "DestroyRpc" and forward destruction to all other clients
	[RPC]
	public void DestroyRpc()
	{
		Destroy(this.gameObject);
		
		// this is buffered and has to cleaned up!
		PhotonNetwork.UnAllocateViewID(this.photonView.viewID);
	}
}
