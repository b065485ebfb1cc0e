// Stand-in of the MegaFiers plug-in: only the members the game calls (no mesh deformation).
using UnityEngine;

public class MegaSqueeze : MonoBehaviour
{
    public float amount;
}

public class MegaTaper : MonoBehaviour
{
    public float amount;
}
