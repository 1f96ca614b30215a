/*
 * Copies the signed-in session's profile into the Photon player's name and custom properties, then
 * returns a new connector. Without a session it logs an error and returns null, so callers must
 * check the result.
 */
using UnityEngine;
using System.Collections;
using HutongGames.PlayMaker;

/// <summary>
/// This class is used to hold logic info about basic photon calls and the establishment of online connectivity with master servers.
/// </summary>
public static class PhotonConnection {

    public const string MULTIPLAYER_VERSION = "1.1.1";

    public static IPhotonConnector Connect() {
        if (!SessionManager.hasSession) {
            Debug.LogError("[PHOTONCONNECTION] We have no session to connect with");
            return null;
        }
        // The player's properties are set before the connector is created.
        SetPlayerProperties(SessionManager.session.person, SessionManager.session.data);
        return new PhotonConnector();
    }

    /// <summary>
    /// A null picture link is sent as an empty string and null game data as zero win points, but
    /// person itself must not be null.
    /// </summary>
    static void SetPlayerProperties(Person person, GameData data) {
        PhotonNetwork.player.name = person.name;
        //set custom properties
        PhotonNetwork.player.SetCustomProperties(new Hashtable() {
            { "id", person.id },
            { "name", person.name },
            { "picture", ( person.pictureUrl == null ) ? string.Empty : person.pictureUrl },
            { "winPoints", ( data == null ) ? 0 : data.winPoints },
        });
    }

}
