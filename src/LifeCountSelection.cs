/*
 * Lets the menu pick the lives per player. Start loads the saved count (2 if unset), clamps it to
 * the minLives to maxLives range and writes it to the shared DeathManager's maxLives. The two
 * buttons step that value by one, clamp it again and switch themselves on or off at the limits.
 * Each change saves and shows the new count.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class LifeCountSelection : MonoBehaviour
{

    public int minLives;
    public int maxLives;
    public Button decreasePlayerButton;
    public Button increasePlayerButton;
    public TextMeshProUGUI displayText;


    // Start is called before the first frame update
    void Start()
    {
        int tempLifeCount = PlayerPrefs.GetInt("LifeCount", 2);
        if (tempLifeCount > maxLives)
            tempLifeCount = maxLives;

        if (tempLifeCount < minLives)
            tempLifeCount = minLives;

        // DeathManager.instance must already be set here.
        DeathManager.instance.maxLives = tempLifeCount;
        DisplayLifeCount();
    }

    private void DisplayLifeCount()
    {
        int lifeCount = DeathManager.instance.maxLives;
        // A count of 1 shows the singular label, and anything above 1 the plural.
        if (lifeCount > 1)
        {
            displayText.text = lifeCount + " Lives";
        }
        else
        {
            displayText.text = lifeCount + " Life";
        }
        PlayerPrefs.SetInt("LifeCount", lifeCount);


    }


    public void IncreaseLifeCount()
    {
        DeathManager.instance.maxLives += 1;
        // With maxLives 5, raising 5 gives 6, which clamps back to 5 and disables the increase
        // button.
        if (DeathManager.instance.maxLives >= maxLives)
        {
            DeathManager.instance.maxLives = maxLives;
            increasePlayerButton.interactable = false;
        }

        if (DeathManager.instance.maxLives > minLives)
        {
            decreasePlayerButton.interactable = true;
        }
        if (DeathManager.instance.maxLives < maxLives)
        {
            increasePlayerButton.interactable = true;
        }


        DisplayLifeCount();
    }

    public void DecreaseLifeCount()
    {
        DeathManager.instance.maxLives -= 1;
        if (DeathManager.instance.maxLives <= minLives)
        {
            DeathManager.instance.maxLives = minLives;
            decreasePlayerButton.interactable = false;
        }

        if (DeathManager.instance.maxLives > minLives)
        {
            decreasePlayerButton.interactable = true;
        }
        if (DeathManager.instance.maxLives < maxLives)
        {
            increasePlayerButton.interactable = true;
        }

        DisplayLifeCount();
    }

}
