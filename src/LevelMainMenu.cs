/*
 * Runs the main menu. Start hides and freezes the blob at StartFlyFrom, fades in the start label,
 * adds the swaying menu camera and enables the button after 3 seconds. Every frame the blob is
 * kept not live and, during Intro, pinned to the start, while any face button starts the game. The
 * start sequence fades the button, flies the blob to ExitFlyTowards, dims the lens flare, turns on
 * music and loads the next level. Disabling this component restores the blob's visibility,
 * physics, trail and audio.
 */
using UnityEngine;
using System.Collections;
public class LevelMainMenu : MonoBehaviour {
	public enum MenuState {
		Intro,
		Prestart,
		Starting
	}
	public Transform startingPosition;
	public Blob blob;
	public UIButton startButton;
	/// <summary>
	/// Lets the camera be raised to height 8 exactly once, in the first LateUpdate after other
	/// updates have run.
	/// </summary>
	public bool lateInitialized = false;
	public LensFlare flare;
	
	private IEnumerator Start() {
		blob = Blob.blob;
		startingPosition = GameObject.Find("StartFlyFrom").transform;
		blob.transform.position = startingPosition.position;
		Blob.blob.rigidbody.isKinematic = true;
		blob.renderer.enabled = false;
		blob.trail.enableEmission = false;
		startButton = GameObject.Find("StartGameButton").GetComponent<UIButton>();
		flare = GameObject.Find("MainMenu/Flare").GetComponent<LensFlare>();
		
		SmoothFollowBlob.instance.Focus();
		
		state = MenuState.Intro;
		blob.audio.enabled = false;
		
		startButton.GetComponentInChildren<UILabel>().color = new Color(1f, 1f, 1f, 0f);
		TweenColor.Begin(startButton.GetComponentInChildren<UILabel>().gameObject, 3.0f, new Color(1f, 1f, 1f, 1.0f));
		
		Camera.main.gameObject.AddComponent<LevelMainMenuCamera>();
		yield return new WaitForSeconds(3.0f);
		
		startButton.isEnabled = true;
		yield return null;
	}
	
	private void Update() {
		blob.live = false;
		if(state==MenuState.Intro) {
			blob.transform.position = startingPosition.position;
		}
		if(state==MenuState.Starting) {
			// Lerp by deltaTime/2 removes about 0.8% of the remaining brightness per frame at 60
			// fps, so the flare fades smoothly toward zero.
			flare.brightness = Mathf.Lerp(flare.brightness, 0f, Time.deltaTime/2f);
		}
		UpdateInput();
	}
	
	private void LateUpdate() {
		if(!lateInitialized) {
			SmoothFollowBlob.instance.transform.position = SmoothFollowBlob.instance.transform.position.WithYAt(8f);
			lateInitialized = true;
		}
	}
	
	private void UpdateInput() {
		if(state==MenuState.Intro) {
			if(InputController.instance.keyAPressed || InputController.instance.keyBPressed || InputController.instance.keyXPressed || InputController.instance.keyYPressed) {
					OnStartButtonClick();
			}	
		}
	}
	
	private void OnDisable() {
		Blob.blob.renderer.enabled = true;
		Blob.blob.rigidbody.isKinematic = false;
		blob.trail.enableEmission = true;
		blob.audio.enabled = true;
	}
	
	public MenuState state;
	public void OnStartButtonClick() {
		// Only Intro accepts a start, so the button and the keys in UpdateInput cannot start the
		// sequence twice.
		if(state!=MenuState.Intro) {
			return;
		}
		// Removes the label's running fade-in so it does not fight the fade-out.
		foreach(UITweener tween in startButton.GetComponentsInChildren<UITweener>()) {
			Destroy(tween);
		}
		// Stops Start if it is still waiting, so Start cannot re-enable the button after the
		// sequence disables it.
		StopAllCoroutines();
		StartCoroutine(StartGameCO());
		state = MenuState.Prestart;
	}
	
	private IEnumerator StartGameCO() {
		yield return new WaitForEndOfFrame();
		Destroy(Camera.main.GetComponent<LevelMainMenuCamera>());
		
		//fade "start game" label alpha
		LoadingArea.instance.PositionAtExit();
		startButton.isEnabled = false;
		TweenAlpha.Begin(
			startButton.gameObject,
			2.0f,
			0.0f
		);
		TweenColor.Begin(startButton.GetComponentInChildren<UILabel>().gameObject, 4.0f, new Color(1f, 1f, 1f, 0f));
		
		yield return new WaitForEndOfFrame();
		
		iTween.MoveTo(blob.gameObject,
			iTween.Hash(
				"position", GameObject.Find("ExitFlyTowards").transform.position,
				"time", 5.0f
			)
		);
		// Entering Starting makes Update begin dimming the flare.
		state = MenuState.Starting;
		
		yield return new WaitForSeconds(5.5f);
		
		//play title theme
		GameAudioManager.instance.music.enabled = true;
		
		yield return new WaitForSeconds(1.5f);
		SmoothFollowBlob.instance.gameObject.AddComponent<NoStartIsleCameraTransition>();
		LevelManager.instance.LoadNext();
	}
	
}
