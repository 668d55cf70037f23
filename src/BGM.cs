/*
 * Keeps one background-music AudioSource alive across scene loads in a static field, so
 * ToggleMusic can start or stop it from any scene.
 */
using UnityEngine;

public class BGM : MonoBehaviour
{
    private static AudioSource bgm;
    private void Awake()
    {
        bgm = GetComponent<AudioSource>();
        DontDestroyOnLoad(gameObject);
        ToggleMusic(Settings.isMusicOn);
    }

    public static void ToggleMusic(bool music)
    {
        if (music == true)
        {
            if (bgm.isPlaying) return;
            bgm.Play();
        }
        else
        {
            bgm.Stop();
        }
    }
}
