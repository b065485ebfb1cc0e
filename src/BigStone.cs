/*
 * A stone stays frozen until it is activated, then drops under gravity and plays its fall-off
 * clip. Its first floor contact spawns a crack effect and plays the hit clip, and restart freezes
 * it again and clears the counters.
 */
using UnityEngine;
public class BigStone : MonoBehaviour
{
	public GameObject crackPrefab;
	public int hits;
	public AudioClip fallOffClip;
	public AudioClip hitClip;
	public bool activated;
    private void OnCollisionEnter(Collision collision)
    {
        foreach (ContactPoint point in collision.contacts)
        {
			if(point.otherCollider.tag=="Floor") {
				// hits counts every floor contact point, so the effect and sound fire only on the
				// very first point, even within a single collision.
				if(hits<1) {
					if(crackPrefab==null) {
						Debug.LogWarning("Assign crackPrefab to have a nicer earth collision fx");
					} else {
						GameObject fx = Instantiate(crackPrefab) as GameObject;
						fx.transform.position = point.point;
						fx.particleSystem.Play(true);
					}
					if(audio!=null) {
						audio.clip = hitClip;
						audio.Play();
					}
				}
				hits++;
			}
        }
    }
	public void OnActivated() {
		// Repeated activation messages would otherwise replay the fall-off clip.
		if(activated) {
			return;
		}
		activated = true;
		rigidbody.isKinematic = false;
		rigidbody.useGravity = true;
		if(audio!=null) {
			audio.clip = fallOffClip;
			audio.Play();
		}
	}
	public void OnRestart() {
		rigidbody.isKinematic = true;
		rigidbody.useGravity = false;
		hits = 0;
		activated = false;
	}
}
