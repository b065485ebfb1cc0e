// Stand-in of the NGUI plug-in: only the members the game calls.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UILabel : UIWidget
{
    public string text;
}

public class UIButton : MonoBehaviour
{
    /// <summary>
    /// This is a plain flag here; in NGUI, isEnabled is a property that also switches the button's
    /// collider on or off.
    /// </summary>
    public bool isEnabled = true;
}

// Runs over duration, applying itself to the widgets of its GameObject and children.
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    float elapsed;
    bool begun;

    protected void Update()
    {
        if (!begun)
        {
            begun = true;
            gameObject.SendMessage("OnNGUITweenBegin", this, SendMessageOptions.DontRequireReceiver);
        }
        elapsed += Time.deltaTime;
        float p = Mathf.Clamp01(elapsed / duration);
        foreach (UIWidget widget in GetComponentsInChildren<UIWidget>())
        {
            Apply(widget, p);
        }
        if (p >= 1f)
        {
            gameObject.SendMessage("OnNGUITweenFinished", this, SendMessageOptions.DontRequireReceiver);
            enabled = false;
        }
    }

    protected abstract void Apply(UIWidget widget, float p);

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null)
        {
            tween = go.AddComponent<T>();
        }
        tween.duration = duration;
        tween.elapsed = 0f;
        tween.begun = false;
        tween.enabled = true;
        return tween;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    protected override void Apply(UIWidget widget, float p)
    {
        widget.alpha = Mathf.Lerp(from, to, p);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Begin<TweenAlpha>(go, duration);
        tween.from = go.GetComponentInChildren<UIWidget>().alpha;
        tween.to = alpha;
        return tween;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;

    protected override void Apply(UIWidget widget, float p)
    {
        widget.color = Color.Lerp(from, to, p);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor tween = Begin<TweenColor>(go, duration);
        tween.from = go.GetComponentInChildren<UIWidget>().color;
        tween.to = color;
        return tween;
    }
}

public class ByteReader
{
    string text;

    public ByteReader(TextAsset asset)
    {
        text = asset.text;
    }

    // Reads "key = value" lines; blank lines, "//" comments and lines without '=' are skipped.
    public Dictionary<string, string> ReadDictionary()
    {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        foreach (string raw in text.Split('\n'))
        {
            string line = raw.Trim();
            int eq = line.IndexOf('=');
            if (eq > 0 && !line.StartsWith("//"))
            {
                dictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
        }
        return dictionary;
    }
}
