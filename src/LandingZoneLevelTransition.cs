/*
 * Hands the player from one level to the next once this landing zone starts, all in one coroutine.
 * It lights and shows records for the landing isle, lifts it to the exit marker's height and flies
 * it to that marker. It then loads the next level and teleports the isle, with the blob aboard, to
 * the new StartFlyFrom. If the new level has a StartIsle, it flies in, hides that isle and takes
 * its place. It finishes by broadcasting OnLanded and OnLevelLanded and removing this component.
 */
using UnityEngine;
using System.Collections;
public class LandingZoneLevelTransition : MonoBehaviour
{
	
	public GameObject landingIsle;
	public GameObject exitFlyTowards;
	public GameObject startFlyFrom;
	
	private void Start() {
		Debug.Log("Starting LandingZoneLevelTransition...");
		// This component sits on a direct child of the isle. The exit marker must exist, or the
		// later moves fail.
		landingIsle = transform.parent.gameObject;
		exitFlyTowards = GameObject.Find("ExitFlyTowards");
		StartCoroutine(TransitionCO());
	}
	
	private IEnumerator TransitionCO() {
		
		float duration = 0f;
		LoadingArea.instance.PositionAtExit();
		landingIsle.GetComponentInChildren<IsleGlowFx>().enabled = true;
		// Parenting the isle to the manager itself, not to its level root, keeps it out of the
		// children that ClearRoot destroys when the next level loads.
		landingIsle.transform.parent = LevelManager.instance.transform;
		gameObject.AddComponent<PlatformLandedAnimation>();
		yield return new WaitForSeconds(2.5f);
		RecordsPanel.instance.Show();
		duration = 8.0f;
		iTween.MoveTo(landingIsle,
			iTween.Hash(
				"position", landingIsle.rigidbody.position.WithYAt(exitFlyTowards.transform.position.y),
				"time", duration,
				"easetype", iTween.EaseType.easeInOutSine
			)
		);
		// Every leg waits for the tween time plus a 0.2 second margin before starting the next.
		yield return new WaitForSeconds(duration + 0.2f);
		Camera.main.GetComponent<SmoothFollowBlob>().rigid = true;
		// The tween runs at speed 2, so the wait is distance over 2. For example, 30 units gives
		// 15 seconds plus the margin.
		duration = Vector3.Distance(exitFlyTowards.transform.position, transform.position) / 2.0f;
		iTween.MoveTo(landingIsle,
			iTween.Hash(
				"position", exitFlyTowards.transform.position,
				"speed", 2.0f,
				"easetype", iTween.EaseType.easeInOutSine
			)
		);
		yield return new WaitForSeconds(duration + 0.2f);
		LevelManager.instance.LoadNext();
		// Gives LoadLevelExCO time to clear the old level and add the new scene before its
		// StartFlyFrom is looked up.
		yield return new WaitForSeconds(0.5f);
		startFlyFrom = GameObject.Find("StartFlyFrom");
		TeleportTo(startFlyFrom.transform.position);
		LoadingArea.instance.PositionAtStart();
		Camera.main.GetComponent<SmoothFollowBlob>().Focus();
		RecordsPanel.instance.Hide();
		// The same variable now holds the new level's start isle. Without one, the isle simply
		// stays at StartFlyFrom.
		startFlyFrom = GameObject.Find("StartIsle");
		LoadingArea.instance.FadeOutLabel();
		if(startFlyFrom!=null) {
			startFlyFrom.gameObject.SetActive(false);
			// The first leg moves level at the isle's current height to above the start isle. A
			// second leg then descends onto it.
			Vector3 target = startFlyFrom.transform.position.WithYAt(landingIsle.transform.position.y);
			duration = Vector3.Distance(target, transform.position) / 2.0f;
			iTween.MoveTo(landingIsle,
				iTween.Hash(
					"position", target,
					"speed", 2.0f,
					"easetype", iTween.EaseType.easeInOutSine
				)
			);
			yield return new WaitForSeconds(duration + 0.2f);
			iTween.RotateTo(
				Blob.blob.gameObject,
				iTween.Hash(
					"rotation", startFlyFrom.transform.rotation.eulerAngles,
					"time", 2.0f,
					"easetype", iTween.EaseType.easeOutSine
				)
			);
			target = startFlyFrom.transform.position;
			duration = Vector3.Distance(target, transform.position) / 2.0f;
			iTween.MoveTo(landingIsle,
				iTween.Hash(
					"position", target,
					"speed", 2.0f,
					"easetype", iTween.EaseType.easeInOutSine
				)
			);
			yield return new WaitForSeconds(duration + 0.2f);
			// Joining the start isle's parent makes the landing isle part of the new level.
			landingIsle.transform.parent = startFlyFrom.transform.parent;
		}
		Camera.main.GetComponent<SmoothFollowBlob>().rigid = false;
		transform.parent.BroadcastMessage("OnLanded", SendMessageOptions.DontRequireReceiver);
		
		// do landed fx
		Root.root.BroadcastMessage("OnLevelLanded");
		// Only this component is destroyed; the isle and zone objects remain.
		Destroy(this);
		yield return null;
	}
	
	/// <summary>
	/// Carries the blob along by making it kinematic and parenting it to the isle for the jump. It
	/// then restores the blob's previous parent and kinematic flag, so the blob keeps its place
	/// relative to the isle. With no blob, only the isle moves.
	/// </summary>
	public void TeleportTo(Vector3 position) {
		Transform parentTo = null;
		bool isKinematic = false;
		Blob blob = GetComponent<LandingZone>().blob;
		if (blob!=null) {
			parentTo = blob.transform.parent;
			isKinematic = blob.rigidbody.isKinematic;
			blob.rigidbody.isKinematic = true;
			blob.transform.parent = landingIsle.transform;
		}
		landingIsle.transform.position = position;
		if (blob!=null) {
			blob.transform.parent = parentTo;
			blob.rigidbody.isKinematic = isKinematic;
		}
	}
	
}
