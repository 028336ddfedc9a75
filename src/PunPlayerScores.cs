using UnityEngine;

using ExitGames.Client.Photon;

/// <summary>
/// Holds the key of the player property that stores a player's score.
/// The score itself is read and written via the ScoreExtensions methods on PhotonPlayer.
/// </summary>
public class PunPlayerScores : Photon.MonoBehaviour
{
    public const string PlayerScoreProp = "score";
}

internal static class ScoreExtensions
{
    /// <summary>
    /// The table holds only the score key, so no other custom property is written.
    /// </summary>
    public static void SetScore(this PhotonPlayer player, int newScore)
    {
        Hashtable scoreProp = new Hashtable();
        scoreProp[PunPlayerScores.PlayerScoreProp] = newScore;
        player.SetCustomProperties(scoreProp);
    }

    /// <summary>
    /// Adds to the locally cached score and sends the sum. For example, score 5 plus 3 sends 8.
    /// </summary>
    public static void AddScore(this PhotonPlayer player, int scoreToAddToCurrent)
    {
        int current = player.GetScore();
        current = current + scoreToAddToCurrent;

        Hashtable scoreProp = new Hashtable();
        scoreProp[PunPlayerScores.PlayerScoreProp] = current;
        player.SetCustomProperties(scoreProp);
    }

    /// <summary>
    /// A player with no score property yet counts as 0. A stored value that is not an int makes the
    /// cast throw.
    /// </summary>
    public static int GetScore(this PhotonPlayer player)
    {
        object score;
        if (player.customProperties.TryGetValue(PunPlayerScores.PlayerScoreProp, out score))
        {
            return (int)score;
        }

        return 0;
    }
}
