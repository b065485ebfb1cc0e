/*
 * Tracks which marker prefab is selected and three paint reserves. Button-tap handlers set
 * currentMaker to a prefab name, and currentMarkerPrefab looks that name up in markerPrefabs. Each
 * frame, any reserve below its maximum refills through UpdatePaintAmount: black and red at 4 units
 * per second, guidance at 6. The finger-move handler is subscribed only while the component is
 * enabled.
 */
using UnityEngine;

public class DrawManager : MonoBehaviour
{
    public static DrawManager instance;
    
    
    public GameObject floorGeometry;
    public Transform markerSpawnRoot;
    
    public GameObject[] markerPrefabs;
    
    /// <summary>
    /// Linear search by name that returns the first match, or null when no prefab's name equals
    /// currentMaker.
    /// </summary>
    GameObject currentMarkerPrefab
    {
        get
        {
            foreach (var prefab in markerPrefabs)
            {
                if (prefab.name == currentMaker)
                    return prefab;
            }
            
            return null;
        }
    }
    
    public string currentMaker = "MarkerGuidance";
    
    public float guidancePaint = 50;
    public float guidancePaintMax = 50;
    
    public float redPaint = 30;
    public float redPaintMax = 30;
    
    public float blackPaint = 50;
    public float blackPaintMax = 50;
    
    
    void Awake ()
    {
        instance = this;
    }
    
    void OnEnable () 
    {
        // Subscribing here and unsubscribing in OnDisable keeps the static event from calling into
        // a disabled or destroyed component.
        FingerGestures.OnFingerMove += HandleFingerGesturesOnFingerMove;
    }
    
    void OnDisable () 
    {
        FingerGestures.OnFingerMove -= HandleFingerGesturesOnFingerMove;
    }
    
    void Update ()
    {
        // The refill step is not clamped, so a reserve can end a frame slightly above its maximum;
        // e.g. 49.99 plus 0.067 gives about 50.06, after which refilling stops.
        if (blackPaint < blackPaintMax)
        {
            UpdatePaintAmount(PaintButton.PaintType.Black, Time.deltaTime * 4);
        }
        
        if (guidancePaint < guidancePaintMax)
        {
            UpdatePaintAmount(PaintButton.PaintType.Guidance, Time.deltaTime * 6);
        }
        
        if (redPaint < redPaintMax)
        {
            UpdatePaintAmount(PaintButton.PaintType.Red, Time.deltaTime * 4);
        }
    }
    
    void HandleFingerGesturesOnFingerMove (int fingerIndex, Vector2 fingerPos)
    {
    }
    
    public void OnSpeedButtonTap ()
    {
        currentMaker = "MarkerSpeed";
    }
    
    public void OnSlowButtonTap ()
    {
        currentMaker = "MarkerSlow";
    }
    
    public void OnGuidanceButtonTap ()
    {
        currentMaker = "MarkerGuidance";
    }
    
    /// <summary>
    /// Returns 0 for any paint type other than Red, Black or Guidance.
    /// </summary>
    float GetPaintAmount (PaintButton.PaintType paintType)
    {
        if (paintType == PaintButton.PaintType.Red)
        {
            return redPaint;
        }
        else if (paintType == PaintButton.PaintType.Black)
        {
            return blackPaint;
        }
        else if (paintType == PaintButton.PaintType.Guidance)
        {
            return guidancePaint;
        }
        
        return 0;
    }
    
    /// <summary>
    /// The delta is added as given; any other paint type leaves every reserve unchanged.
    /// </summary>
    void UpdatePaintAmount (PaintButton.PaintType paintType, float deltaAmount)
    {
        if (paintType == PaintButton.PaintType.Red)
        {
            redPaint += deltaAmount;
        }
        else if (paintType == PaintButton.PaintType.Black)
        {
            blackPaint += deltaAmount;
        }
        else if (paintType == PaintButton.PaintType.Guidance)
        {
            guidancePaint += deltaAmount;
        }
    }
}
