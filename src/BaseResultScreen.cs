using System.Collections.Generic;
using UnityEngine;

public class BaseResultScreen : MultiplayerStateNode 
{
    
    /// <summary>
    /// The  time at which the result screen is finished.
    /// </summary>
    private double targetEndTime;

    /// <summary>
    /// Whether all players are ready.
    /// </summary>
    private bool allPlayersReady;

    /// <summary>
    /// The default wait time.
    /// </summary>
    [SerializeField]
    private double defaultWaitTime = 1000000;  
	
    /// <summary>
    /// The wait time if all players are ready.
    /// </summary>
    [SerializeField]
    private double allPlayersReadyWaitTime = 3;  

    /// <summary>
    /// The player ready dictionary.
    /// </summary>
    protected Dictionary<int, bool> playerReadyDictionary = new Dictionary<int, bool>();

    /// <summary>
    /// Whether a single player may play alone.
    /// </summary>
    private bool CAN_PLAY_ALONE = true;

    /// <summary>
    /// Gets the count down time.
    /// </summary>
    /// <value>The count down time.</value>
    protected int countDownTime
    {
        get
        {
            double dif = targetEndTime - PhotonNetwork.time;
            if (double.IsPositiveInfinity(dif))
            {
                dif = double.MaxValue;
            }
            else if(double.IsNegativeInfinity(dif))
            {
                dif = double.MinValue;
            }
            return Mathf.CeilToInt( (float)dif);
        }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is active player ready.
    /// </summary>
    /// <value><c>true</c> if this instance is active player ready; otherwise, <c>false</c>.</value>
    protected bool isActivePlayerReady
    {
        get
        {
            return playerReadyDictionary.ContainsKey(PhotonNetwork.player.ID) ? playerReadyDictionary[PhotonNetwork.player.ID] : false;
        }
    }

    /// <summary>
    /// Initialize this instance.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
    }

    /// <summary>
    /// Activate this instance.
    /// </summary>
    protected override void Activate()
    {
        base.Activate();

        allPlayersReady = false;
        targetEndTime = double.MaxValue;
        SyncDefaultTimer();
    }

    /// <summary>
    /// Deactivate this instance.
    /// </summary>
    protected override void Deactivate()
    {
        base.Deactivate();
        playerReadyDictionary.Clear();
    }

    /// <summary>
    /// Updates the client.
    /// </summary>
    protected override void UpdateClient()
    {
        RefreshPlayerReadyDictionary();
    }

    /// <summary>
    /// Updates the master client.
    /// </summary>
    protected override void UpdateMasterClient()
    {
        RefreshPlayerReadyDictionary();

        if (countDownTime <= 0)
        {
            SendEvent("Next");
        }

    }

    /// <summary>
    /// Raises the GU event.
    /// </summary>
	private void OnGUI()
	{
        if (!isActive) return;
        GUILayout.Label("Game Lobby");
        GUILayout.Label("Starting in " + countDownTime);
        foreach (var pair in playerReadyDictionary)
        {
            GUILayout.Label(string.Format("{0} : {1} : {2}", pair.Key, MultiplayerUtils.GetPlayerName(pair.Key), pair.Value ? "Ready" : "Not Ready"));
        }
        var isActivePlayerAlreadyReady = playerReadyDictionary.ContainsKey(PhotonNetwork.player.ID) ? playerReadyDictionary[PhotonNetwork.player.ID] : false;
        if (GUILayout.Button(isActivePlayerAlreadyReady ? "I am ready" : "Ready") && !isActivePlayerAlreadyReady)
        {
            MarkThisPlayerAsReady();
        }
		
	}

    /// <summary>
    /// Refreshs the player ready dictionary.
    /// </summary>
    private void RefreshPlayerReadyDictionary()
    {
        for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
        {
            if (!playerReadyDictionary.ContainsKey(PhotonNetwork.playerList[i].ID))
            {
                playerReadyDictionary.Add(PhotonNetwork.playerList[i].ID, false);
            }
        }
    }

    /// <summary>
    /// Checks all players ready.
    /// </summary>
    private void CheckAllPlayersReady()
    {
        bool onlyPlayer = PhotonNetwork.playerList.Length == 1 && !CAN_PLAY_ALONE; 
               
        if( allPlayersReady || !PhotonNetwork.isMasterClient || onlyPlayer) return;

        var localReady = !playerReadyDictionary.ContainsValue(false);
        if (localReady)
        {
            allPlayersReady = localReady;

            if (countDownTime > allPlayersReadyWaitTime)
            {
                SyncPlayersReadyTimer();
            }
        }
    }

    /// <summary>
    /// Synchronises the time.
    /// </summary>
    protected void SyncDefaultTimer()
    {
        targetEndTime = PhotonNetwork.time + defaultWaitTime;
        if (PhotonNetwork.isMasterClient)
        {
            photonView.RPC("SyncTimer", PhotonTargets.Others, targetEndTime); 
        }      
    }
	
    /// <summary>
    /// Synchronises the players ready timer.
    /// </summary>
    protected void SyncPlayersReadyTimer()
    {
        targetEndTime = PhotonNetwork.time + allPlayersReadyWaitTime;
        if (PhotonNetwork.isMasterClient)
        {
            photonView.RPC("SyncTimer", PhotonTargets.Others, targetEndTime); 
        }
    }

    /// <summary>
    /// Marks the active player as ready.
    /// </summary>
    protected void MarkThisPlayerAsReady()
    {
        photonView.RPC("MarkAsReady", PhotonTargets.All, PhotonNetwork.player.ID);
    }

    /// <summary>
    /// Marks the player as ready.
    /// </summary>
    [RPC]
    protected void MarkAsReady(int id)
    {
        playerReadyDictionary[id] = true;
        if (PhotonNetwork.isMasterClient)
        {
            CheckAllPlayersReady();
        }
    }
	
    /// <summary>
    /// Synchronises the timer.
    /// </summary>
    [RPC]
    protected void SyncTimer(double time)
    {
        targetEndTime = time;
    }

    /// <summary>
    /// Raises the photon player connected event.
    /// </summary>
    /// <param name="player">Player.</param>
    protected virtual void OnPhotonPlayerConnected(PhotonPlayer player)
    {
        if (!PhotonNetwork.isMasterClient)
            return;

        photonView.RPC("SyncTimer", player, targetEndTime);
        foreach (var pair in playerReadyDictionary)
        {
            if (pair.Value)
            {
                photonView.RPC("MarkAsReady", player, pair.Key);
            }
        }
    }

    /// <summary>
    /// Raises the photon player disconnected event.
    /// </summary>
    /// <param name="player">Player.</param>
    protected virtual void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
        playerReadyDictionary.Remove(player.ID);
        allPlayersReady = false;
        CheckAllPlayersReady();   
    }

}
