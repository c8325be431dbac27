/*
 * Mirrors a UI toggle into DeathManager's allowBots flag and the saved BotsAllowed preference.
 * Start loads the preference into the toggle and applies it once, and AllowOrRemoveBots applies
 * and saves each later change.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddBotsToggle : MonoBehaviour
{

    private Toggle myToggle;

    // Start is called before the first frame update
    void Start()
    {
        myToggle = GetComponent<Toggle>();
        // A missing key reads as 1, so bots start on.
        int botsSelected = PlayerPrefs.GetInt("BotsAllowed", 1);

        if (botsSelected == 1)
        {
            myToggle.isOn = true;
        }
        else
        {
            myToggle.isOn = false;
        }

        AllowOrRemoveBots();
    }

    public void AllowOrRemoveBots()
    {
        if (myToggle.isOn)
        {
            FindObjectOfType<DeathManager>().allowBots = true;
            PlayerPrefs.SetInt("BotsAllowed", 1);
        }
        else
        {
            FindObjectOfType<DeathManager>().allowBots = false;
            PlayerPrefs.SetInt("BotsAllowed", 0);
        }

    }

}
