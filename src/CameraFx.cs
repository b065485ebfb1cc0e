/*
 * Pushes globalGamma to the _GlobalGamma shader global every LateUpdate and caps shader LOD at
 * 500.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraFx : MonoBehaviour
{
    public float globalGamma = 1;

	void Start ()
	{
	    Shader.globalMaximumLOD = 500;
	}
	
	void LateUpdate ()
	{
	    Shader.SetGlobalFloat("_GlobalGamma", globalGamma);
	}
}
