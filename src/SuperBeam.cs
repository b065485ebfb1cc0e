/*
 * Play starts the child particle systems, waits accumulationTime seconds, then enables the child
 * renderers; FadeOut lowers each child renderer's alpha from its start value toward 0 over the
 * given time, then deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class SuperBeam : MonoBehaviour
{
    public float accumulationTime;

    /// <summary>
    /// Plays the particles, then shows the beam once it has charged.
    /// </summary>
    public IEnumerator Play ()
    {
        foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
            ps.Play();

        yield return new WaitForSeconds(accumulationTime);

        foreach (Renderer r in GetComponentsInChildren<Renderer>())
            r.enabled = true;
    }

    public IEnumerator FadeOut (float time)
    {
        Renderer[] parts = GetComponentsInChildren<Renderer>();
        // Start alphas are saved once, so each frame lerps from the original value; with a time of
        // 0 the loop is skipped and the object deactivates at once.
        float[] from = new float[parts.Length];
        for (int i = 0; i < parts.Length; i++)
            from[i] = parts[i].material.color.a;

        for (float t = 0; t < time; t += Time.deltaTime)
        {
            for (int i = 0; i < parts.Length; i++)
                parts[i].material.color = parts[i].material.color.WithAlphaAt(Mathf.Lerp(from[i], 0, t / time));
            yield return null;
        }

        gameObject.SetActive(false);
    }
}
