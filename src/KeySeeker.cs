/*
 * Holds a key count; Collect leaves it and everything else unchanged.
 */
using UnityEngine;

public class KeySeeker : MonoBehaviour
{
    public int keys;

    public void Collect (LevelKey key)
    {
    }
}
