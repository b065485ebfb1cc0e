/*
 * Singleton floor that reacts to collisions. A contact with an object tagged Blob broadcasts
 * OnBlobTouchedFloor from Root. Any other object gets a one-time drown effect at lava level plus
 * an OnFloorCollision message. dissolvedObjects records which objects have already had that effect
 * and is cleared on restart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Floor : MonoBehaviour 
{   
    public static Floor floor;
    
    public GameObject drownFx;
     
    public GameObject grass;

    public GameObject lavaFlow;
    public List<GameObject> lavaFx;

    public List<GameObject> dissolvedObjects = new List<GameObject>();
    
    void Awake ()
    {        
        // A newer Floor replaces an existing one by destroying the older object.
        if (floor != null)
        {
            Destroy(floor.gameObject);
        }
        
        floor = this;
    }
    
    void OnDestroy ()
    {
        // The static is cleared only if it still points here, so destroying a replaced floor does
        // not unset its successor.
        if (floor == this)
            floor = null;
    }

    void OnCollisionEnter (Collision collision)
    {
        foreach (var point in collision.contacts)
        {
            if (point.otherCollider.tag == "Blob")
            {
                // This fires once per contact point, so a collision with several Blob contacts
                // sends several messages.
                Root.root.BroadcastMessage("OnBlobTouchedFloor", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                if (!dissolvedObjects.Contains(point.otherCollider.gameObject))
                {
                    // Started by name so the ContactPoint passes as the coroutine's single
                    // argument.
                    StartCoroutine("MakeDissolveFx", point);
                    // Recording the object right away stops the collision's other contact points
                    // from spawning a second effect.
                    dissolvedObjects.Add(point.otherCollider.gameObject);
                }
            }
        }
    }
    
    IEnumerator MakeDissolveFx (ContactPoint point)
    {
        GameObject tfx = HierarchicalPrefabUtility.Instantiate(drownFx);
        tfx.transform.position = point.point.WithYAt(GameObject.Find("Lava").transform.position.y) + new Vector3(0, 1, 0);
        tfx.GetComponentInChildren<ParticleSystem>().Play(true);

        // Communicate with the rock in cause
        point.otherCollider.gameObject.BroadcastMessage("OnFloorCollision", SendMessageOptions.DontRequireReceiver);
        
        // The effect object lives 15 seconds before it is destroyed.
        yield return new WaitForSeconds(15);
        
        Destroy(tfx);
    }
    
    public void SetLavaEnabled (bool enabled)
    {
        lavaFlow.renderer.enabled = enabled;
    }
    
    public void OnRestart ()
    {
        dissolvedObjects.Clear();
    }
}
