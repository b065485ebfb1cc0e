/*
 * Keeps the UIWidget's alpha between min and max every frame; if min exceeds max, max wins because
 * it is applied last.
 */
using UnityEngine;

public class ClampAlpha : MonoBehaviour 
{
	public float min;
    public float max;
    
    public UIWidget widget;

	void Start () 
	{
        widget = GetComponent<UIWidget>();
    }
    
    void Update ()
    {
        if (widget.alpha < min)
        {
            widget.alpha = min;
        }
        
        if (widget.alpha > max)
        {
            widget.alpha = max;
        }
    }
}
