using UnityEngine;

public static class Mathfxx
{
    /// <summary>
    /// True when a and b are within range of each other.
    /// </summary>
    public static bool Approx (Vector3 a, Vector3 b, float range)
    {
        return Vector3.Distance(a, b) <= range;
    }
}
