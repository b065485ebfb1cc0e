/*
 * Pins this object at a fixed offset from the loading area, measured in Awake, while the
 * blob-following camera is switched off. Half a second after OnLevelLoaded it re-enables that
 * camera and removes itself.
 */
using UnityEngine;
using System.Collections;

public class NoStartIsleCameraTransition : MonoBehaviour
{
    public Vector3 loadingAreaOfsset;
    
    void Awake ()
    {
        loadingAreaOfsset = transform.position - LoadingArea.instance.transform.position;
        
        SmoothFollowBlob.instance.enabled = false;
    }

    void Start()
    {
        transform.position = LoadingArea.instance.transform.position + loadingAreaOfsset;
    }
    
	void Update ()
	{
	    transform.position = LoadingArea.instance.transform.position + loadingAreaOfsset;
	}
	
	public IEnumerator OnLevelLoaded ()
	{
	    yield return new WaitForSeconds(0.5f);
	    
	    SmoothFollowBlob.instance.enabled = true;
	    Destroy(this);
	}
}
