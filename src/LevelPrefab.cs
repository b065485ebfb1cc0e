/*
 * Makes sure the level has a score tracker, using an assigned or attached one before adding a new
 * one.
 */
using UnityEngine;
public class LevelPrefab : MonoBehaviour
{
	public LevelScoreTracker tracker;
	private void Start() {
		if(tracker==null) {
			tracker = GetComponent<LevelScoreTracker>();
			if(tracker==null) {
				tracker = gameObject.AddComponent<LevelScoreTracker>();
			}
		}
	}
}
