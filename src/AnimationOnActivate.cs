/*
 * Plays the object's animation while holding the body kinematic on activation. When the animation
 * completes, it can hand the body back to physics with gravity.
 */
using UnityEngine;
using System.Collections;
public class AnimationOnActivate : MonoBehaviour
{
    public bool gravityOnComplete;
    public void OnActivated()
    {
        base.StartCoroutine("OnActivatedCO");
    }
    public void OnRestart()
    {
        // StopCoroutine by name only stops coroutines that were started by name, which is why
        // OnActivated passes a string.
        base.StopCoroutine("OnActivatedCO");
    }
    public void OnAnimationComplete()
    {
        if (this.gravityOnComplete)
        {
            base.rigidbody.isKinematic = false;
            base.rigidbody.useGravity = true;
        }
    }
    private IEnumerator OnActivatedCO()
    {
        base.rigidbody.isKinematic = true;
        base.animation.Play();
        yield return null;
    }
}
