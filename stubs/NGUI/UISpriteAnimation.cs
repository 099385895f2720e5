// Stands in for NGUI's UISpriteAnimation: steps the UISprite on its object through frames namePrefix + 0..frameCount-1.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
    public string namePrefix = "";
    /// <summary>No atlas here: the number of frames named namePrefix + index.</summary>
    public int frameCount = 1;
    public int framesPerSecond = 30;
    public bool loop = true;
    int mIndex;
    float mDelta;
    bool mActive = true;

    void Update()
    {
        if (!mActive || frameCount < 2 || framesPerSecond <= 0) return;
        mDelta += Time.deltaTime;
        float rate = 1f / framesPerSecond;
        for (; mDelta >= rate && mActive; mDelta -= rate)
            if (++mIndex >= frameCount) { mIndex = loop ? 0 : frameCount - 1; mActive = loop; }
        Show();
    }

    public void Reset() { mActive = true; mIndex = 0; mDelta = 0f; Show(); }

    void Show()
    {
        UISprite s = GetComponent<UISprite>();
        if (s != null) s.spriteName = namePrefix + mIndex;
    }
}
