// Stand-in for the LeanTween tweening package: own code, written from the scripts' calls. Tweens run
// on scaled time from the engine's frame loop, through a hidden updater kept across scene loads.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum LeanTweenType { linear, easeInQuad, easeOutCubic, easeOutBack, easeInOutSine, easeOutBounce }

public class LTDescr
{
    internal GameObject target;
    internal Func<Vector3> get;
    internal Action<Vector3> set;
    internal Vector3 from, to;
    internal float duration, delay, elapsed;
    internal bool started, pingPong, paused;
    internal LeanTweenType ease;
    internal Action<object> onComplete;

    public LTDescr setEase(LeanTweenType type) { ease = type; return this; }
    public LTDescr setEaseOutBack() => setEase(LeanTweenType.easeOutBack);
    public LTDescr setEaseInOutSine() => setEase(LeanTweenType.easeInOutSine);
    public LTDescr setEaseOutBounce() => setEase(LeanTweenType.easeOutBounce);
    public LTDescr setLoopPingPong() { pingPong = true; return this; }
    public LTDescr setDelay(float seconds) { delay = seconds; return this; }
    public LTDescr setOnComplete(Action<object> callback) { onComplete = callback; return this; }

    internal static float Ease(LeanTweenType type, float t)
    {
        switch (type)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeOutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
            case LeanTweenType.easeOutBack: const float s = 1.70158f; return 1 + (s + 1) * (t - 1) * (t - 1) * (t - 1) + s * (t - 1) * (t - 1);
            case LeanTweenType.easeInOutSine: return -(Mathf.Sin(Mathf.Deg2Rad * 180 * t - Mathf.Deg2Rad * 90)) / 2 + 0.5f;
            case LeanTweenType.easeOutBounce:
                if (t < 1 / 2.75f) return 7.5625f * t * t;
                if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
            default: return t;
        }
    }

    /// <summary>Advances by dt; true when finished.</summary>
    internal bool Advance(float dt)
    {
        if (delay > 0) { delay -= dt; if (delay > 0) return false; dt = -delay; }
        if (!started) { started = true; from = get(); }
        elapsed += dt;
        var t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
        set(Vector3.LerpUnclamped(from, to, Ease(ease, t)));
        if (t < 1) return false;
        if (pingPong) { (from, to) = (to, from); elapsed = 0; return false; }
        // The callback always gets null here, whereas LeanTween passes the value set by
        // setOnCompleteParam, which this stub lacks.
        onComplete?.Invoke(null);
        return true;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static LeanTweenUpdater updater;

    class LeanTweenUpdater : MonoBehaviour
    {
        void Update()
        {
            foreach (var tween in tweens.ToList())
                if (!tween.target) tweens.Remove(tween);
                else if (!tween.paused && tween.Advance(Time.deltaTime)) tweens.Remove(tween);
        }
    }

    static LTDescr Add(GameObject target, Vector3 to, float time, Func<Vector3> get, Action<Vector3> set)
    {
        if (!updater)
        {
            var go = new GameObject("~LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(go);
            updater = go.AddComponent<LeanTweenUpdater>();
        }
        var tween = new LTDescr { target = target, to = to, duration = time, get = get, set = set };
        tweens.Add(tween);
        return tween;
    }

    public static LTDescr moveLocalX(GameObject go, float to, float time) =>
        Add(go, new Vector3(to, 0), time, () => go.transform.localPosition, v => go.transform.localPosition = new Vector3(v.x, go.transform.localPosition.y, go.transform.localPosition.z));
    public static LTDescr moveLocalY(GameObject go, float to, float time) =>
        Add(go, new Vector3(0, to), time, () => go.transform.localPosition, v => go.transform.localPosition = new Vector3(go.transform.localPosition.x, v.y, go.transform.localPosition.z));
    public static LTDescr moveLocal(GameObject go, Vector3 to, float time) =>
        Add(go, to, time, () => go.transform.localPosition, v => go.transform.localPosition = v);
    public static LTDescr scale(GameObject go, Vector3 to, float time) =>
        Add(go, to, time, () => go.transform.localScale, v => go.transform.localScale = v);

    /// <summary>The SpriteRenderer's alpha.</summary>
    public static LTDescr alpha(GameObject go, float to, float time)
    {
        var sr = go.GetComponent<SpriteRenderer>();
        return Add(go, new Vector3(to, 0), time, () => new Vector3(sr ? sr.color.a : 0, 0),
            v => { if (sr) sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, v.x); });
    }

    public static void pause(GameObject go)
    {
        foreach (var t in tweens.Where(t => go && t.target == go)) t.paused = true;
    }

    public static void resume(GameObject go)
    {
        foreach (var t in tweens.Where(t => go && t.target == go)) t.paused = false;
    }
}
