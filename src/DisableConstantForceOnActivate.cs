/*
 * Turns the object's ConstantForce off on activation and back on at restart.
 */
using UnityEngine;
public class DisableConstantForceOnActivate : MonoBehaviour
{
    public void OnActivated()
    {
		GetComponent<ConstantForce>().enabled = false;
    }
	
	public void OnRestart() {
		GetComponent<ConstantForce>().enabled = true;
	}
}
