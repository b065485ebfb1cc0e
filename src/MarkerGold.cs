using UnityEngine;

/// <summary>
/// Gold energy: the live blob consumes it once and turns gold.
/// </summary>
public class MarkerGold : MonoBehaviour
{
    public bool consumed;
    public bool despawned;

    void OnTriggerEnter (Collider other)
    {
        if (consumed || other.tag != "Blob" || !Blob.blob.live)
            return;

        consumed = true;
        Blob.blob.energyManager.MakeGold();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Sent by Floor when the marker falls into the lava.
    /// </summary>
    public void OnFloorCollision ()
    {
        despawned = true;
    }
}
