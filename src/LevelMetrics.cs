/*
 * Reads the current level's silver and gold target times from configuration keys built from the
 * level name, for example Level_1.SilverTime and Level_1.GoldTime.
 */
using UnityEngine;

public class LevelMetrics : MonoBehaviour {
    public float silverTime;
    public float goldTime;
	public bool disableGold;
	
	private void Start() {
		silverTime = StreamingConfiguration.GetFloat(
			string.Format(
				"{0}.SilverTime",
				LevelManager.currentLevelName
			)
		);
		goldTime = StreamingConfiguration.GetFloat(
			string.Format(
				"{0}.GoldTime",
				LevelManager.currentLevelName
			)
		);
	}
}
