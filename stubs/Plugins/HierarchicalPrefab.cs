// Stand-in of the HierarchicalPrefab plug-in: only the members the game calls.
using UnityEngine;

public static class HierarchicalPrefabUtility
{
    public static GameObject Instantiate(GameObject original)
    {
        return (GameObject)Object.Instantiate(original);
    }

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        return (GameObject)Object.Instantiate(original, position, rotation);
    }
}
