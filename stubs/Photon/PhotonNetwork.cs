// Stand-in for PUN's PhotonNetwork: the static API over the current client (networkingPeer), which a host or
// test may switch to run several clients in one process. The relay's address is a setting.
using System.Collections;
using UnityEngine;

/// <summary>
/// Forwards each call to the NetworkingPeer held in networkingPeer, which is created on first use
/// and can be replaced through its setter, so switching it redirects every later call to another
/// client.
/// </summary>
public static class PhotonNetwork
{
	public const int MAX_VIEW_IDS = 1000;

	public static string ServerAddress = "127.0.0.1";
	public static int ServerPort = 5055;

	static NetworkingPeer peer;

	public static NetworkingPeer networkingPeer
	{
		get { return peer ?? (peer = new NetworkingPeer()); }
		set { peer = value; }
	}

	/// <summary>
	/// Unlike PUN, which reads the server from its settings asset, this connects to ServerAddress
	/// and ServerPort.
	/// </summary>
	public static bool ConnectUsingSettings(string gameVersion) { return networkingPeer.Connect(ServerAddress, ServerPort, gameVersion); }

	public static void Disconnect() { networkingPeer.Disconnect(); }

	public static void FetchServerTimestamp() { networkingPeer.FetchServerTimestamp(); }

	public static bool connected { get { return networkingPeer.connected; } }

	public static bool autoJoinLobby
	{
		get { return networkingPeer.autoJoinLobby; }
		set { networkingPeer.autoJoinLobby = value; }
	}

	/// While false, received messages wait in the queue (used while a level loads).
	public static bool isMessageQueueRunning
	{
		get { return networkingPeer.isMessageQueueRunning; }
		set { networkingPeer.isMessageQueueRunning = value; }
	}

	/// The relay's time in seconds, shared by every client.
	public static double time { get { return (uint)networkingPeer.ServerTimeInMilliSeconds / 1000.0; } }

	public static PhotonPlayer player { get { return networkingPeer.player; } }

	public static string playerName
	{
		get { return networkingPeer.player.name; }
		set { networkingPeer.player.name = value; }
	}

	public static PhotonPlayer[] playerList { get { return networkingPeer.playerList; } }

	public static bool isMasterClient { get { return networkingPeer.isMasterClient; } }

	public static Room room { get { return networkingPeer.room; } }

	public static RoomInfo[] GetRoomList() { return networkingPeer.roomList; }

	public static int countOfRooms { get { return networkingPeer.roomList.Length; } }

	public static void CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers)
	{
		networkingPeer.CreateRoom(roomName, isVisible, isOpen, maxPlayers, null, null);
	}

	public static void CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers, Hashtable customRoomProperties, string[] propsToListInLobby)
	{
		networkingPeer.CreateRoom(roomName, isVisible, isOpen, maxPlayers, customRoomProperties, propsToListInLobby);
	}

	public static void JoinRoom(RoomInfo listedRoom) { networkingPeer.JoinRoom(listedRoom.name); }

	public static void JoinRandomRoom() { networkingPeer.JoinRandomRoom(); }

	public static void LeaveRoom() { networkingPeer.LeaveRoom(); }

	public static int AllocateViewID() { return networkingPeer.AllocateViewID(player.ID); }

	public static void UnAllocateViewID(int viewID) { networkingPeer.UnAllocateViewID(viewID); }

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		return networkingPeer.Instantiate(prefabName, position, rotation, group, null, false);
	}

	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
	{
		return networkingPeer.Instantiate(prefabName, position, rotation, group, data, true);
	}

	public static void Destroy(GameObject targetGo) { networkingPeer.Destroy(targetGo); }

	public static void DestroyPlayerObjects(PhotonPlayer targetPlayer) { networkingPeer.DestroyPlayerObjects(targetPlayer); }
}
