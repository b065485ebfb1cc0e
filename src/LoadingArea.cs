using UnityEngine;

/// <summary>
/// The loading screen the landing isle flies through between levels; its "PleaseWait" label is
/// faded by its NoiseMaskClip.
/// </summary>
public class LoadingArea : MonoBehaviour
{
    public static LoadingArea instance;

    NoiseMaskClip label
    {
        get { return GetComponentInChildren<NoiseMaskClip>(); }
    }

    void Awake ()
    {
        instance = this;
    }

    void OnDestroy ()
    {
        instance = null;
    }

    public void PositionAtExit ()
    {
        transform.position = GameObject.Find("ExitFlyTowards").transform.position;
        label.Fade(0, 1, 1f);
    }

    public void PositionAtStart ()
    {
        transform.position = GameObject.Find("StartFlyFrom").transform.position;
    }

    public void FadeOutLabel ()
    {
        label.Fade(1, 0, 1f);
    }
}
