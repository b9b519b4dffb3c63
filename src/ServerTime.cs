/*
 * Shows the gap between Photon's server timestamp and the local tick count, with a button that
 * fetches a new server timestamp.
 */
using System;
using UnityEngine;

public class ServerTime : MonoBehaviour
{
    private void OnGUI()
    {
        // A 200-wide area centered at the top: on a 1920-wide screen x is 860.
        GUILayout.BeginArea(new Rect(Screen.width / 2 - 100, 0, 200, 30));
        GUILayout.Label(string.Format("Time Offset: {0}", PhotonNetwork.ServerTimestamp - Environment.TickCount));
        if (GUILayout.Button("fetch"))
        {
            // this does round trip and sets initial offset
            PhotonNetwork.FetchServerTimestamp();
        }
        GUILayout.EndArea();
    }
}
