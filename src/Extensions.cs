/*
 * Vector3 and Color helpers that return a new value with one component replaced; WithChangedY just
 * calls WithYAt.
 */
using UnityEngine;

public static class Extensions
{
    public static Vector3 WithYAt (this Vector3 v, float y)
    {
        return new Vector3(v.x, y, v.z);
    }

    public static Vector3 WithChangedY (this Vector3 v, float y)
    {
        return WithYAt(v, y);
    }

    public static Vector3 WithChangedZ (this Vector3 v, float z)
    {
        return new Vector3(v.x, v.y, z);
    }

    public static Color WithAlphaAt (this Color c, float a)
    {
        return new Color(c.r, c.g, c.b, a);
    }
}
