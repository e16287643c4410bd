// Stand-in of NGUI (Tasharen, 3.x) tweens: UITweener and the TweenAlpha/TweenPosition/TweenScale that src drives.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays its value from `from` to `to` over `duration` seconds (after `delay`) while enabled, on
/// Time.deltaTime. Once: samples `to` and disables itself at the end; Loop restarts; PingPong turns.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float delay = 0f;
    public float duration = 1f;
    /// <summary>Called when a Once tween reaches its end (set in the Inspector, here by the scene data).</summary>
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    float mDelayLeft;
    float mDirection = 1f;
    bool mStarted;

    /// <summary>Puts the value back at `from`; the clock (and delay) restarts on the next update.</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = 0f;
        mDirection = 1f;
        OnUpdate(0f);
    }

    protected virtual void Update()
    {
        float delta = Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= delta;
            if (mDelayLeft > 0f) return;
            delta = -mDelayLeft;
        }

        mFactor += duration > 0f ? mDirection * delta / duration : mDirection;
        if (style == Style.Loop && mFactor > 1f)
        {
            mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
            mDirection = -mDirection;
        }
        else if (style == Style.Once && mFactor >= 1f)
        {
            mFactor = 1f;
            OnUpdate(1f);
            enabled = false;
            foreach (EventDelegate d in onFinished.ToArray()) d.Execute();
            return;
        }
        OnUpdate(mFactor);
    }

    /// <summary>Applies the value at progress `factor` (0 = from, 1 = to).</summary>
    protected abstract void OnUpdate(float factor);
}

/// <summary>A method of a component, called by name (NGUI's Inspector-set callbacks).</summary>
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public void Execute()
    {
        if (target != null) target.GetType().GetMethod(methodName).Invoke(target, null);
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        float a = Mathf.Lerp(from, to, factor);
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.alpha = a;
            return;
        }
        Renderer ren = GetComponent<Renderer>();
        if (ren != null)
        {
            Color c = ren.material.color;
            c.a = a;
            ren.material.color = c;
        }
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }
}
