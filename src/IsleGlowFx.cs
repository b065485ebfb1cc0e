/*
 * Animates an isle's glow. Two planes counter-rotate at 15 degrees per second and ease their
 * _TintColor toward tint at the given alpha. One material of the outline renderer eases its color
 * and emission the same way at half strength. OnLanded and OnComplete switch tint to the start or
 * complete color, and the easing spreads the change over many frames. The planes are shown only
 * while the component is enabled.
 */
using UnityEngine;

public class IsleGlowFx : MonoBehaviour
{
    public GameObject target;

    public Color levelCompleteColor;
    public Color levelStartColor;

    public Renderer plane1;
    public Renderer plane2;
    
    public Renderer outlineRenderer;
    public int outlineMaterialIndex;
    
    public Material material;
    public Color tint;
    public float alpha = 1;

    string materialColor = "_TintColor";

    void OnEnable ()
    {
        if (plane1 != null && plane2 != null)
        {
            plane1.enabled = true;
            plane2.enabled = true;
        }
    }
    
    void OnDisable ()
    {
        if (plane1 != null && plane2 != null)
        {
            plane1.enabled = false;
            plane2.enabled = false;
        }
    }

    void Start ()
    {
        if (plane1 != null && plane2 != null)
        {
            plane1.material = material;
            plane2.material = material;
        }
        
        // Without an assigned outline it falls back to the parent's Renderer, so the object then
        // needs a parent.
        if (outlineRenderer == null)
            outlineRenderer = transform.parent.GetComponent<Renderer>();
    }
    
    void Update ()
    {
        if (plane1 != null && plane2 != null)
        {
            // A lerp by deltaTime*2 closes about 3% of the remaining gap per frame at 60 fps.
            plane1.material.SetColor(materialColor, Color.Lerp(plane1.material.GetColor(materialColor), tint.WithAlphaAt(alpha), Time.deltaTime * 2));
            plane2.material.SetColor(materialColor, Color.Lerp(plane2.material.GetColor(materialColor), tint.WithAlphaAt(alpha), Time.deltaTime * 2));
        
            plane1.transform.Rotate(0, 15 * Time.deltaTime, 0, Space.Self);
            plane2.transform.Rotate(0, -15 * Time.deltaTime, 0, Space.Self);
        }

        if (outlineRenderer != null)
        {
            // Renderer.materials returns instanced materials, so these changes stay on this
            // renderer.
            Material m = outlineRenderer.materials[outlineMaterialIndex];
            if (m.HasProperty("_Emission"))
            {
                m.color = Color.Lerp(m.color, tint.WithAlphaAt(alpha) * 0.5f, Time.deltaTime * 2);
                // Emission starts from the color already eased on the line above, so it sits one
                // easing step further toward the target.
                m.SetColor("_Emission", Color.Lerp(m.color, tint.WithAlphaAt(alpha) * 0.5f, Time.deltaTime * 2));
            }
        }
    }
    
    public void OnLanded ()
    {
        tint = levelStartColor;
    }
    
    public void OnComplete ()
    {
        tint = levelCompleteColor;
    }
}
