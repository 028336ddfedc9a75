/*
 * Keeps a player's team as a byte under the "team" custom property, with no property read as
 * PunTeams.Team.none.
 */
using UnityEngine;
using ExitGames.Client.Photon;

internal static class TeamExtensions
{
    public static PunTeams.Team GetTeam(this PhotonPlayer player)
    {
        object team;
        if (player.customProperties.TryGetValue("team", out team))
        {
            // Unboxed as byte, matching how SetTeam writes the value.
            return (PunTeams.Team)(byte)team;
        }

        return PunTeams.Team.none;
    }

    public static void SetTeam(this PhotonPlayer player, PunTeams.Team team)
    {
        // Only warns; the property is still set below.
        if (!PhotonNetwork.connectedAndReady)
        {
            Debug.LogWarning("JoinTeam was called in state: " + PhotonNetwork.connectionStateDetailed + ". Not connectedAndReady.");
        }

        PunTeams.Team playerCurrentTeam = player.GetTeam();
        // Skips the SetCustomProperties call when the team is unchanged.
        if (playerCurrentTeam != team)
        {
            Hashtable props = new Hashtable() { { "team", (byte)team } };
            player.SetCustomProperties(props);
        }
    }
}
