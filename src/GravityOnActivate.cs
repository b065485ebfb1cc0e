using UnityEngine;
/// <summary>
/// Switches the rigidbody to gravity-driven physics on activation and back to kinematic without
/// gravity on restart.
/// </summary>
public class GravityOnActivate : MonoBehaviour
{
    public void OnActivated()
    {
	    base.rigidbody.isKinematic = false;
		base.rigidbody.useGravity = true;
    }
	
	public void OnRestart() {
	    base.rigidbody.isKinematic = true;
		base.rigidbody.useGravity = false;
	}
}
