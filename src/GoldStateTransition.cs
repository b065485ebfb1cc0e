/*
 * Sets gold target tints and an idle speed of 3 on the blob, spawns the GoldStateTransitionFx
 * prefab at the blob, and removes itself after four seconds.
 */
using UnityEngine;

public class GoldStateTransition : BlobStateTransition 
{
	void Start () 
	{
		blob.targetTint = new Color(1f, 0.69411767f, 0);
        blob.targetTint2 = new Color(1f, 0.7294118f, 0.1254902f);
        blob.targetIdleSpeed = 3f;

        fx = HierarchicalPrefabUtility.Instantiate(Resources.Load("GoldStateTransitionFx") as GameObject, blob.transform.position, blob.transform.rotation);
        fx.transform.position = blob.transform.position;
        
        Destroy(this, 4);
    }
}
