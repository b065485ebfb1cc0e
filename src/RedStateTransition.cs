/*
 * Sets red target tints and an idle speed of 5.5 on the blob, spawns the RedStateTransitionFx
 * prefab at the blob, and removes itself after four seconds.
 */
using UnityEngine;

public class RedStateTransition : BlobStateTransition 
{
	void Start () 
	{
		blob.targetTint = new Color(1, 0, 0);
        blob.targetTint2 = new Color(0.972549f, 1f, 0.05882353f);
        blob.targetIdleSpeed = 5.5f;

        fx = HierarchicalPrefabUtility.Instantiate(Resources.Load("RedStateTransitionFx") as GameObject, blob.transform.position, blob.transform.rotation);
        fx.transform.position = blob.transform.position;
        
        Destroy(this, 4);
    }
}
