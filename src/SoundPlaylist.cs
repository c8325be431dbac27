using UnityEngine;

/// <summary>
/// Plays a random clip of its list on the AudioSource of its object.
/// </summary>
public class SoundPlaylist : MonoBehaviour
{
    public AudioClip[] sfx1Clips;

    private AudioSource myAudio;

    private void Awake()
    {
        myAudio = GetComponent<AudioSource>();
    }

    public void PlayRandomClipSFX1()
    {
        myAudio.PlayOneShot(sfx1Clips[Random.Range(0, sfx1Clips.Length)]);
    }
}
