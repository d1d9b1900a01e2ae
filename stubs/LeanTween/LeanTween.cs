// Small working replacement for the LeanTween plug-in, written from its callers: tweens run each frame from a driver behaviour.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
    linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeOutQuart,
    easeInQuint, easeInSine, easeInOutSine, easeInOutExpo, easeOutExpo, easeOutCirc, easeInOutCirc,
    easeInBack, easeOutBack, easeOutElastic, easeOutBounce
}

public class LTDescr
{
    internal GameObject go;
    internal bool hasTarget, unscaled, pingPong, back, started, onCompleteOnRepeat, done;
    internal float time, delay, elapsed;
    internal int repeat;
    internal LeanTweenType ease;
    AnimationCurve curve;
    internal Action begin;
    internal Action<float> apply;
    Action<float> onUpdate;
    Action onComplete;
    Action<object> onCompleteParam;
    object onCompleteArg;

    public int id, uniqueId;

    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
    public LTDescr setEase(AnimationCurve curve) { this.curve = curve; return this; }
    public LTDescr setLoopClamp() { pingPong = false; if (repeat == 0) repeat = -1; return this; }
    public LTDescr setLoopPingPong() { pingPong = true; if (repeat == 0) repeat = -1; return this; }
    public LTDescr setRepeat(int repeat) { this.repeat = repeat; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setOnComplete(Action<object> onComplete, object param) { onCompleteParam = onComplete; onCompleteArg = param; return this; }
    public LTDescr setOnCompleteOnRepeat(bool isOn) { onCompleteOnRepeat = isOn; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    public LTDescr setUseEstimatedTime(bool useEstimatedTime) { unscaled = useEstimatedTime; return this; }

    internal void Value(float v) { if (onUpdate != null) onUpdate(v); }

    void Complete()
    {
        if (onComplete != null) onComplete();
        if (onCompleteParam != null) onCompleteParam(onCompleteArg);
    }

    /// <summary>Advances by dt; returns false when the tween has finished.</summary>
    internal bool Step(float dt)
    {
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > 0f) return true;
            dt = -delay;
            delay = 0f;
        }
        if (!started) { started = true; if (begin != null) begin(); }
        elapsed += dt;
        float p = time <= 0f || elapsed >= time ? 1f : elapsed / time;
        float q = back ? 1f - p : p;
        apply(curve != null && curve.keys.Length > 0 ? curve.Evaluate(q) : LeanTween.Ease(ease, q));
        if (done) return false;
        if (p < 1f) return true;
        if (repeat > 1 || repeat < 0)
        {
            if (repeat > 0) repeat--;
            elapsed = 0f;
            if (pingPong) back = !back;
            if (onCompleteOnRepeat) Complete();
            return true;
        }
        done = true;
        Complete();
        return false;
    }
}

public class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static LeanTweenDriver driver;
    static int lastId;
    static float lastRealTime;

    /// <summary>
    /// maxSimultaneousTweens is ignored and the tween list grows without limit, while LeanTween
    /// sizes its tween pool from this number.
    /// </summary>
    public static void init(int maxSimultaneousTweens) { Driver(); }

    static void Driver()
    {
        if (driver != null) return;
        tweens.Clear();
        var g = new GameObject("~LeanTween");
        UnityEngine.Object.DontDestroyOnLoad(g);
        driver = g.AddComponent<LeanTweenDriver>();
        lastRealTime = Time.realtimeSinceStartup;
    }

    internal static void Update()
    {
        float unscaled = Time.realtimeSinceStartup - lastRealTime;
        lastRealTime = Time.realtimeSinceStartup;
        foreach (var t in tweens.ToArray())
        {
            if (t.done) continue;
            if (t.hasTarget && t.go == null) { t.done = true; tweens.Remove(t); continue; }
            bool running;
            try { running = t.Step(t.unscaled ? unscaled : Time.deltaTime); }
            catch (Exception e) { Debug.LogException(e); running = false; t.done = true; }
            if (!running) tweens.Remove(t);
        }
    }

    static LTDescr Add(GameObject go, float time, Action begin, Action<float> apply)
    {
        Driver();
        var d = new LTDescr { go = go, hasTarget = (object)go != null, time = time, begin = begin, apply = apply };
        d.id = d.uniqueId = ++lastId;
        tweens.Add(d);
        return d;
    }

    static float L(float a, float b, float r) { return r == 1f ? b : a + (b - a) * r; }
    static Vector3 L(Vector3 a, Vector3 b, float r) { return r == 1f ? b : a + (b - a) * r; }

    static Vector3 Nearest(Vector3 from, Vector3 to)
    {
        return new Vector3(from.x + Delta(from.x, to.x), from.y + Delta(from.y, to.y), from.z + Delta(from.z, to.z));
    }

    static float Delta(float a, float b)
    {
        float d = (b - a) % 360f;
        return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
    }

    static LTDescr Pos(GameObject go, float time, bool local, Func<Vector3, Vector3> target)
    {
        Transform t = go.transform;
        Vector3 from = default(Vector3), to = default(Vector3);
        return Add(go, time, () => { from = local ? t.localPosition : t.position; to = target(from); },
            r => { if (local) t.localPosition = L(from, to, r); else t.position = L(from, to, r); });
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time) { return Pos(gameObject, time, false, f => to); }
    public static LTDescr moveY(GameObject gameObject, float to, float time) { return Pos(gameObject, time, false, f => new Vector3(f.x, to, f.z)); }
    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) { return Pos(gameObject, time, true, f => to); }
    public static LTDescr moveLocalX(GameObject gameObject, float to, float time) { return Pos(gameObject, time, true, f => new Vector3(to, f.y, f.z)); }
    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) { return Pos(gameObject, time, true, f => new Vector3(f.x, to, f.z)); }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        Vector3 from = default(Vector3);
        return Add(gameObject, time, () => from = t.localScale, r => t.localScale = L(from, to, r));
    }

    static LTDescr Rot(GameObject go, Vector3 to, float time, bool local)
    {
        Transform t = go.transform;
        Vector3 from = default(Vector3), end = default(Vector3);
        return Add(go, time, () => { from = (local ? t.localRotation : t.rotation).eulerAngles; end = Nearest(from, to); },
            r => { var q = Quaternion.Euler(L(from, end, r)); if (local) t.localRotation = q; else t.rotation = q; });
    }

    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time) { return Rot(gameObject, to, time, false); }
    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time) { return Rot(gameObject, to, time, true); }

    public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
    {
        Transform t = gameObject.transform;
        Quaternion from = Quaternion.identity;
        return Add(gameObject, time, () => from = t.rotation, r => t.rotation = Quaternion.AngleAxis(add * r, axis) * from);
    }

    public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
    {
        Transform t = gameObject.transform;
        Quaternion from = Quaternion.identity;
        return Add(gameObject, time, () => from = t.localRotation, r => t.localRotation = from * Quaternion.AngleAxis(add * r, axis));
    }

    /// <summary>Fades the material colour of the object's renderers (its own and its children's).</summary>
    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        Renderer[] rs = null;
        float[] from = null;
        return Add(gameObject, time, () =>
        {
            rs = gameObject.GetComponentsInChildren<Renderer>();
            from = new float[rs.Length];
            for (int i = 0; i < rs.Length; i++) from[i] = rs[i].material.color.a;
        }, r =>
        {
            for (int i = 0; i < rs.Length; i++)
            {
                Color c = rs[i].material.color;
                c.a = L(from[i], to, r);
                rs[i].material.color = c;
            }
        });
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        LTDescr d = null;
        return d = Add(gameObject, time, null, r => d.Value(L(from, to, r)));
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        LTDescr d = null;
        return d = Add(gameObject, time, null, r => { float v = L(from, to, r); callOnUpdate(v); d.Value(v); });
    }

    public static void cancel(GameObject gameObject)
    {
        foreach (var t in tweens) if (t.hasTarget && t.go == gameObject) t.done = true;
        tweens.RemoveAll(t => t.done);
    }

    /// <summary>Cancels the tween with this id, whichever object it runs on.</summary>
    public static void cancel(GameObject gameObject, int uniqueId)
    {
        foreach (var t in tweens) if (t.uniqueId == uniqueId) t.done = true;
        tweens.RemoveAll(t => t.done);
    }

    public static bool isTweening(GameObject gameObject)
    {
        foreach (var t in tweens) if (!t.done && t.hasTarget && t.go == gameObject) return true;
        return false;
    }

    static float Pow(float p, float k) { return (float)Math.Pow(p, k); }
    static float Cos(float p) { return (float)Math.Cos(p); }
    static float Sin(float p) { return (float)Math.Sin(p); }
    static float Sqrt(float p) { return (float)Math.Sqrt(p); }
    static float In(float p, float k) { return Pow(p, k); }
    static float Out(float p, float k) { return 1f - Pow(1f - p, k); }
    static float InOut(float p, float k) { return p < 0.5f ? Pow(2f, k - 1f) * Pow(p, k) : 1f - Pow(2f - 2f * p, k) / 2f; }

    static float Bounce(float p)
    {
        const float n = 7.5625f, d = 2.75f;
        if (p < 1f / d) return n * p * p;
        if (p < 2f / d) { p -= 1.5f / d; return n * p * p + 0.75f; }
        if (p < 2.5f / d) { p -= 2.25f / d; return n * p * p + 0.9375f; }
        p -= 2.625f / d;
        return n * p * p + 0.984375f;
    }

    internal static float Ease(LeanTweenType type, float p)
    {
        const float pi = (float)Math.PI, c1 = 1.70158f, c3 = c1 + 1f;
        if (p <= 0f) return 0f;
        if (p >= 1f) return 1f;
        switch (type)
        {
            case LeanTweenType.easeInQuad: return In(p, 2);
            case LeanTweenType.easeOutQuad: return Out(p, 2);
            case LeanTweenType.easeInOutQuad: return InOut(p, 2);
            case LeanTweenType.easeInCubic: return In(p, 3);
            case LeanTweenType.easeOutCubic: return Out(p, 3);
            case LeanTweenType.easeInOutCubic: return InOut(p, 3);
            case LeanTweenType.easeOutQuart: return Out(p, 4);
            case LeanTweenType.easeInQuint: return In(p, 5);
            case LeanTweenType.easeInSine: return 1f - Cos(p * pi / 2f);
            case LeanTweenType.easeInOutSine: return -(Cos(pi * p) - 1f) / 2f;
            case LeanTweenType.easeOutExpo: return 1f - Pow(2f, -10f * p);
            case LeanTweenType.easeInOutExpo: return p < 0.5f ? Pow(2f, 20f * p - 10f) / 2f : (2f - Pow(2f, -20f * p + 10f)) / 2f;
            case LeanTweenType.easeOutCirc: return Sqrt(1f - (p - 1f) * (p - 1f));
            case LeanTweenType.easeInOutCirc: return p < 0.5f ? (1f - Sqrt(1f - 4f * p * p)) / 2f : (Sqrt(1f - Pow(-2f * p + 2f, 2)) + 1f) / 2f;
            case LeanTweenType.easeInBack: return c3 * p * p * p - c1 * p * p;
            case LeanTweenType.easeOutBack: return 1f + c3 * Pow(p - 1f, 3) + c1 * Pow(p - 1f, 2);
            case LeanTweenType.easeOutElastic: return Pow(2f, -10f * p) * Sin((p * 10f - 0.75f) * (2f * pi / 3f)) + 1f;
            case LeanTweenType.easeOutBounce: return Bounce(p);
            default: return p;
        }
    }
}

/// <summary>The behaviour on LeanTween's own GameObject that the player loop drives.</summary>
internal class LeanTweenDriver : MonoBehaviour
{
    void Update() { LeanTween.Update(); }
}
