/*
 * Exposes the music AudioSource through a static instance that Awake sets and OnDestroy clears.
 */
using UnityEngine;

public class GameAudioManager : MonoBehaviour
{
    public static GameAudioManager instance;

    public AudioSource music;

    void Awake ()
    {
        instance = this;
    }

    void OnDestroy ()
    {
        instance = null;
    }
}
