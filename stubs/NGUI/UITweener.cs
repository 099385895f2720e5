// Stands in for NGUI's tweens (UITweener, TweenPosition, TweenAlpha): play once over duration, then disable.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay = 0f;
    float mFactor, mWait;
    int mDir = 1;
    bool mStarted;

    public void PlayForward() { Play(1); }
    public void PlayReverse() { Play(-1); }
    void Play(int dir) { mDir = dir; enabled = true; }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDir < 0 ? 1f : 0f;
        Sample(mFactor);
    }

    protected void Update()
    {
        if (!mStarted) { mStarted = true; mWait = delay; }
        if (mWait > 0f) { mWait -= Time.deltaTime; return; }
        // The factor moves linearly here, whereas NGUI's UITweener runs it through the tween's
        // animation curve before sampling, so eased motion is not reproduced.
        mFactor = Mathf.Clamp01(mFactor + (duration > 0f ? mDir * Time.deltaTime / duration : mDir));
        Sample(mFactor);
        if (mDir > 0 ? mFactor >= 1f : mFactor <= 0f) enabled = false;
    }

    protected abstract void Sample(float f);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void Sample(float f)
    {
        transform.localPosition = new Vector3(from.x + (to.x - from.x) * f, from.y + (to.y - from.y) * f, from.z + (to.z - from.z) * f);
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    /// <summary>The current alpha; also written into the color of a widget on the same object.</summary>
    public float value;

    protected override void Sample(float f)
    {
        value = from + (to - from) * f;
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) { Color c = w.color; c.a = value; w.color = c; }
    }
}
