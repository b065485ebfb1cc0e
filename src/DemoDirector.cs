/*
 * An empty component whose Start does nothing.
 */
using UnityEngine;

public class DemoDirector : MonoBehaviour
{
	void Start () 
	{

    }
}
