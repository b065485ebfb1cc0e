using UnityEngine;

/// <summary>
/// Counts the level's time while the blob is live.
/// </summary>
public class LevelScoreTracker : MonoBehaviour
{
    public float time;

    void Update ()
    {
        if (Blob.blob.live)
            time += Time.deltaTime;
    }

    public void OnRestart ()
    {
        time = 0;
    }
}
