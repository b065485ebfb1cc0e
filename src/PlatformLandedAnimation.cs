using UnityEngine;

/// <summary>
/// Plays the landing isle's animation, if it has one.
/// </summary>
public class PlatformLandedAnimation : MonoBehaviour
{
    void Start ()
    {
        if (transform.parent.animation != null)
            transform.parent.animation.Play();
    }
}
