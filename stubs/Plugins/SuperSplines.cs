// Stand-in of the SuperSplines plug-in: only the members the game calls.
using UnityEngine;

namespace SuperSplines
{
    public class Spline : MonoBehaviour
    {
    }
}

// AnimateOnPathOnActivate names Spline without "using SuperSplines;".
public class Spline : SuperSplines.Spline
{
}
