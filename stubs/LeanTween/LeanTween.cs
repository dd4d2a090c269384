// Stand-in for LeanTween (global namespace): LeanScale tweens a transform's local scale over time from the
// frame after it is made, calling onStart when it starts and onComplete at its end; run as a host frame system.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This stub offers only scale tweens and these four setters; LeanTween's delays, other eases and
/// other tween kinds are absent.
/// </summary>
public class LTDescr
{
    static List<LTDescr> tweens = new List<LTDescr>();

    readonly Transform trans;
    readonly Vector3 to;
    readonly float time;
    readonly int createdFrame = Time.frameCount;
    Vector3 from;
    float passed;
    bool started;
    bool easeInBounce;
    bool ignoreTimeScale;
    Action onStart;
    Action onComplete;

    internal LTDescr(Transform trans, Vector3 to, float time)
    {
        this.trans = trans;
        this.to = to;
        this.time = time;
        if (!Host.FrameSystems.Contains(Update))
        {
            Host.FrameSystems.Add(Update);
        }
        tweens.Add(this);
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setOnStart(Action onStart)
    {
        this.onStart = onStart;
        return this;
    }

    public LTDescr setEaseInBounce()
    {
        easeInBounce = true;
        return this;
    }

    public LTDescr setIgnoreTimeScale(bool useUnScaledTime)
    {
        ignoreTimeScale = useUnScaledTime;
        return this;
    }

    // A tween whose transform is destroyed is dropped without its callbacks.
    static void Update()
    {
        foreach (LTDescr t in tweens.ToArray())
        {
            if (t.createdFrame == Time.frameCount)
            {
                continue;
            }
            if (t.trans == null)
            {
                tweens.Remove(t);
                continue;
            }
            if (!t.started)
            {
                t.started = true;
                t.from = t.trans.localScale;
                t.onStart?.Invoke();
            }
            t.passed += t.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            float ratio = t.time > 0f ? Mathf.Min(1f, t.passed / t.time) : 1f;
            t.trans.localScale = Vector3.LerpUnclamped(t.from, t.to, t.easeInBounce ? 1f - OutBounce(1f - ratio) : ratio);
            if (ratio >= 1f)
            {
                tweens.Remove(t);
                t.onComplete?.Invoke();
            }
        }
    }

    static float OutBounce(float t)
    {
        if (t < 1f / 2.75f)
        {
            return 7.5625f * t * t;
        }
        if (t < 2f / 2.75f)
        {
            t -= 1.5f / 2.75f;
            return 7.5625f * t * t + 0.75f;
        }
        if (t < 2.5f / 2.75f)
        {
            t -= 2.25f / 2.75f;
            return 7.5625f * t * t + 0.9375f;
        }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }
}

public static class LeanTweenExt
{
    public static LTDescr LeanScale(this Transform transform, Vector3 to, float time)
    {
        return new LTDescr(transform, to, time);
    }

    public static LTDescr LeanScale(this RectTransform rectTransform, Vector3 to, float time)
    {
        return new LTDescr(rectTransform, to, time);
    }
}
