using UnityEngine;

/// <summary>
/// Top object of the boot scene; every broadcast of the game goes from it.
/// </summary>
public class Root : MonoBehaviour
{
    public static Root root;

    void Awake ()
    {
        root = this;
    }

    void OnDestroy ()
    {
        root = null;
    }
}
