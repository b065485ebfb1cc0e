/*
 * Loads levels as a singleton by adding scenes by name beneath a root transform. Before each load,
 * ClearRoot broadcasts OnBeforeLevelUnloaded, destroys the root's children, empties lightmap slots
 * and unloads unused assets. Start loads levelOnStart when enabled, and LoadNext walks a fixed
 * level order. The inspector actions preset which level and behaviour the first load uses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class LevelManager : MonoBehaviour {

	public static LevelManager instance;
	public Transform root;
	public string levelOnStart;
	public int currentLevel;

	public bool loadOnStart = true;
	public bool positionBlobOnStart = true;
	public bool focusOnFirstLoad = true;
	
	public List<string> levelOrder = new List<string>();
	
	private void Awake() {
		// The last Awake wins, and OnDestroy clears the reference, so later reads get null.
		LevelManager.instance = this;
		// The order is rebuilt here, so inspector edits to levelOrder are replaced.
		levelOrder = new List<string>();
		levelOrder.Add("MainMenu");
		levelOrder.Add("Level_Beginning1");
		levelOrder.Add("Level_1");
		levelOrder.Add("Level_2");
		levelOrder.Add("Level_3");
	}
	private void OnDestroy() {
		LevelManager.instance = null;
	}
	
	public static string currentLevelName {
		get {
			// Returns the name of the first LevelPrefab under the manager, or null when none is
			// loaded.
			LevelPrefab current = instance.GetComponentInChildren<LevelPrefab>();
			if(current!=null) {
				return current.name;
			}
			return null;
		}
	}
	
	private void Start() {
		if(loadOnStart) {
			// If levelOnStart appears twice, the last match wins. If it is absent, currentLevel
			// keeps its previous value and LoadNext steps from there.
			for(int i = 0; i < levelOrder.Count; i++) {
				if(levelOrder[i].Equals(levelOnStart)) {
					currentLevel = i;
				}
			}
			StartCoroutine(LoadLevelExCO(levelOnStart));
		}
		
	}
	
	
	private IEnumerator ClearRoot() {
		Root.root.BroadcastMessage("OnBeforeLevelUnloaded", SendMessageOptions.DontRequireReceiver);
		// Destroy takes effect at the end of the frame, so childCount stays stable during the
		// loop; deactivating first hides each child at once.
		for(int i = 0; i < root.childCount; i++) {
			GameObject go = root.GetChild(i).gameObject;
			go.SetActive(false);
			Destroy(go);
		}
		if(LightmapSettings.lightmaps!=null) {
			// The engine hands out a copy, so the cleared slots are assigned back.
			LightmapData[] lightmaps = LightmapSettings.lightmaps;
			for(int i = 0; i < lightmaps.Length; i++) {
				lightmaps[i] = null;
			}
			LightmapSettings.lightmaps = lightmaps;
		}
		
		Resources.UnloadUnusedAssets();
		yield return null;
	}
	
	[UniversalInspectorAction(Label = "Load Next Level")]
	public void LoadNext() {
		currentLevel++;
		// Wrapping goes to index 2, Level_1, skipping MainMenu and Level_Beginning1. For example,
		// leaving Level_3 at index 4 gives 5, which wraps to 2.
		if(currentLevel>=levelOrder.Count) {
			currentLevel = 2;
		}
		StartCoroutine(LoadLevelExCO(levelOrder[currentLevel]));
	}
	
	public void LoadLevel(string name) {
		StartCoroutine(LoadLevelExCO(name));
	}
	
	/// <summary>
	/// Loads from a Resources prefab instead of a scene, putting all its rigidbodies to sleep
	/// before parenting it under root.
	/// </summary>
	public IEnumerator LoadLevelCO(string name) {
		yield return StartCoroutine(ClearRoot());
		GameObject level = HierarchicalPrefabUtility.Instantiate(Resources.Load(name) as GameObject);
		Rigidbody[] bodies = level.GetComponentsInChildren<Rigidbody>();
		foreach(Rigidbody body in bodies) {
			body.Sleep();
		}
		level.transform.parent = root;
	}
	
	public IEnumerator LoadLevelExCO(string name) {
		yield return StartCoroutine(ClearRoot());
		Debug.Log("Loading level "+name);
		Floor.floor.SetLavaEnabled(true);
		// The additive scene appears on a later frame, so the two end-of-frame waits let its
		// objects exist before the scan below.
		Application.LoadLevelAdditive(name);
		yield return new WaitForEndOfFrame();
		Debug.Log("Level staging (pre-load)...");
		yield return new WaitForEndOfFrame();
		
		Debug.Log("Level load complete");
		
		// The blob is placed only when no LandingZoneLevelTransition exists, since that transition
		// carries the blob on its isle. Otherwise the blob goes 1 unit above StartIsle, facing the
		// same way.
		if(FindSceneObjectsOfType(typeof(LandingZoneLevelTransition)).Length==0 && positionBlobOnStart) {
			Blob blob = Blob.blob;
			GameObject startIsle = GameObject.Find("StartIsle");
			if(startIsle!=null) {
				blob.transform.position = startIsle.transform.position + new Vector3(0.0f, 1.0f, 0.0f);
				blob.transform.forward = startIsle.transform.forward;
				blob.UpdateOrigin();
			}
		}
		// The camera is focused only on the first load; later loads leave the follow camera as it
		// is.
		if(focusOnFirstLoad) {
			SmoothFollowBlob.instance.Focus();
			focusOnFirstLoad = false;
		}
	}
	
	[UniversalInspectorAction(Label = "First Load Main Menu")]
	public void FirstLoadMainMenu() {
		loadOnStart = true;
		levelOnStart = "MainMenu";
		positionBlobOnStart = true;
		focusOnFirstLoad = true;
	}
	
	[UniversalInspectorAction(Label = "First Load Level 1")]
	public void FirstLoadLevel1() {
		loadOnStart = true;
		levelOnStart = "Level_1";
		positionBlobOnStart = true;
		focusOnFirstLoad = true;
	}
	
	[UniversalInspectorAction(Label = "First Load Off")]
	public void FirstLoadOff() {
		loadOnStart = false;
		levelOnStart = "Level_1";
		positionBlobOnStart = false;
		focusOnFirstLoad = true;
	}
}
