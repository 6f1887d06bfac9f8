// Stand-in for NGUI's tweens (NGUI is not available here): a value is moved from `from` to `to`
// over `duration` seconds of real time, one frame at a time, and a finished tween can call back.
using System;
using UnityEngine;

/// <summary>
/// Base of the tweens. While enabled on an active object it advances every frame by the real frame
/// step (NGUI ignores Time.timeScale), so switching it off holds it where it is and switching it
/// back on goes on from there. A Once tween that reaches its end switches itself off and then sends
/// callWhenFinished to eventReceiver; Loop starts over at `from`, PingPong turns back.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
    public enum Style { Once, Loop, PingPong }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float duration = 1f;
    public GameObject eventReceiver;
    public string callWhenFinished;

    // How far along the tween is (0 = from, 1 = to) and which way it is going (-1 on a PingPong's
    // way back).
    private float mFactor;
    private float mDirection = 1f;

    void Update()
    {
        float step = duration > 0f ? Time.unscaledDeltaTime / duration : 1f;
        mFactor += step * mDirection;

        if (style == Style.Loop)
        {
            if (mFactor >= 1f)
            {
                mFactor -= (float)Math.Floor(mFactor);
            }
        }
        else if (style == Style.PingPong)
        {
            while (mFactor > 1f || mFactor < 0f)
            {
                if (mFactor > 1f)
                {
                    mFactor = 2f - mFactor;
                    mDirection = -1f;
                }
                else
                {
                    mFactor = -mFactor;
                    mDirection = 1f;
                }
            }
        }
        else if (mFactor >= 1f)
        {
            mFactor = 1f;
            OnUpdate(1f);
            Finish();
            return;
        }

        OnUpdate(Ease(mFactor));
    }

    // The receiver and the message are read before the call-back runs, and the tween is switched
    // off before it, so a call-back may set new ones or Begin this same tween again (a chain), and
    // the tween then runs again instead of staying off.
    private void Finish()
    {
        GameObject receiver = eventReceiver;
        string message = callWhenFinished;
        enabled = false;
        if (receiver != null && !string.IsNullOrEmpty(message))
        {
            receiver.SendMessage(message, this);
        }
    }

    private float Ease(float t)
    {
        switch (method)
        {
            case Method.EaseIn: return 1f - (float)Math.Cos(t * Math.PI * 0.5);
            case Method.EaseOut: return (float)Math.Sin(t * Math.PI * 0.5);
            case Method.EaseInOut: return (float)(1.0 - Math.Cos(t * Math.PI)) * 0.5f;
            default: return t;
        }
    }

    /// <summary>Writes the value for the eased factor (0 = from, 1 = to).</summary>
    protected abstract void OnUpdate(float factor);

    /// <summary>
    /// The tween of type T on go (added if there is none), set to run for duration seconds from its
    /// start, and switched on. Its style, method and call-back stay as they were.
    /// </summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null)
        {
            tween = go.AddComponent<T>();
        }
        UITweener tweener = tween;
        tweener.duration = duration;
        tweener.mFactor = 0f;
        tweener.mDirection = 1f;
        tweener.enabled = true;
        return tween;
    }
}

/// <summary>Moves the object's local position.</summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 position
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor)
    {
        position = Vector3.Lerp(from, to, factor);
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tween = Begin<TweenPosition>(go, duration);
        tween.from = tween.position;
        tween.to = pos;
        return tween;
    }
}

/// <summary>Scales the object (its local scale).</summary>
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 scale
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void OnUpdate(float factor)
    {
        scale = Vector3.Lerp(from, to, factor);
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = Begin<TweenScale>(go, duration);
        tween.from = tween.scale;
        tween.to = scale;
        return tween;
    }
}

/// <summary>Fades the widget on the same object (the alpha of its colour).</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float alpha
    {
        get { return GetComponent<UIWidget>().color.a; }
        set
        {
            UIWidget widget = GetComponent<UIWidget>();
            Color c = widget.color;
            c.a = value;
            widget.color = c;
        }
    }

    protected override void OnUpdate(float factor)
    {
        alpha = from + (to - from) * factor;
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Begin<TweenAlpha>(go, duration);
        tween.from = tween.alpha;
        tween.to = alpha;
        return tween;
    }
}

/// <summary>Changes the colour of the widget on the same object.</summary>
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    public Color color
    {
        get { return GetComponent<UIWidget>().color; }
        set { GetComponent<UIWidget>().color = value; }
    }

    protected override void OnUpdate(float factor)
    {
        color = Color.Lerp(from, to, factor);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor tween = Begin<TweenColor>(go, duration);
        tween.from = tween.color;
        tween.to = color;
        return tween;
    }
}
