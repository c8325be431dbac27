/*
 * Binds a UI slider to an exposed AudioMixer parameter and saves its value in PlayerPrefs. In
 * Awake each slider collects every slider in the scene that drives the same mixer variable, itself
 * included. Moving one slider sets the mixer, stores the value and moves the others to match.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SoundOnOffMixerSlider : MonoBehaviour
{
    public AudioMixer myMixer;

    public string variableNameOnMixer = "EffectsVolume";
    public string playerPrefVariable = "SoundVolume";

    public Slider mySlider;

    public float minVolume = -80f;
    public float maxVolume = 20f;

    private List<SoundOnOffMixerSlider> sameMixerSliders;

    private void Awake()
    {
        sameMixerSliders = new List<SoundOnOffMixerSlider>();
        // FindObjectsOfType returns only active objects, so sliders inactive at Awake are not kept
        // in sync.
        SoundOnOffMixerSlider[] sliders = FindObjectsOfType<SoundOnOffMixerSlider>();
        for (int i = 0; i < sliders.Length; i++)
        {
            if (sliders[i].variableNameOnMixer == variableNameOnMixer)
            {
                sameMixerSliders.Add(sliders[i]);
            }
        }
    }

    void Start()
    {
        if (!mySlider)
        {
            mySlider = GetComponent<Slider>();
        }
        mySlider.minValue = minVolume;
        mySlider.maxValue = maxVolume;
        
        // With no saved value, the mixer and slider start at 1, inside the default -80 to 20
        // range.
        float currentSoundVolumeValue = PlayerPrefs.GetFloat(playerPrefVariable, 1);
        myMixer.SetFloat(variableNameOnMixer, currentSoundVolumeValue);

        mySlider.value = currentSoundVolumeValue;
    }
    
    public void ChangeSoundVolumeWithSlider()
    {
        myMixer.SetFloat(variableNameOnMixer, mySlider.value);
        PlayerPrefs.SetFloat(playerPrefVariable, mySlider.value);

        for (int i = 0; i < sameMixerSliders.Count; i++)
        {
            sameMixerSliders[i].AdjustSliderValue(mySlider.value);
        }
    }

 
    
    public void AdjustSliderValue(float value)
    {
        mySlider.value = value;
    }
}
