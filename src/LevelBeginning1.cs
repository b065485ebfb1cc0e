/*
 * Runs the opening level. Start turns lava off, hides the super beam and broken crystal, gathers
 * the gold markers under this object and places the blob at StartFlyFrom. After 7 seconds it
 * brings the blob to life and broadcasts OnLevelLanded. Update watches the markers and broadcasts
 * OnEveryGoldEnergyCollected once all are consumed or despawned. That message runs a cutscene: the
 * crystal shatters, the blob autopilots to the nearer placement waypoint, the super beam fires
 * with a white flash, and Level_Beginning2 is loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class LevelBeginning1 : MonoBehaviour
{
    public List<MarkerGold> goldMarkers;
    public GameObject platformParent;
    public GameObject giantCrystal;
    public GameObject brokenCrystal;
	public SuperBeam superBeam;
    public GameObject giantFlower;
    public bool everyGoldEnergyCollected;
    public bool bigRedEnergyCollected;
    private Blob blob;
	
	private IEnumerator Start() {
		blob = Blob.blob;
		
		Floor.floor.SetLavaEnabled(false);
		
		superBeam = GameObject.Find("SuperBeam").GetComponent<SuperBeam>();
		superBeam.gameObject.SetActive(false);
		
		giantFlower = GameObject.Find("GiantMarkerGuidance");
		
		brokenCrystal.SetActive(false);
        // Markers are collected once, so any added under this object later are never checked.
        goldMarkers = new List<MarkerGold>(gameObject.GetComponentsInChildren<MarkerGold>());
		TutorialManager.instance.assistant = GameObject.Find("Assistant");
		GameObject startFlyFrom = GameObject.Find("StartFlyFrom");
		blob.transform.position = startFlyFrom.transform.position;
		blob.transform.forward = startFlyFrom.transform.forward;
		blob.UpdateOrigin();
		// The loading area sits at StartFlyFrom with z set to 30, and the camera is moved over it
		// while keeping its own height.
		LoadingArea.instance.transform.position = GameObject.Find("StartFlyFrom").transform.position.WithChangedZ(30.0f);
		SmoothFollowBlob.instance.transform.position = LoadingArea.instance.transform.position.WithYAt(SmoothFollowBlob.instance.transform.position.y);
        yield return new WaitForSeconds(7.0f);
		blob.live = true;
		blob.renderer.enabled = true;
		blob.rigidbody.isKinematic = false;
		blob.trail.enableEmission = true;
		Root.root.BroadcastMessage("OnLevelLanded");
	}
	
	private void Update() {
		// The flag limits the check and broadcast to one time. If no markers were found, the empty
		// list counts as all collected and the broadcast goes out on the first frame.
		if(goldMarkers!=null && !everyGoldEnergyCollected) {
			bool every = true;
			foreach(MarkerGold marker in goldMarkers) {
				if(!marker.consumed && !marker.despawned) {
					every = false;
				}
			}
			if(every) {
				everyGoldEnergyCollected = true;
				Root.root.BroadcastMessage("OnEveryGoldEnergyCollected", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	private IEnumerator OnEveryGoldEnergyCollectedCO() {
		giantCrystal.SetActive(false);
		brokenCrystal.SetActive(true);
		brokenCrystal.audio.Play();
		yield return new WaitForSeconds(3f);
		Blob.blob.live = false;
		// The blob stops being live while autopilot ignores that flag. ignoreLive is cleared at
		// the end, but live stays false here and is set again by LevelBeginning2.
		Blob.blob.autoPilot.ignoreLive = true;
		
		// Chooses whichever of WP_PlaceL and WP_PlaceR is closer to the blob; a tie goes to
		// WP_PlaceR.
		if(Vector3.Distance(GameObject.Find("WP_PlaceL").transform.position, blob.transform.position) < Vector3.Distance(GameObject.Find("WP_PlaceR").transform.position, blob.transform.position)) {
			Blob.blob.autoPilot.MoveTo("WP_PlaceL");
		} else {
			Blob.blob.autoPilot.MoveTo("WP_PlaceR");
		}
		
		SmoothFollowBlob.instance.target = GameObject.Find("WP_BeamFocus").transform;
		
		yield return new WaitForSeconds(1.0f);
		
		superBeam.gameObject.SetActive(true);
		StartCoroutine(superBeam.Play());
		
		// The platform animation and white flash wait for the beam's accumulation time.
		yield return new WaitForSeconds(superBeam.accumulationTime);
		
		platformParent.animation.Play();
		
		// make super beam flash
		WhiteScreenFade.fade.Fade(1.0f, 6.0f);
		
		yield return new WaitForSeconds(5f);
		
		Blob.blob.autoPilot.Stop();
		Blob.blob.autoPilot.RotateTowards(GameObject.Find("GiantMarkerGuidance").transform.position);
		
		Blob.blob.autoPilot.ignoreLive = false;
		
		SmoothFollowBlob.instance.TargetBlob();
		
		// Loading by name leaves currentLevel unchanged, so a later LoadNext steps from its old
		// index.
		LevelManager.instance.LoadLevel("Level_Beginning2");
		
		yield return null;
	}
	
	[UniversalInspectorAction(Label = "OnEveryGoldEnergyCollected")]
	public void OnEveryGoldEnergyCollected() {
		StartCoroutine(OnEveryGoldEnergyCollectedCO());
	}
}
