/*
 * Plays one clip chosen at random from soundtrack at Start, and keeps its object alive across
 * scene loads.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public AudioClip[] soundtrack;

    private AudioSource track;

    private void Awake()
    {
        track = GetComponent<AudioSource>();
        DontDestroyOnLoad(this);
    }

    private void Start()
    {
        track.clip = soundtrack[Random.Range(0, soundtrack.Length)];
        track.Play();
    }
}
