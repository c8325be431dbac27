using TMPro;
using UnityEngine;

/// <summary>
/// Shows one player's score on the end score panel.
/// </summary>
public class PlayerScoreText : MonoBehaviour
{
    public int playerIndex;

    private TextMeshProUGUI myText;

    private void Awake()
    {
        myText = GetComponent<TextMeshProUGUI>();
    }

    public void SetPlayerScoreText(float score)
    {
        // Players are counted from 1 on screen.
        myText.text = "Player " + (playerIndex + 1) + ": " + score;
    }
}
