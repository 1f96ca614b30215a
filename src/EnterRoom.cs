using UnityEngine;

// prepares the game for the arrival of the new player

public class EnterRoom : InterfaceScreen
{
    protected override void Activate()
    {
        Debug.Log("Activate: EnterRoom");

        // resume processing the messages buffered while leaving the lobby
        PhotonNetwork.isMessageQueueRunning = true;
        
        CheckMyStatus();
    }

    private void CheckMyStatus()
    {
        if (PhotonNetwork.isMasterClient)
        {
            SendEvent("Next");
        }       
    }

}
