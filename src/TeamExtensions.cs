using UnityEngine;
using ExitGames.Client.Photon;


internal static class TeamExtensions
{
    public static PunTeams.Team GetTeam(this PhotonPlayer player)
    {
        object teamId;
        if (player.customProperties.TryGetValue("team", out teamId))
        {
            // The team is stored as a byte (see SetTeam), so it is unboxed as byte before the enum
            // cast.
            return (PunTeams.Team)((byte)teamId);
        }

        // No team property means Team.none.
        return PunTeams.Team.none;
    }

    /// <summary>
    /// Switch the local player off the current team and joins the one passed in.
    /// </summary>
    /// <remarks>
    /// Internally this calls PhotonPlayer.SetCustomProperties, which causes a OnPhotonPlayerPropertiesChanged callback in everyone (including the sender).
    /// To use this, the clients have to be in a room.
    /// </remarks>
    /// <param name="player"></param>
    /// <param name="team">New team.</param>
    public static void SetTeam(this PhotonPlayer player, PunTeams.Team team)
    {
        // Only warns; the property write below still runs.
        if (!PhotonNetwork.connectedAndReady)
        {
            Debug.LogWarning("JoinTeam was called in state: " + PhotonNetwork.connectionStateDetailed + ". Not connectedAndReady.");
        }

        PunTeams.Team currentTeam = GetTeam(PhotonNetwork.player);

        // switch only if the team differs
        if (currentTeam != team)
        {
            PhotonPlayer p = PhotonNetwork.player;  // shorter
            Hashtable props = new Hashtable() { { "team", (byte)team } };
            p.SetCustomProperties(props);
        }
    }
}
