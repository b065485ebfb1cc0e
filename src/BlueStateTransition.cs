/*
 * Sets blue target tints and an idle speed of 2.5 on the blob, then spawns the
 * BlueStateTransitionFx prefab at the blob with its particles playing. It removes itself after
 * four seconds, and through the base class the fx is destroyed one second later.
 */
using UnityEngine;

public class BlueStateTransition : BlobStateTransition 
{
	void Start () 
	{
		blob.targetTint = new Color(0.078431375f, 0.39607844f, 0.8039216f);
        blob.targetTint2 = new Color(0.20784314f, 0.77254903f, 1f);
        blob.targetIdleSpeed = 2.5f;

        fx = HierarchicalPrefabUtility.Instantiate(Resources.Load("BlueStateTransitionFx") as GameObject, blob.transform.position, blob.transform.rotation);
        fx.transform.position = blob.transform.position;
        fx.transform.forward = blob.transform.forward;
        fx.GetComponentInChildren<ParticleSystem>().Play(true);

        Destroy(this, 4);
    }
}
