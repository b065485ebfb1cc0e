/*
 * Editor helper that places the blob four units above the object named StartIsle from an inspector
 * action, also outside play mode.
 */
using UnityEngine;


[ExecuteInEditMode]
public class BlobTools : MonoBehaviour    
{
    
    Blob blob
    {
        get
        {
            return GetComponent<Blob>();
        }
    }
    
	[UniversalInspectorAction(Label="Position on Start Isle")]
	public void PositionOnStartIsle ()
	{
        GetComponent<Blob>().transform.position = GameObject.Find("StartIsle").transform.position + new Vector3(0, 4, 0);
	}
}
