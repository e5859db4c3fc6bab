/*
 * Plays one clip at a time through the object's AudioSource; each PlaySound call replaces the clip
 * and restarts playback.
 */
using UnityEngine;

public class AudioScript : MonoBehaviour
{
    public AudioClip[] audioToPlay;

    private AudioSource audioPl;

    private void Awake()
    {
        audioPl = GetComponent<AudioSource>();
    }

    public void PlaySound(AudioClip audio)
    {
        audioPl.clip = audio;
        audioPl.Play();
    }
}
