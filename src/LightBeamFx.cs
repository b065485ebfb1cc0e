/*
 * Spins the renderers on this object and its children about Y at 10 degrees per second,
 * alternating direction by order so neighbors counter-rotate.
 */
using UnityEngine;

public class LightBeamFx : MonoBehaviour 
{
    public Renderer[] parts;
    
	void Start () 
	{
        parts = GetComponentsInChildren<Renderer>();
    }
    
    void Update ()
    {
        float dir = 1;
        
        foreach (var part in parts)
        {
            part.transform.Rotate(new Vector3(0, 10 * dir * Time.deltaTime));
            dir = -dir;
        }
    }
}
