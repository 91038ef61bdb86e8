// Stand-in for NGUI's tweens (UITweener, TweenAlpha/Position/Scale/Color): run by the engine stand-in's frame loop,
// they move their value from `from` to `to` over `duration` and then run onFinished.
using System.Collections.Generic;
using UnityEngine;

public class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public AnimationCurve animationCurve = new AnimationCurve();
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public float tweenFactor;
    bool forward = true;

    protected virtual void OnUpdate(float factor) { }

    void Update()
    {
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        tweenFactor = Mathf.Clamp01(tweenFactor + (forward ? step : -step));
        OnUpdate(tweenFactor);
        if (tweenFactor == (forward ? 1f : 0f))
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    public void Play(bool playForward) { forward = playForward; enabled = true; }
    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }
    public void Toggle() { Play(!forward); }
    public void ResetToBeginning() { tweenFactor = forward ? 0f : 1f; OnUpdate(tweenFactor); }

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        // Unlike NGUI, which adds the tween when the object lacks it, this stub only looks it up,
        // so the object must already carry it.
        var tween = go.GetComponent<T>();
        tween.duration = duration;
        tween.forward = true;
        tween.tweenFactor = 0f;
        tween.enabled = true;
        return tween;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    protected override void OnUpdate(float f) { GetComponent<UIRect>().alpha = Mathf.Lerp(from, to, f); }
    /// <summary>
    /// The delay argument is ignored here; NGUI waits that long before the tween starts.
    /// </summary>
    public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay)
    {
        var t = Begin<TweenAlpha>(go, duration);
        t.from = go.GetComponent<UIRect>().alpha;
        t.to = alpha;
        return t;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void OnUpdate(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        var t = Begin<TweenScale>(go, duration);
        t.from = go.transform.localScale;
        t.to = scale;
        return t;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;
    protected override void OnUpdate(float f) { GetComponent<UIWidget>().color = Color.Lerp(from, to, f); }
    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        var t = Begin<TweenColor>(go, duration);
        t.from = go.GetComponent<UIWidget>().color;
        t.to = color;
        return t;
    }
}
