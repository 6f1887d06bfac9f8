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

    /// <summary>How far along the tween is, from 0 to 1, before easing.</summary>
    public float factor { get { return mFactor; } }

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
            Sample(1f);
            Finish();
            return;
        }

        Sample(mFactor);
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

    /// <summary>Puts the value where the tween is at factor t (0 to 1), eased by its method.</summary>
    public void Sample(float t)
    {
        OnUpdate(Ease(t));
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

    protected static float Lerp(float a, float b, float t)
    {
        return a + (b - a) * t;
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
        position = new Vector3(Lerp(from.x, to.x, factor), Lerp(from.y, to.y, factor), Lerp(from.z, to.z, factor));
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
        scale = new Vector3(Lerp(from.x, to.x, factor), Lerp(from.y, to.y, factor), Lerp(from.z, to.z, factor));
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

    // Kept for an object without a widget, so the value still reads back.
    private float mAlpha = 1f;

    public float alpha
    {
        get
        {
            UIWidget widget = GetComponent<UIWidget>();
            return widget != null ? widget.color.a : mAlpha;
        }
        set
        {
            mAlpha = value;
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null)
            {
                Color c = widget.color;
                c.a = value;
                widget.color = c;
            }
        }
    }

    protected override void OnUpdate(float factor)
    {
        alpha = Lerp(from, to, factor);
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

    // Kept for an object without a widget, so the value still reads back.
    private Color mColor = Color.white;

    public Color color
    {
        get
        {
            UIWidget widget = GetComponent<UIWidget>();
            return widget != null ? widget.color : mColor;
        }
        set
        {
            mColor = value;
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.color = value;
            }
        }
    }

    protected override void OnUpdate(float factor)
    {
        color = new Color(Lerp(from.r, to.r, factor), Lerp(from.g, to.g, factor),
            Lerp(from.b, to.b, factor), Lerp(from.a, to.a, factor));
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor tween = Begin<TweenColor>(go, duration);
        tween.from = tween.color;
        tween.to = color;
        return tween;
    }
}
