/*
 * Watches the blob every frame. It plays the blob's light particles while the target tint is dark
 * and the blob is live, and stops them otherwise. It also broadcasts OnDead with LavaFall from
 * Root while a live blob is below depthOfDeath.
 */
using UnityEngine;

public class BlobManager : MonoBehaviour
{
    public static BlobManager instance;

    public Renderer backgroundTone;
    public Blob blob;
    public float depthOfDeath;
    public Material floorMaterial;

    Color averageBlobColor
    {
        get
        {
            // Only one tint is summed, so the result equals blob.targetTint.
            float r = 0, g = 0, b = 0, a = 0;
            
            r += blob.targetTint.r;
            g += blob.targetTint.g;
            b += blob.targetTint.b;
            a += blob.targetTint.a;
            
            return new Color(r, g, b, a);
        }
    }

    void Awake ()
    {
        instance = this;
    }

	void Start ()
	{
	}
	
	void Update ()
	{
        Color color = averageBlobColor;
        // Brightness is the largest RGB channel; e.g. (0.1, 0.2, 0.25) gives 0.25, which is below
        // 0.3, so the light turns on.
        float brightness = Mathf.Max(color.r, color.g, color.b);
        
        if (brightness < 0.3f)
        {
            if (!blob.light.isPlaying && blob.live)
            {
                blob.light.Play(true);
            }
        }
        else
        {
            if (blob.light.isPlaying)
            {
                blob.light.Stop(true);
            }
        }
	
        // Fell into lava
	    if (blob.transform.position.y < depthOfDeath && blob.live)
	    {
	        Root.root.BroadcastMessage("OnDead", Blob.DamageType.LavaFall, SendMessageOptions.DontRequireReceiver);
	    }
	}
}
