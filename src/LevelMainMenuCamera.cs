/*
 * While the menu is in Intro, nudges the follow camera along z each frame by a sine-driven step.
 * The camera drifts back and forth with a peak speed of 0.25 units per second.
 */
using UnityEngine;
public class LevelMainMenuCamera : MonoBehaviour
{
	
	public LevelMainMenu level;
	public SmoothFollowBlob camera;
	void Start () {
		// Finds the menu under the manager's current level root, so the level must be loaded
		// before this starts.
		level = LevelManager.instance.root.GetComponentInChildren<LevelMainMenu>();
		camera = SmoothFollowBlob.instance;
	}
	
	void LateUpdate () {
		if(level.state==LevelMainMenu.MenuState.Intro) {
			Vector3 offset = new Vector3(0f, 0f, Mathf.Sin(Time.time) * 0.5f);
			camera.transform.position += offset * Time.deltaTime * 0.5f;
		}
	}
}
