/*
 * Keeps the background music across scenes. Play starts the looping clip unless it is playing
 * already, so the menu and every battle can call it.
 */
using UnityEngine;

public class MusicManager : SingletonMonoBehaviour<MusicManager>
{
    [SerializeField]
    private AudioSource audioSource;

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
        audioSource.loop = true;
    }

    public void Play()
    {
        if (!audioSource.isPlaying)
            audioSource.Play();
    }
}
