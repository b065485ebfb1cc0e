/*
 * Activation runs a sequence that plays the explosion and drops the floor part. It then eases the
 * base part toward a point 5 units below for 1.5 seconds before letting it fall too. Ten seconds
 * later it freezes both parts and parks them at y -5000. Restart stops the sequence by name and
 * freezes both parts again without moving them back.
 */
using UnityEngine;
using System.Collections;

public class FlimsyExplosivePlatform : MonoBehaviour
{
    public GameObject basePart;
    public GameObject floorPart;
    public ParticleSystem explosion;
	
	private IEnumerator OnActivatedCO() {
		explosion.Play();
		floorPart.rigidbody.isKinematic = false;
		floorPart.rigidbody.useGravity = true;
		basePart.audio.Play();
		float t = 0;
		Vector3 movementTarget = basePart.transform.position - new Vector3( 0.0f, 5.0F, 0.0f);
		while (t < 1.5F)
		{
			iTween.MoveUpdate(basePart, movementTarget, 5f);  
			t += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		basePart.rigidbody.isKinematic = false;
		basePart.rigidbody.useGravity = true;
		yield return new WaitForSeconds(10.0f);
		basePart.rigidbody.isKinematic = true;
		floorPart.rigidbody.isKinematic = true;
		basePart.transform.position = new Vector3(0,-5000,0);
		floorPart.transform.position = new Vector3(0,-5000,0);
		yield return null;
	}
	
	public void OnRestart() {
		StopCoroutine("OnActivatedCO");
		basePart.rigidbody.isKinematic = true;
		floorPart.rigidbody.isKinematic = true;
	}
	
	public void OnActivated() {
		StartCoroutine("OnActivatedCO");
	}
	
}
