/*
 * Shows, near the top centre, the server time minus the local tick count in milliseconds; the
 * button asks Photon for a fresh server timestamp.
 */
using System;
using UnityEngine;

public class ServerTime : MonoBehaviour
{
    #region UNITY
    private void OnGUI()
    {
        GUILayout.BeginArea(new Rect(Screen.width/2 -100, 0, 200, 30));
        GUILayout.Label (String.Format("Time Offset: {0}", PhotonNetwork.networkingPeer.ServerTimeInMilliSeconds - System.Environment.TickCount));
        if (GUILayout.Button ("fetch"))
        {
            PhotonNetwork.FetchServerTimestamp();
        }
        GUILayout.EndArea();
    }
    #endregion
}
