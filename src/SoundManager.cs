/*
 * Holds audio clips, reachable everywhere through a static instance that Awake assigns.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    public static SoundManager instance;
    public AudioClip[] blobNotes;
    public AudioClip landingZoneComplete, landingZoneLost;

    void Awake() {
        instance = this;
    }

}
