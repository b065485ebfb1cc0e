/*
 * Restarts the particle system when an alpha tween toward 1 begins and stops it when one toward 0
 * begins; other tweens are ignored.
 */
using UnityEngine;

public class ParticleFxFader : MonoBehaviour 
{
    public UIWidget widget;
	
	public void OnNGUITweenBegin (UITweener tween)
    {
        if (tween is TweenAlpha)
        {
            widget = GetComponent<UIWidget>();
            
            // Exact float comparison: a tween to 0.5 neither starts nor stops the particles.
            if ((tween as TweenAlpha).to == 1)
            {
                particleSystem.Stop(true);
                particleSystem.Play(true);
            }
            else if ((tween as TweenAlpha).to == 0)
                particleSystem.Stop(true);
        }
    }
    
    public void OnNGUITweenFinished (UITweener tween)
    {
        if (tween is TweenAlpha)
        {
            widget = GetComponent<UIWidget>();
        }
    }
}
