/*
 * Keeps one background music player alive across scene loads; later copies destroy themselves in
 * Awake, and other scripts drive playback through Play, Pause and Stop.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public AudioClip backgroundMusic;
    AudioSource audio;

    private static MusicManager _instance;

    public void Start()
    {
        audio = GetComponent<AudioSource>();
        audio.clip = backgroundMusic;
    }
    public static MusicManager instance
     {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<MusicManager>();
                // The lazy lookup also marks the found object persistent, matching what Awake does
                // for the first instance.
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        } else if (this != _instance)
        {
            // A copy that arrives with a reloaded scene removes itself so the surviving instance
            // keeps playing.
            Destroy(gameObject);
        }
    }

    public void Play()
    {
        audio.Play();
    }

    public void Pause()
    {
        audio.Pause();
    }

    public void Stop()
    {
        audio.Stop();
    }
}
