/*
 * Plays the blob's sounds and particle effects in response to messages such as floor contact,
 * damage, restart and landing. Every sound goes through the single AudioSource on the shared Blob,
 * so each handler swaps the clip and its settings. The looping idle noise is restored on start,
 * restart and landing, and Update bends its pitch only while that clip is loaded.
 */
using UnityEngine;

/// <summary>
/// Handles animation events from the blob avatar.
/// </summary>
[RequireComponent(typeof(Blob))]
public class BlobAnimation : MonoBehaviour
{
    public GameObject drownFx;
    public GameObject explosionFx;
    public GameObject dissolveFx;
    public AudioClip blobExplosionSound;
    public AudioClip blobDissolveSound;
    public AudioClip blobNoiseSound;
	
	/// <summary>
	/// Taken from the static Blob.blob in Start rather than from this object's own Blob component.
	/// </summary>
	Blob blob;
	
	void Start ()
	{
		blob = Blob.blob;
		OnRestart ();
	}
	
	void Update ()
	{
	    // Adjust idle sound pitch
	    if (blob.audio.clip == blobNoiseSound)
	    {
	        // Pitch spans 0.5 to 1.5 with idle speed as a fraction of max speed, clamped to that
	        // range; e.g. idleSpeed 2.5 of maxSpeed 5 gives 1.0.
	        blob.audio.pitch = Mathf.Lerp(0.5f, 1.5f, Mathf.Clamp01(blob.idleSpeed / blob.maxSpeed));
	    }
	}
	
	
	void OnEnable ()
	{
	}
	
	public void EnableNoise ()
    {
        blob.audio.clip = blobNoiseSound;
        blob.audio.dopplerLevel = 0.25f;
        blob.audio.pitch = 1;
        blob.audio.loop = true;
        blob.audio.volume = 0.1f;
        blob.audio.Play();
    }
    
	public void OnBlobTouchedFloor ()
	{
	    GameObject tfx = HierarchicalPrefabUtility.Instantiate(drownFx);
	    // The effect keeps the blob's horizontal position but sits one unit above the object named
	    // Lava.
	    tfx.transform.position = (transform.position.WithYAt(GameObject.Find("Lava").transform.position.y)) + new Vector3(0, 1, 0);
	    tfx.GetComponentInChildren<ParticleSystem>().Play(true);
	}
	
	public void OnKillRockDamage (GameObject sender)
	{
        GameObject tfx = HierarchicalPrefabUtility.Instantiate(explosionFx, transform.position, transform.rotation);
        // Parenting makes the explosion move with the blob.
        tfx.transform.parent = transform;
        blob.audio.clip = blobExplosionSound;
        blob.audio.pitch = 1;
        blob.audio.loop = false;
        blob.audio.Play();
	}
	
	public void OnEnergyLostDamage (GameObject sender)
	{
        GameObject tfx = HierarchicalPrefabUtility.Instantiate(dissolveFx, transform.position, transform.rotation);
        tfx.transform.parent = transform;
        blob.audio.clip = blobDissolveSound;
        blob.audio.pitch = 1;
        blob.audio.loop = false;
        blob.audio.Play();
	}
	
	public void OnRestart ()
	{
	    EnableNoise();
	}
	
	public void OnLevelLanded ()
	{
	    EnableNoise();
	}
}
