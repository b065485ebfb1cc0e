/*
 * Relays the level-landed and restart messages as OnActivated to this object and all of its
 * children.
 */
using UnityEngine;
public class ActivateOnLevelLanded : MonoBehaviour
{
	
	public void OnLevelLanded() {
		BroadcastMessage("OnActivated", SendMessageOptions.DontRequireReceiver);
	}
	
	public void OnRestart() {
		OnLevelLanded();
	}
	
}
