/*
 * Swings the taper amount from -0.6 to 0 and back every two seconds.
 */
using UnityEngine;

public class WobbleFx1 : MonoBehaviour
{
    public MegaTaper taper;
    
    public float t;

	void Update ()
	{
	    t = Mathf.PingPong(Time.time, 1);
	    taper.amount = Mathf.Lerp(-0.6f, 0f, t);
	}
}
