/*
 * When this rock touches the live blob while moving, it broadcasts OnKillRockDamage from the game
 * root with itself as the argument, once per matching contact point.
 */
using UnityEngine;
public class KillRock : MonoBehaviour {
	
	private void Update() {
	}
	
    private void OnCollisionEnter(Collision collision)
    {
        foreach (ContactPoint point in collision.contacts)
        {
			if(point.otherCollider.tag=="Blob" && Blob.blob.live && isDamaging) {
				Root.root.BroadcastMessage("OnKillRockDamage", gameObject, SendMessageOptions.DontRequireReceiver);
			}
        }
    }
	
	private bool isDamaging {
		get {
			// A squared speed of 1.1 means about 1.05 units per second.
			return rigidbody.velocity.sqrMagnitude >= 1.1f;
		}
	}
	
}
