/*
 * Holds a playback position along a spline. Activation starts it from zero unless it is already
 * playing, and restart rewinds and stops it.
 */
using UnityEngine;
public class AnimateOnPathOnActivate : MonoBehaviour
{
    public Spline path;
    public float position;
    public bool isPlaying;
    private void FixedUpdate()
    {
        
    }
    public void OnRestart()
    {
        this.position = 0f;
        this.isPlaying = false;
    }
    public void OnActivated()
    {
        if (!this.isPlaying)
        {
            this.position = 0f;
            this.isPlaying = true;
        }
    }
}
