/*
 * Lets the menu pick the number of players. Start loads the saved count (2 if unset), clamps it to
 * minPlayers to maxPlayers and stores it in PlayerCountManager. The buttons step it by one within
 * that range and enable or disable themselves at the limits. Each change saves the count, updates
 * the label and sets which ship controller panels are active.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerSelection : MonoBehaviour
{
    public int minPlayers;
    public int maxPlayers;
    public Button decreasePlayerButton;
    public Button increasePlayerButton;
    public TextMeshProUGUI displayText;
    /// <summary>
    /// Needs at least maxPlayers entries, since the first playerCount of them are switched on.
    /// </summary>
    public ShipUIController[] shipControllers;


    // Start is called before the first frame update
    void Start()
    {
        int tempPlayerCount = PlayerPrefs.GetInt("PlayerCount", 2);
        if (tempPlayerCount > maxPlayers)
            tempPlayerCount = maxPlayers;

        if (tempPlayerCount < minPlayers)
            tempPlayerCount = minPlayers;

        PlayerCountManager.instance.playerCount = tempPlayerCount;
        DisplayPlayerCount();
    }

    private void DisplayPlayerCount()
    {
        int playerCount = PlayerCountManager.instance.playerCount;
        if (playerCount > 1)
        {
            displayText.text = playerCount + " Players";
        }
        else
        {
            displayText.text = playerCount + " Player";
        }
        DisplayShipControllers();

        PlayerPrefs.SetInt("PlayerCount", playerCount);
    }

    private void DisplayShipControllers()
    {
        // All panels are reset first, then the first playerCount are set to steering, so lowering
        // the count turns off the highest slots.
        for (int i = 0; i < shipControllers.Length; i++)
        {
            shipControllers[i].DisableAllButtons();
        }
        for (int i = 0; i < PlayerCountManager.instance.playerCount; i++)
        {
            shipControllers[i].SwitchToSteeringMode();
        }
    }

    public void IncreasePlayerCount()
    {
        PlayerCountManager.instance.playerCount += 1;
        if (PlayerCountManager.instance.playerCount >= maxPlayers)
        {
            PlayerCountManager.instance.playerCount = maxPlayers;
            increasePlayerButton.interactable = false;
        }

        if (PlayerCountManager.instance.playerCount > minPlayers)
        {
            decreasePlayerButton.interactable = true;
        }
        if (PlayerCountManager.instance.playerCount < maxPlayers)
        {
            increasePlayerButton.interactable = true;
        }


        DisplayPlayerCount();
    }

    public void DecreasePlayerCount()
    {
        // With minPlayers 1, lowering 1 gives 0, which clamps back to 1 and disables the decrease
        // button. The later check then re-enables the increase button while below maxPlayers.
        PlayerCountManager.instance.playerCount -= 1;
        if (PlayerCountManager.instance.playerCount <= minPlayers)
        {
            PlayerCountManager.instance.playerCount = minPlayers;
            decreasePlayerButton.interactable = false;
        }

        if (PlayerCountManager.instance.playerCount > minPlayers)
        {
            decreasePlayerButton.interactable = true;
        }
        if (PlayerCountManager.instance.playerCount < maxPlayers)
        {
            increasePlayerButton.interactable = true;
        }

        DisplayPlayerCount();
    }

}
