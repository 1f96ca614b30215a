/*
 * Static helpers around PhotonNetwork: creating rooms, leaving and disconnecting, looking up
 * players by ID in the current player list, destroying networked objects, and deep-copying objects
 * by binary serialization. CreateRoom falls back to CreateUniqueRoomName when it gets no name.
 * That method probes candidate names through IsRoomNameUnique, which checks them against the room
 * list Photon holds at that moment.
 */
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public static class MultiplayerUtils
{
    /// <summary>
    /// Both fields are replaced on every DeepCopy call, and no other method reads them.
    /// </summary>
    private static MemoryStream memoryStream;
    private static BinaryFormatter binaryFormatter;

    public static void CreateRoom(string roomName = "", int maxPlayers = 8, string password = "")
    {
        // A null or empty name is replaced by a generated one, the translated default room name
        // followed by a number.
        if (string.IsNullOrEmpty(roomName))
            roomName = MultiplayerUtils.CreateUniqueRoomName();
        // The "players" entry holds the creator's name. lobbyProperties names the custom keys that
        // Photon exposes in the lobby room list, so "password" is listed only when a password is
        // set.
        Hashtable customRoomProperties = new Hashtable();
        customRoomProperties.Add("players", PhotonNetwork.playerName);
        string[] lobbyProperties = new string[] { "players" };
        if (!string.IsNullOrEmpty(password))
        {
            customRoomProperties.Add("password", password);
            lobbyProperties = new string[] { "players", "password" };
        }
        GA.API.Design.NewEvent("Multiplayer_Game_Create");
        PhotonNetwork.CreateRoom(roomName, true, true, maxPlayers, customRoomProperties,
            lobbyProperties);
    }

    public static void Exit()
    {
        PhotonNetwork.LeaveRoom();
    }

    public static void Disconnect()
    {
        PhotonNetwork.Disconnect();
    }

    public static string GetPlayerName(int id)
    {
        // Linear scan of the current player list; an unknown ID returns an empty string rather
        // than null.
        for (int index = 0; index < PhotonNetwork.playerList.Length; ++index)
        {
            if (PhotonNetwork.playerList[index].ID.Equals(id))
                return PhotonNetwork.playerList[index].name;
        }
        return string.Empty;
    }

    public static bool IsValidPlayerId(int id)
    {
        for (int index = 0; index < PhotonNetwork.playerList.Length; ++index)
        {
            if (PhotonNetwork.playerList[index].ID.Equals(id))
                return true;
        }
        return false;
    }

    public static void DestroyAllPlayerObjects(PhotonPlayer[] players)
    {
        // Reading Length on a null array throws, so callers must pass an array, even an empty one.
        for (int index = 0; index < players.Length; ++index)
            PhotonNetwork.DestroyPlayerObjects(players[index]);
    }

    public static void DestroyPhotonObject(GameObject target)
    {
        PhotonNetwork.Destroy(target);
    }

    public static T DeepCopy<T>(object objectToCopy)
    {
        // The object is serialized into a fresh stream, the stream is rewound to its start, and a
        // separate object graph is read back. A type that BinaryFormatter cannot serialize makes
        // Serialize throw, and a result that is not a T makes the cast throw.
        MultiplayerUtils.memoryStream = new MemoryStream();
        MultiplayerUtils.binaryFormatter = new BinaryFormatter();
        MultiplayerUtils.binaryFormatter.Serialize(
            MultiplayerUtils.memoryStream, objectToCopy);
        MultiplayerUtils.memoryStream.Seek(0L, SeekOrigin.Begin);
        return (T) MultiplayerUtils.binaryFormatter.Deserialize(
            MultiplayerUtils.memoryStream);
    }

    public static string CreateUniqueRoomName()
    {
        // The search starts from the current room count; for example, with 3 rooms listed it tries
        // suffix 4, then 5, and so on until IsRoomNameUnique accepts a name.
        int roomNumber = PhotonNetwork.GetRoomList().Length;
        string checkForName = string.Empty;
        bool isUnique = false;
        while (!isUnique)
        {
            ++roomNumber;
            checkForName = Localization.Translate("default_room_name") + roomNumber;
            isUnique = MultiplayerUtils.IsRoomNameUnique(checkForName);
        }
        return checkForName;
    }

    public static bool IsRoomNameUnique(string checkForName)
    {
        RoomInfo[] roomList = PhotonNetwork.GetRoomList();
        for (int index = 0; index < roomList.Length; ++index)
        {
            // Exact, case-sensitive comparison, so a name that differs from an existing one only
            // in letter case counts as unique.
            if (roomList[index].name.Equals(checkForName))
                return false;
        }
        return true;
    }
}
