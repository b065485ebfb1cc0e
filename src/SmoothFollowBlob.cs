/*
 * Moves this object above a target, by default the blob, also in edit mode. Unless rigid, the
 * height grows with the blob's idle speed and the position is smoothed with SmoothDamp; rigid mode
 * snaps straight to target plus height. Focus jumps there at once and clears both offsets, and
 * OnRestart calls it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SmoothFollowBlob : MonoBehaviour
{
    public static SmoothFollowBlob instance;
    
    public Blob blob;
    public Transform target;
    public float height;
    public Vector3 offset;
    public Vector3 smoothedOffset;
    
    public bool rigid;

    Vector3 velocity;
    
    public float heightPadding = 6.18f;
    public float minSpeedHeight = 16.18f;
    public float maxSpeedHeight = 23.14f;
    
    public bool focusOnStart = true;

    void Awake ()
    {
        instance = this;
    }
    
    void OnDestroy ()
    {
        instance = null;
    }

    void Start ()
    {
        target = blob.transform;
        
        if (focusOnStart)
            Focus ();
    }

    void Update ()
    {
        if (!rigid)
        {
            // Height runs from minSpeedHeight to maxSpeedHeight; e.g. idleSpeed 2.5 of maxSpeed 5
            // gives 16.18 + 0.5 × 6.96 = 19.66.
            height = Mathf.Lerp(minSpeedHeight, maxSpeedHeight, (blob.idleSpeed / blob.maxSpeed));
        
            Vector3 point = (target.position + new Vector3(0, height, 0));
            // Keeps the point at least height minus heightPadding high; e.g. a target at y -10
            // with height 19.66 gives 9.66, which is raised to 13.48.
            if (point.y < height - heightPadding)
                point = point.WithYAt(height - heightPadding);
        
            // Smoothing takes about 0.3 s and is capped at 5 units per second; smoothedOffset is
            // added before smoothing and offset after.
            transform.position = Vector3.SmoothDamp(transform.position + smoothedOffset, point, ref velocity, 0.3f, 5f) + offset;
        }
        else
        {
            transform.position = target.position + new Vector3(0, height, 0) + offset;
        }
    }
    
    public void TargetBlob ()
    {
        target = blob.transform;
    }
    
    public void OnRestart ()
    {
        smoothedOffset = offset = Vector3.zero;
        Focus();
    }
    
    [UniversalInspectorAction(Label="Focus")]
    public void Focus ()
    {
        smoothedOffset = offset = Vector3.zero;
        Vector3 point = (target.position + new Vector3(0, height, 0));
        // Focus uses height itself as the minimum, not height minus heightPadding.
        if (point.y < height)
            point = point.WithYAt(height);
        
        transform.position = point;
    }
    
    [UniversalInspectorAction(Label="Focus on Loading Area")]
    public void FocusOnLoadingArea ()
    {
        transform.position = GameObject.Find("LoadingScreen/PleaseWait").transform.position.WithChangedY(15);
    }
}
