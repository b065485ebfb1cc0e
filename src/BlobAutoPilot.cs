using UnityEngine;

/// <summary>
/// Blob auto pilot.
/// Used to automatically control the blob for centering purposes.
/// </summary>

[RequireComponent(typeof(Blob))]
public class BlobAutoPilot : MonoBehaviour
{
    public Blob blob;
    public Quaternion targetRotation;
    public Vector3 targetPosition;
    public bool movePosition;
    public bool moveRotation;
    public float moveSpeed;
    public bool ignoreLive;
    
    void Start ()
    {
        blob = GetComponent<Blob>();
    }
    
    void Update ()
    {
        UpdatePilot();
    }
    
    void UpdatePilot ()
    {
        // Does nothing while the blob is not live, unless ignoreLive is set.
        if (!blob.live && !ignoreLive)
            return;
    
        if (movePosition)
        {
            // Heading is rebuilt every frame toward the target flattened to the blob's height, so
            // only horizontal direction counts.
            targetRotation = Quaternion.LookRotation(targetPosition.WithYAt(blob.transform.position.y) - blob.transform.position, blob.transform.up);
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime);
            // Speed eases toward moveSpeed at roughly twice the frame fraction per frame.
            blob.speed = Mathf.Lerp(blob.speed, moveSpeed, Time.deltaTime * 2);
            // Pushes the root joint along the current facing, not straight at the target, so the
            // path curves while the turn catches up.
            blob.rootJoint.MovePosition(blob.rootJoint.position + (transform.forward * blob.speed * Time.deltaTime));
            
            // The position move ends once Mathfxx.Approx accepts a tolerance of 0.5, at the blob's
            // height, since the move is horizontal only; the speed is left as it is.
            if (Mathfxx.Approx(blob.transform.position, targetPosition.WithYAt(blob.transform.position.y), 0.5f))
            {
                movePosition = false;
            }
        }
        
        if (moveRotation)
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime);
            
            // The turn ends when the rotation is within 0.2 degrees of the target.
            if (Quaternion.Angle(transform.rotation, targetRotation) <= 0.2f)
            {
                moveRotation = false;
            }
        }
    }
	
	public void RotateTowards (Transform t)
	{
	    RotateTowards(t.position);
	}
	
	public void RotateTowards (Vector3 point)
	{
	    point = point.WithYAt(blob.transform.position.y);
	    targetRotation = Quaternion.LookRotation(point.WithYAt(blob.transform.position.y) - blob.transform.position, blob.transform.up);
        moveRotation = true;
	}
    
    public void MoveTo (Vector3 point)
    {
        targetRotation = Quaternion.LookRotation(point.WithYAt(blob.transform.position.y) - blob.transform.position, blob.transform.up);
        targetPosition = point;
        movePosition = true;
    }
    
    public void MoveTo (string waypoint)
    {
        // A GameObject with exactly this name must exist.
        MoveTo(GameObject.Find(waypoint).transform.position);
    }
    
    public void Stop ()
    {
        movePosition = false;
        moveRotation = false;
    }
    
    public void OnRestart ()
    {
        Stop();
    }
    
    public void OnLevelLanded ()
    {
        Stop();
    }
}
