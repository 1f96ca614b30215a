/*
 * Shows, each GUI frame, the gap between Photon's server time and the local tick count, with a
 * button that asks Photon to fetch a fresh server timestamp.
 */
using System;
using UnityEngine;

/// <summary>
/// Example on how to use FetchServerTimestamp and ServerTimeInMilliseconds
/// </summary>
public class ServerTime:MonoBehaviour
{
    private void OnGUI()
    {
        GUILayout.BeginArea(new Rect(Screen.width / 2 - 100, 0, 200, 30));
        GUILayout.Label(string.Format("Time Offset: {0}",PhotonNetwork.networkingPeer.ServerTimeInMilliSeconds - Environment.TickCount));
        if (GUILayout.Button("fetch"))
        {
            PhotonNetwork.FetchServerTimestamp();
        }
        GUILayout.EndArea();
    }
}
