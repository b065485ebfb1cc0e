/*
 * Each frame, eases the attached light's color toward the blob's satiation tint.
 */
using UnityEngine;

public class BlobLight : MonoBehaviour {
	
	public Blob blob;
	public float speed = 0.5f;
	
	void Update () {
		// Color.Lerp clamps its factor, so a large frame step snaps straight to the tint.
		light.color = Color.Lerp(light.color, blob.satiationTint, Time.deltaTime * speed);
	}
}
