using UnityEngine;
using ExitGames.Client.Photon;


public class PunPlayerScores : MonoBehaviour
{
    /// <summary>
    /// Custom-property key shared by SetScore, AddScore and GetScore; changing it orphans scores
    /// stored under the old key.
    /// </summary>
    public const string PlayerScoreProp = "score";
}


internal static class ScoreExtensions
{
    public static void SetScore(this PhotonPlayer player, int newScore)
    {
        Hashtable score = new Hashtable();  // using PUN's implementation of Hashtable
        score[PunPlayerScores.PlayerScoreProp] = newScore;

        player.SetCustomProperties(score);  // this locally sets the score and will sync it in-game asap.
    }

    /// <summary>
    /// Adds to the locally known score and writes the total, e.g. 10 + 5 stores 15.
    /// </summary>
    public static void AddScore(this PhotonPlayer player, int scoreToAddToCurrent)
    {
        int current = player.GetScore();
        current = current + scoreToAddToCurrent;

        Hashtable score = new Hashtable();  // using PUN's implementation of Hashtable
        score[PunPlayerScores.PlayerScoreProp] = current;

        player.SetCustomProperties(score);  // this locally sets the score and will sync it in-game asap.
    }

    public static int GetScore(this PhotonPlayer player)
    {
        object score;
        if (player.customProperties.TryGetValue(PunPlayerScores.PlayerScoreProp, out score))
        {
            return (int) score;
        }

        // Players without the property report 0.
        return 0;
    }
}
