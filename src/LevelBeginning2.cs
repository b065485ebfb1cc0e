/*
 * Opens the second opening level. After a second it re-enables lava, then fades the white screen
 * out over 3 seconds. It fades the super beam over 10 seconds and raises the landing isle from 50
 * units below. Three seconds later it makes the blob live and guided.
 */
using UnityEngine;
using System.Collections;
public class LevelBeginning2 : MonoBehaviour {
	public SuperBeam superBeam;

	private IEnumerator Start() {
		yield return new WaitForSeconds(1.0f);
		
		
		Floor.floor.SetLavaEnabled(true);
		// Waits a frame after enabling lava before the screen starts to fade.
		yield return new WaitForEndOfFrame();
		
		
		
		WhiteScreenFade.fade.Fade(0f, 3.0f);
		yield return new WaitForSeconds(3.0f);
		
		superBeam = GameObject.Find("SuperBeam").GetComponent<SuperBeam>();
		
		
		FadeOutBeam();
		
		GameObject landingIsle = GameObject.Find("LandingIsle");
		
		iTween.MoveFrom(
			landingIsle,
			iTween.Hash(
				"position", landingIsle.transform.position+new Vector3(0f, -50f, 0f),
				"time", 10.0f,
				"easetype", iTween.EaseType.easeOutExpo
			)
		);
		
		yield return new WaitForSeconds(3.0f);
		
		Blob.blob.live = true;
		Blob.blob.energyManager.MakeGuided();
	}
	
	[UniversalInspectorAction(Label = "FadeOutBeam")]
	public void FadeOutBeam() {
		StartCoroutine(superBeam.FadeOut(10.0f));
	}
	
}
