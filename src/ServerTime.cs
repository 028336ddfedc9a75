using System;
using UnityEngine;

/// <summary>
/// Shows how time syncs between clients, using a common basis (PhotonNetwork.ServerTimestamp).
/// </summary>
public class ServerTime : Photon.MonoBehaviour
{
    void OnGUI()
    {
        GUILayout.BeginArea(new Rect(Screen.width / 2 - 100, 0, 200, 30));
        // The offset is server time minus this machine's tick count, in milliseconds. "fetch" asks
        // for a fresh server timestamp.
        GUILayout.Label(string.Format("Time Offset: {0}", PhotonNetwork.networkingPeer.ServerTimeInMilliSeconds - Environment.TickCount));

        if (GUILayout.Button("fetch"))
        {
            PhotonNetwork.FetchServerTimestamp();
        }
        GUILayout.EndArea();
    }
}
