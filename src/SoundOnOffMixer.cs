/*
 * Toggles a sound channel on an AudioMixer on and off and keeps the choice in PlayerPrefs under
 * playerPrefVariable, where 1 means on, 0 means off and a missing key counts as on. The button
 * sprite follows the state. Every toggle sends an analytics event naming the mixer variable and
 * the new state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SoundOnOffMixer : MonoBehaviour
{
    public Sprite soundOnSprite;
    public Sprite soundOffSprite;

    public AudioMixer myMixer;

    public string variableNameOnMixer = "EffectsVolume";
    public string playerPrefVariable = "SoundOn";


    void Start()
    {
        Debug.Log("sound variable: " + variableNameOnMixer + ", " + PlayerPrefs.GetInt(playerPrefVariable));
        
        // Any stored value other than 0 or 1 matches neither branch, so neither the sprite nor the
        // mixer is changed.
        if (PlayerPrefs.GetInt(playerPrefVariable, 1) == 1)
        {
            //1 = TRUE/ON
            GetComponent<Button>().image.sprite = soundOnSprite;
            myMixer.SetFloat(variableNameOnMixer, 1);
        } else if (PlayerPrefs.GetInt(playerPrefVariable) == 0)
        {
            //0 = FALSE/OFF
            GetComponent<Button>().image.sprite = soundOffSprite;
            myMixer.SetFloat(variableNameOnMixer, -90);
        }
    }

    public void SwitchSound()
    {
        // Flips the stored value and applies it at once; a stored value other than 0 or 1 is left
        // unchanged.
        if (PlayerPrefs.GetInt(playerPrefVariable, 1) == 1)
        {
            PlayerPrefs.SetInt(playerPrefVariable, 0);
            GetComponent<Button>().image.sprite = soundOffSprite;
            myMixer.SetFloat(variableNameOnMixer, -90);
            
            string eventName = "soundOnOff";
            var eventValues = new Dictionary<string, object>();
            
            eventValues.Add(variableNameOnMixer,"Off");
            Analytics.CustomEvent(eventName,eventValues);
           
        }
        else if (PlayerPrefs.GetInt(playerPrefVariable, 1) == 0)
        {
            PlayerPrefs.SetInt(playerPrefVariable, 1);
            GetComponent<Button>().image.sprite = soundOnSprite;
            myMixer.SetFloat(variableNameOnMixer, 1);

            string eventName = "soundOnOff";
            var eventValues = new Dictionary<string, object>();
            
            eventValues.Add(variableNameOnMixer,"On");
            Analytics.CustomEvent(eventName,eventValues);
        }
    }
}
