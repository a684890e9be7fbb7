// Plain stand-in for NGUI: the tweens (UITweener and TweenPosition, TweenScale, TweenRotation,
// TweenAlpha, TweenColor). In the player loop's Update a playing tween moves its value from `from` to
// `to` over `duration` seconds after `delay`, eased by `method`, once, looping or ping-ponging; a tween
// played once disables itself at the end and runs its onFinished list (UITweener.current is the tween).
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
    public enum Style { Once, Loop, PingPong }

    /// <summary>The tween whose onFinished list is running.</summary>
    public static UITweener current;

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted;
    float mStartTime;
    float mFactor;
    float mDirection = 1f;

    float amountPerDelta { get { return (duration > 0f ? 1f / duration : 1000f) * mDirection; } }

    void Update()
    {
        float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        float time = ignoreTimeScale ? RealTime.time : Time.time;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime) return;

        mFactor += amountPerDelta * delta;
        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mDirection = -mDirection; }
            else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mDirection = -mDirection; }
        }

        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            if (current == this) return;
            UITweener before = current;
            current = this;
            EventDelegate.Execute(onFinished);
            current = before;
        }
        else Sample(mFactor, false);
    }

    /// <summary>Applies the value at a point of the tween (0 = from, 1 = to), eased by `method`.</summary>
    public void Sample(float factor, bool isFinished)
    {
        float v = Mathf.Clamp01(factor);
        switch (method)
        {
            case Method.EaseIn: v = 1f - Mathf.Cos(v * Mathf.PI * 0.5f); break;
            case Method.EaseOut: v = Mathf.Sin(v * Mathf.PI * 0.5f); break;
            case Method.EaseInOut: v = 0.5f - 0.5f * Mathf.Cos(v * Mathf.PI); break;
            case Method.BounceIn: v = 1f - Bounce(1f - v); break;
            case Method.BounceOut: v = Bounce(v); break;
        }
        OnUpdate(v, isFinished);
    }

    // A ball dropped onto the end value: three bounces of falling height.
    static float Bounce(float t)
    {
        if (t < 1f / 2.75f) return 7.5625f * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    /// <summary>As NGUI: a tween that stopped (finished or disabled) waits out its delay again when played next.</summary>
    void OnDisable() { mStarted = false; }

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    /// <summary>Plays towards `to` (forward) or back towards `from`, from where the tween is now.</summary>
    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
        Update();
    }

    /// <summary>Goes back to the start of the current direction and waits out the delay again.</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }
    public void SetOnFinished(EventDelegate del) { EventDelegate.Set(onFinished, del); }
    public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }
    public void AddOnFinished(EventDelegate del) { EventDelegate.Add(onFinished, del); }

    /// <summary>Gets or adds the tween on the object and starts it anew, forward, over `duration`.</summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>() ?? go.AddComponent<T>();
        comp.mStarted = false;
        comp.mFactor = 0f;
        comp.mDirection = 1f;
        comp.duration = duration;
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }

    /// <summary>What Begin of a subclass does once from and to are set: a zero duration jumps to the end.</summary>
    protected void BeginFinish()
    {
        if (duration > 0f) return;
        Sample(1f, true);
        enabled = false;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

    protected override void OnUpdate(float f, bool isFinished) { value = from * (1f - f) + to * f; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = comp.value;
        comp.to = pos;
        comp.BeginFinish();
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

    protected override void OnUpdate(float f, bool isFinished) { value = from * (1f - f) + to * f; }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = comp.value;
        comp.to = scale;
        comp.BeginFinish();
        return comp;
    }
}

public class TweenRotation : UITweener
{
    /// <summary>Euler angles, in degrees.</summary>
    public Vector3 from;
    public Vector3 to;

    public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }

    protected override void OnUpdate(float f, bool isFinished) { value = Quaternion.Euler(from * (1f - f) + to * f); }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIRect mRect;

    /// <summary>The alpha of the widget or panel on the object (or the first below it).</summary>
    public float value
    {
        get { return Target() == null ? 1f : mRect.alpha; }
        set { if (Target() != null) mRect.alpha = value; }
    }

    UIRect Target() { if (mRect == null) mRect = GetComponent<UIRect>() ?? GetComponentInChildren<UIRect>(); return mRect; }

    protected override void OnUpdate(float f, bool isFinished) { value = from * (1f - f) + to * f; }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    UIWidget mWidget;

    /// <summary>The color of the widget on the object.</summary>
    public Color value
    {
        get { return Target() == null ? Color.white : mWidget.color; }
        set { if (Target() != null) mWidget.color = value; }
    }

    UIWidget Target() { if (mWidget == null) mWidget = GetComponent<UIWidget>(); return mWidget; }

    protected override void OnUpdate(float f, bool isFinished)
    {
        float g = 1f - f;
        value = new Color(from.r * g + to.r * f, from.g * g + to.g * f, from.b * g + to.b * f, from.a * g + to.a * f);
    }
}
