/*
 * Makes this object the manager's level root. It destroys any other roots under the manager,
 * reparents and registers itself, and then broadcasts OnLevelLoaded from the game root.
 */
using UnityEngine;
public class LevelRoot : MonoBehaviour {
	private void Start() {
		LevelRoot[] roots = LevelManager.instance.GetComponentsInChildren<LevelRoot>();
		foreach(LevelRoot root in roots) {
			if(!root.Equals(this)) {
				Destroy(root.gameObject);
			}
		}
		transform.parent = LevelManager.instance.transform;
		LevelManager.instance.root = transform;
		Root.root.BroadcastMessage("OnLevelLoaded", SendMessageOptions.DontRequireReceiver);
	}
}
