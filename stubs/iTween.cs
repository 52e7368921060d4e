// Replacement for the iTween plug-in: move and scale tweens, each a component on its target that runs over time.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        spring,
        easeInBack,
        easeOutBack
    }

    public enum LoopType
    {
        none,
        pingPong
    }

    private bool isScale;
    private bool isLocal;
    private bool[] axes;
    private Vector3 from;
    private Vector3 to;
    private float time;
    private EaseType easeType;
    private LoopType loopType;
    private bool ignoreTimeScale;
    private string onComplete;
    private bool hasCompleteTarget;
    private GameObject onCompleteTarget;
    private float elapsed;
    private bool reverse;
    private bool done;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, false, false);
    }

    public static void MoveFrom(GameObject target, Hashtable args)
    {
        Launch(target, args, false, true);
    }

    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        Launch(target, args, true, true);
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.Dispose();
        }
    }

    private static void Launch(GameObject target, Hashtable args, bool scale, bool fromGiven)
    {
        // Keys are matched whatever their case, as iTween does.
        Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        foreach (DictionaryEntry entry in args)
        {
            table[entry.Key.ToString()] = entry.Value;
        }

        bool local = !scale && table.ContainsKey("islocal") && Convert.ToBoolean(table["islocal"]);
        Vector3 current = scale ? target.transform.localScale : local ? target.transform.localPosition : target.transform.position;

        bool[] axes = new bool[3];
        Vector3 given = current;
        string vectorKey = scale ? "scale" : "position";
        if (table[vectorKey] is Vector3)
        {
            given = (Vector3)table[vectorKey];
            axes[0] = axes[1] = axes[2] = true;
        }
        else
        {
            // Only x and y keys are read here, so a z key is ignored, though iTween tweens z too.
            axes[0] = table.ContainsKey("x");
            axes[1] = table.ContainsKey("y");
            given.x = axes[0] ? Convert.ToSingle(table["x"]) : given.x;
            given.y = axes[1] ? Convert.ToSingle(table["y"]) : given.y;
        }

        // The newest tween of a kind on an object replaces the running one.
        foreach (iTween other in target.GetComponents<iTween>())
        {
            if (other.isScale == scale)
            {
                other.Dispose();
            }
        }

        iTween tween = target.AddComponent<iTween>();
        tween.isScale = scale;
        tween.isLocal = local;
        tween.axes = axes;
        tween.from = fromGiven ? given : current;
        tween.to = fromGiven ? current : given;
        // Time defaults to one second as in iTween, but a delay key is ignored here.
        tween.time = table.ContainsKey("time") ? Convert.ToSingle(table["time"]) : 1f;
        // Without an EaseType value the tween is linear here, while iTween defaults to easeOutExpo
        // and also takes ease names as strings.
        tween.easeType = table["easetype"] is EaseType ? (EaseType)table["easetype"] : EaseType.linear;
        tween.loopType = table["looptype"] is LoopType ? (LoopType)table["looptype"] : LoopType.none;
        tween.ignoreTimeScale = table.ContainsKey("ignoretimescale") && Convert.ToBoolean(table["ignoretimescale"]);
        tween.onComplete = table.ContainsKey("oncomplete") ? table["oncomplete"].ToString() : null;
        tween.hasCompleteTarget = table.ContainsKey("oncompletetarget");
        tween.onCompleteTarget = table["oncompletetarget"] as GameObject;

        if (fromGiven)
        {
            tween.Apply(0f);
        }
    }

    void Update()
    {
        if (done)
        {
            return;
        }
        elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float t = time > 0f ? Math.Min(elapsed / time, 1f) : 1f;
        Apply(reverse ? 1f - t : t);
        if (t < 1f)
        {
            return;
        }
        if (loopType == LoopType.pingPong)
        {
            reverse = !reverse;
            elapsed = time > 0f ? elapsed - time : 0f;
            return;
        }

        Dispose();
        GameObject receiver = hasCompleteTarget ? onCompleteTarget : gameObject;
        if (onComplete != null && receiver != null)
        {
            // No oncompleteparams value is sent; iTween passes it along with the message.
            receiver.SendMessage(onComplete, null, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void Dispose()
    {
        if (!done)
        {
            done = true;
            Destroy(this);
        }
    }

    private void Apply(float percentage)
    {
        float e = Ease(easeType, percentage);
        Vector3 value = isScale ? transform.localScale : isLocal ? transform.localPosition : transform.position;
        value.x = axes[0] ? from.x + (to.x - from.x) * e : value.x;
        value.y = axes[1] ? from.y + (to.y - from.y) * e : value.y;
        value.z = axes[2] ? from.z + (to.z - from.z) * e : value.z;
        if (isScale)
        {
            transform.localScale = value;
        }
        else if (isLocal)
        {
            transform.localPosition = value;
        }
        else
        {
            transform.position = value;
        }
    }

    // Robert Penner's back curves and a spring of this stand-in's own: each gives 0 at 0 and 1 at 1.
    private static float Ease(EaseType type, float t)
    {
        const float s = 1.70158f;
        switch (type)
        {
            case EaseType.spring:
                // A cosine that dies away: past 1 by about a third, then back under it, then settled.
                float rest = 1f - t;
                return 1f - rest * rest * rest * MathF.Cos(3f * MathF.PI * t);
            case EaseType.easeInBack:
                return t * t * ((s + 1f) * t - s);
            case EaseType.easeOutBack:
                t -= 1f;
                return t * t * ((s + 1f) * t + s) + 1f;
            default:
                return t;
        }
    }
}
