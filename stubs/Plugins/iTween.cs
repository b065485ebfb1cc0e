// Stand-in of the iTween plug-in: only the members the game calls.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInOutSine,
        easeOutExpo,
        easeOutSine
    }

    Action<float> apply;
    EaseType ease;
    float time, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Move(target, args, target.transform.position, (Vector3)args["position"]);
    }

    public static void MoveFrom(GameObject target, Hashtable args)
    {
        Move(target, args, (Vector3)args["position"], target.transform.position);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Transform t = target.transform;
        Quaternion from = t.rotation, to = Quaternion.Euler((Vector3)args["rotation"]);
        Launch(target, args, 0f, p => t.rotation = Quaternion.Slerp(from, to, p));
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        float from = Convert.ToSingle(args["from"]), to = Convert.ToSingle(args["to"]);
        string onUpdate = (string)args["onupdate"];
        Launch(target, args, 0f, p => target.SendMessage(onUpdate, from + (to - from) * p, SendMessageOptions.DontRequireReceiver));
    }

    public static void MoveUpdate(GameObject target, Vector3 position, float time)
    {
        Transform t = target.transform;
        t.position = Vector3.Lerp(t.position, position, Time.deltaTime / time);
    }

    static void Move(GameObject target, Hashtable args, Vector3 from, Vector3 to)
    {
        Transform t = target.transform;
        Launch(target, args, Vector3.Distance(from, to), p => t.position = Vector3.Lerp(from, to, p));
    }

    // The tween starts at its "from" value at once; without an "easetype" it runs linear.
    static void Launch(GameObject target, Hashtable args, float distance, Action<float> apply)
    {
        iTween tween = target.AddComponent<iTween>();
        // Only speed, time and easetype are read here; keys such as delay or oncomplete, which the
        // iTween plug-in honors, are ignored.
        tween.time = args.Contains("speed") ? distance / Convert.ToSingle(args["speed"]) : Convert.ToSingle(args["time"]);
        // The real iTween defaults to easeOutExpo and also accepts the ease type as a string,
        // which this cast does not.
        tween.ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
        tween.apply = apply;
        apply(0f);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < time)
        {
            apply(Ease(elapsed / time));
        }
        else
        {
            apply(1f);
            Destroy(this);
        }
    }

    float Ease(float p)
    {
        switch (ease)
        {
            case EaseType.easeInOutSine:
                return 0.5f - 0.5f * Mathf.Cos(Mathf.PI * p);
            case EaseType.easeOutExpo:
                return 1f - Mathf.Pow(2f, -10f * p);
            case EaseType.easeOutSine:
                return Mathf.Sin(Mathf.PI / 2f * p);
            default:
                return p;
        }
    }
}
