// Stand-in for NGUI's UITweener: plays once from `from` to `to` over `duration` seconds of game time, after `delay`,
// while enabled; at the end it applies `to` and disables itself. Subclasses apply the value to their target.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay = 0f;

    [System.NonSerialized] float factor;
    [System.NonSerialized] bool started;
    [System.NonSerialized] float delayLeft;

    public float tweenFactor
    {
        get { return factor; }
        set { factor = Mathf.Clamp(value, 0f, 1f); }
    }

    protected void Update()
    {
        float dt = Time.deltaTime;
        if (!started)
        {
            started = true;
            delayLeft = delay;
        }
        if (delayLeft > 0f)
        {
            delayLeft -= dt;
            if (delayLeft > 0f) return;
            dt = -delayLeft;
            delayLeft = 0f;
        }
        factor = duration > 0f ? factor + dt / duration : 1f;
        if (factor >= 1f)
        {
            factor = 1f;
            Apply(1f);
            enabled = false;
        }
        else
        {
            Apply(factor);
        }
    }

    public void ResetToBeginning()
    {
        started = false;
        factor = 0f;
        Apply(0f);
    }

    public void PlayForward()
    {
        enabled = true;
    }

    protected abstract void Apply(float t);
}
