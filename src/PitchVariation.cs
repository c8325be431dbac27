/*
 * Gives an AudioSource on the same object a random pitch between minValue and maxValue at start
 * and, if keepSwitching is set, picks a new pitch every half second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PitchVariation : MonoBehaviour
{
    public float minValue = 0.95f;
    public float maxValue = 1.05f;

    public bool keepSwitching;

    private AudioSource myAudio;
    
    // Start is called before the first frame update
    void Start()
    {
        myAudio = GetComponent<AudioSource>();
        if (myAudio)
        {
            myAudio.pitch = Random.Range(minValue, maxValue);
            if (keepSwitching)
            {
                StartCoroutine(KeepSwitchingPitch());
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    IEnumerator KeepSwitchingPitch()
    {
        // Clearing keepSwitching stops the loop at its next check, after at most one more pitch
        // change.
        while (keepSwitching)
        {
            yield return new WaitForSeconds(.5f);
            myAudio.pitch = Random.Range(minValue, maxValue);
        }
        
    }
}
