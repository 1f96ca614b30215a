using System;
using UnityEngine;

/// <summary>
/// Connects to Photon with the multiplayer version. Connected fires once the lobby is reached (or the master
/// server, without the lobby); Failed when the connection cannot be made or is lost.
/// </summary>
public class PhotonConnector : IPhotonConnector
{
	public event Action Connected;
	public event Action<DisconnectCause> Failed;

	public bool isConnected { get; private set; }
	public bool hasFailed { get; private set; }

	private readonly NetworkingPeer peer;

	public PhotonConnector()
	{
		peer = PhotonNetwork.networkingPeer;
		isConnected = PhotonNetwork.connected;
		peer.Callback += OnPhotonCallback;
		if (!isConnected)
			PhotonNetwork.ConnectUsingSettings(PhotonConnection.MULTIPLAYER_VERSION);
	}

	private void OnPhotonCallback(string message, object parameter)
	{
		switch (message) {
			case "OnJoinedLobby":
			case "OnConnectedToMaster":
				if (isConnected)
					return;
				isConnected = true;
				Debug.Log("[PHOTONCONNECTOR] Connected to Photon");
				if (Connected != null)
					Connected();
				break;
			case "OnFailedToConnectToPhoton":
			case "OnConnectionFail":
				isConnected = false;
				hasFailed = true;
				Debug.LogWarning("[PHOTONCONNECTOR] Connection to Photon failed: " + parameter);
				if (Failed != null)
					Failed((DisconnectCause)parameter);
				break;
			case "OnDisconnectedFromPhoton":
				isConnected = false;
				peer.Callback -= OnPhotonCallback;
				break;
		}
	}
}
