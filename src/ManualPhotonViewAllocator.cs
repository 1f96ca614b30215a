/*
 * Spawns a prefab on every client using a ViewID reserved by hand: the caller allocates one ID and
 * sends it in a buffered RPC. Each receiver then instantiates its own copy and stamps that ID on
 * the copy's PhotonView.
 */
using UnityEngine;

/// <summary>Creates a GameObject by PhotonView RPC on all connected clients. Both use a manually allocated ViewID example.</summary>
[RequireComponent(typeof(PhotonView))]
public class ManualPhotonViewAllocator : MonoBehaviour
{
    public GameObject Prefab;

    public void AllocateManualPhotonView()
    {
        PhotonView pv = this.gameObject.GetPhotonView();
        if (pv == null)
        {
            Debug.LogError("Can't do manual instantiation without PhotonView component.");
            return;
        }

        // Every client must see the same ID, so it is allocated once here and carried as the RPC
        // argument.
        int manualId = PhotonNetwork.AllocateViewID();
        pv.RPC("InstantiateRpc", PhotonTargets.AllBuffered, manualId);
    }

    [RPC]
    public void InstantiateRpc(int viewID)
    {
        GameObject go = Instantiate(this.Prefab, InputToEvent.inputHitPos + new Vector3(0, 5,0), Quaternion.identity) as GameObject;
        go.GetPhotonView().viewID = viewID;
        
        // in case this client does not instantiate this gameobject, we have to make sure it is destoryed later
        OnClickDestroy dest = go.GetComponent<OnClickDestroy>();
        dest.DestroyByRpc = true;   // this means that the DestroyRpc should be called, not PhotonNetwork.Destroy because we've used manual viewID allocation.
    }
}
