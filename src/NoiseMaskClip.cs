/*
 * Fades the renderer's _Value shader float between two values over a given time, stopping any fade
 * already running. The final value is set exactly after the loop, and the renderer is hidden when
 * the fade ends at or below zero.
 */
using System.Collections;
using UnityEngine;

public class NoiseMaskClip : MonoBehaviour 
{
    const string shaderValue = "_Value";

    public void Fade(float from, float to, float time)
    {
        StopAllCoroutines();
        StartCoroutine(FadeCO(from, to, time));
    }

    IEnumerator FadeCO(float from, float to, float time)
    {
        var r = renderer;
        var t = 0f;
        r.enabled = true;

        while (t < time)
        {
            // With a time of 0 this loop is skipped and only the final set runs.
            r.material.SetFloat(shaderValue, Mathf.Lerp(from, to, Mathf.Clamp01(t/time)));
            t += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        r.material.SetFloat(shaderValue, to);

        if (to <= 0)
        {
            r.enabled = false;
        }
    }
}
