/*
 * Holds one running score per player, indexed by player index. InitializeScores sizes and zeroes
 * the array from the current player count and must run before any score change.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    public float[] playerScores;
    private int playerCount;

    public void InitializeScores()
    {
        playerCount = PlayerCountManager.instance.playerCount;
        playerScores = new float[playerCount];

        for (int i = 0; i < playerScores.Length; i++)
        {
            playerScores[i] = 0;
        }
    }

    public void IncreasePlayerScore(int playerIndex, float value)
    {
        playerScores[playerIndex] += value;
    }

    public void DecreasePlayerScore(int playerIndex, float value)
    {
        playerScores[playerIndex] -= value;
    }

}
