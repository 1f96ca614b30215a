/*
 * Connects once, on the first Update, when AutoConnect is set. On reaching the master server it
 * joins any random room, or creates one if that fails.
 */
using UnityEngine;
/// <summary>
/// Basic Test-Setup script that provides access to all behaviours via a simple GUI
/// </summary>
public class TestBase : Photon.MonoBehaviour
{
    public bool AutoConnect;
    public int GuiSpace;
    private bool ConnectInUpdate = true;

    public virtual void Start()
    {
        PhotonNetwork.autoJoinLobby = false;    // we don't join the lobby. There is no need to join a lobby to get the list of rooms.
    }

    private void Update()
    {
        if (this.ConnectInUpdate && this.AutoConnect)
        {
            this.ConnectInUpdate = false;
            PhotonNetwork.ConnectUsingSettings("1");
        }
    }

    public virtual void OnConnectedToMaster()
    {
        PhotonNetwork.JoinRandomRoom();
    }

    public virtual void OnPhotonRandomJoinFailed()
    {
        // A null name lets the server pick one; the room is visible and open, for at most four
        // players.
        PhotonNetwork.CreateRoom(null, true, true, 4);
    }
}
