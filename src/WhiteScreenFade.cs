/*
 * Fades a full-screen renderer toward white at a target alpha, and the static fade field gives
 * global access to it. A new fade stops the running one by name, which works because both are
 * started by name.
 */
using UnityEngine;
using System.Collections;

public class WhiteScreenFade : MonoBehaviour
{
    public static WhiteScreenFade fade;

    void Awake ()
    {
        fade = this;
    }
    
    void OnDestroy ()
    {
        fade = null;
    }
    
    public void Fade (float to, float time)
    {
        StopCoroutine("FadeCO");
        // Both values go into one Hashtable because starting by name passes only a single
        // argument.
        StartCoroutine("FadeCO", iTween.Hash("to", to, "time", time));
    }
    
    IEnumerator FadeCO (Hashtable options)
    {
        float to = (float)options["to"];
        float time = (float)options["time"];
        
        float t = 0;
        
        renderer.enabled = true;
        
        while (t <= time)
        {
            // Each frame lerps from the current color with a growing t/time; e.g. at the halfway
            // point half of the remaining gap closes in that frame.
            renderer.material.color = Color.Lerp(renderer.material.color, new Color(1, 1, 1, to), t / time);
            t += Time.deltaTime;
            
            yield return new WaitForEndOfFrame();
        }
        
        // The renderer is hidden only after a fade to zero alpha or below.
        if (to <= 0)
        {
            renderer.enabled = false;
        }
        
        yield return null;
    }
    
    [UniversalInspectorAction(Label="FadeIn")]
    public void FadeIn ()
    {
        Fade(1f, 1);
    }
    
    [UniversalInspectorAction(Label="FadeOut")]
    public void FadeOut ()
    {
        Fade(0f, 1);
    }
}
