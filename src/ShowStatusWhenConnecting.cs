/*
 * Shows a centered box with animated "Connecting" dots and Photon's detailed connection state
 * until the client has joined a room, then turns itself off so OnGUI stops.
 */
using UnityEngine;


public class ShowStatusWhenConnecting : MonoBehaviour
{
    public GUISkin Skin;

    #region UNITY
    private void OnGUI()
    {
        if (this.Skin != null)
        {
            GUI.skin = this.Skin;
        }

        float width = 400;
        float height = 100;

        Rect windowRect = new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height);
        GUILayout.BeginArea(windowRect, GUI.skin.box);
        // The skin must define at least one custom style.
        GUILayout.Label("Connecting" + this.GetConnectingDots(), GUI.skin.customStyles[0]);
        GUILayout.Label("Status: " + PhotonNetwork.connectionStateDetailed);
        GUILayout.EndArea();

        if (PhotonNetwork.connectionStateDetailed == PeerState.Joined)
        {
            this.enabled = false;
        }
    }
    #endregion

    /// <summary>
    /// Depending on the time, returns between 0 and 3 dots. Used to visualize "moving" time.
    /// </summary>
    /// <returns>Between 0 and 3 dots.</returns>
    private string GetConnectingDots()
    {
        string dots = string.Empty;
        // The count advances three times per second and cycles from 0 to 3: at 1.2 s, 3.6 % 4
        // floors to 3; at 1.5 s, 4.5 % 4 floors to 0.
        int dotCount = Mathf.FloorToInt((Time.timeSinceLevelLoad * 3) % 4);

        for (int i = 0; i < dotCount; i++)
        {
            dots += " .";
        }

        return dots;
    }
}
