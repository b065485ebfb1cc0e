using UnityEngine;

/// <summary>
/// On the level's landing isle: the first live blob to enter completes the level.
/// </summary>
public class LandingZone : MonoBehaviour
{
    public Blob blob;

    void OnTriggerEnter (Collider other)
    {
        if (blob != null || other.tag != "Blob" || !Blob.blob.live)
            return;

        blob = Blob.blob;
        blob.live = false;
        blob.audio.PlayOneShot(SoundManager.instance.landingZoneComplete);
        transform.parent.BroadcastMessage("OnComplete", SendMessageOptions.DontRequireReceiver);
        gameObject.AddComponent<LandingZoneLevelTransition>();
    }
}
