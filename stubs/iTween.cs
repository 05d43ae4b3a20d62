// Stand-in for iTween: a small working replacement that moves or scales an object on the player loop,
// linearly, so that it stands at the target at delay + time. Only the keys the game passes are read.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Moves or scales an object by adding one component per call, reading only x, y, z, delay, time
/// and islocal; unlike iTween, it ignores easetype and oncomplete, whereas iTween applies the named
/// ease and calls the named method when done.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutBack, easeInBack, easeOutBounce }
    public enum LoopType { none }

    Hashtable args;
    bool scale;
    float elapsed;
    Vector3 from;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.scale = true;
    }

    void Update()
    {
        float delay = Get("delay", 0), time = Get("time", 1);
        if (elapsed <= delay)
            from = Value;
        elapsed += Time.deltaTime;
        if (elapsed < delay)
            return;
        float done = time > 0 ? Math.Min(1, (elapsed - delay) / time) : 1;
        Value = new Vector3(from.x + (Get("x", from.x) - from.x) * done, from.y + (Get("y", from.y) - from.y) * done, from.z + (Get("z", from.z) - from.z) * done);
        if (done >= 1)
            Destroy(this);
    }

    float Get(string key, float otherwise)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
    }

    bool local { get { return args.ContainsKey("islocal") && (bool)args["islocal"]; } }

    Vector3 Value
    {
        get { return scale ? transform.localScale : local ? transform.localPosition : transform.position; }
        set
        {
            if (scale)
                transform.localScale = value;
            else if (local)
                transform.localPosition = value;
            else
                transform.position = value;
        }
    }
}
