/*
 * Receives activation and deactivation messages but does nothing with either.
 */
using UnityEngine;
public class ActivatablePlatform : MonoBehaviour {
	public void OnActivated() {
	}
	
	public void OnDeactivated() {
		
	}
}
