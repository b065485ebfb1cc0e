/*
 * A one-shot explosion that snaps to the blob, tints its three particle systems from the blob's
 * second satiation tint and switches the blob's material to a dissolve shader. It destroys itself
 * once the explosion's duration has passed. While it is alive, Update keeps the tint in sync and
 * fades the tint's alpha toward zero.
 */
using UnityEngine;
using System.Collections;

public class BlobExplosion : MonoBehaviour
{
    public ParticleSystem stars1;
    public ParticleSystem stars2;
    public ParticleSystem explosion;
    
    public float fadeDuration = 0.5f;

    Blob blob;

	IEnumerator Start ()
	{
	    blob = Blob.blob;

        transform.position = blob.transform.position;
        transform.forward = blob.transform.forward;

        Color tint = blob.satiationTint2.WithAlphaAt(0.8f);
        stars1.startColor = stars2.startColor = explosion.startColor = tint;

	    explosion.Play(true);
	    blob.renderer.material.shader = Shader.Find("Friction/Blob Additive (Dissolve)");

        yield return new WaitForSeconds(explosion.duration);
        Destroy(gameObject);
	}
	
	void Update ()
	{
        Color tint = blob.satiationTint2.WithAlphaAt(0.8f);
        stars1.startColor = stars2.startColor = explosion.startColor = tint;
	
	    // Each frame moves deltaTime/fadeDuration of the remaining alpha toward 0, so the fade
	    // eases out; at 60 fps with 0.5 s that is about 3% per frame.
	    blob.satiationTint2 = Color.Lerp(blob.satiationTint2, blob.satiationTint2.WithAlphaAt(0), Time.deltaTime / fadeDuration);
	}
}
