// Stand-in of the FingerGestures plug-in: only the members the game calls.
using UnityEngine;

// Reads the host's pointer (mouse button 0) as finger 0.
public class FingerGestures : MonoBehaviour
{
    public delegate void FingerHandler(int fingerIndex, Vector2 position);
    public delegate void StationaryHandler(int fingerIndex, Vector2 position, float elapsed);
    public delegate void TapHandler(Vector2 position);

    public static event FingerHandler OnFingerDown, OnFingerMove;
    public static event StationaryHandler OnFingerStationary;
    public static event TapHandler OnTap, OnDoubleTap;

    const float TapTime = 0.3f, TapDistance = 20f;
    bool down;
    Vector2 start, last;
    float downTime, stillSince, lastTap = -1f;

    void Update()
    {
        Vector2 pos = Input.mousePosition;
        float now = Time.time;
        if (Input.GetMouseButton(0))
        {
            if (!down)
            {
                down = true;
                start = last = pos;
                downTime = stillSince = now;
                OnFingerDown?.Invoke(0, pos);
            }
            else if (pos != last)
            {
                last = pos;
                stillSince = now;
                OnFingerMove?.Invoke(0, pos);
            }
            else
            {
                OnFingerStationary?.Invoke(0, pos, now - stillSince);
            }
        }
        else if (down)
        {
            down = false;
            if (now - downTime <= TapTime && Vector2.Distance(pos, start) < TapDistance)
            {
                // A second tap pressed soon after the first is a double tap instead.
                if (lastTap >= 0f && downTime - lastTap <= TapTime)
                {
                    lastTap = -1f;
                    OnDoubleTap?.Invoke(pos);
                }
                else
                {
                    lastTap = now;
                    OnTap?.Invoke(pos);
                }
            }
        }
    }
}
