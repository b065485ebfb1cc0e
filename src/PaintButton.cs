/*
 * A component that only carries the nested PaintType enum.
 */
using UnityEngine;

public class PaintButton : MonoBehaviour
{
    public enum PaintType { Guidance, Red, Black }
}
