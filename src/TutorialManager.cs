/*
 * Publishes itself as a static instance from Awake until OnDestroy, and holds an assistant object
 * reference.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public static TutorialManager instance;

    public GameObject assistant;

    void Awake ()
    {
        instance = this;
    }

    void OnDestroy ()
    {
        instance = null;
    }
}
