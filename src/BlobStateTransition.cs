/*
 * Base for components that retint the blob: it keeps the spawned fx on the blob each frame and
 * destroys it one second after this component is removed.
 */
using UnityEngine;

public class BlobStateTransition : MonoBehaviour 
{
    public GameObject fx;
	
	protected Blob blob
    {
        get { return GetComponent<Blob>(); }
    }
    
    void Update ()
    {
        if (fx != null)
            fx.transform.position = blob.transform.position;
    }
	
	void OnDestroy ()
	{
	    if (fx != null)
            Destroy(fx, 1);
	}
}
