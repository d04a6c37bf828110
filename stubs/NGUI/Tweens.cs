// Stand-in for NGUI (Tasharen UI toolkit): tweens; a played tween jumps to its end value on the next frame, fires onFinished and stops
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    bool played;
    int playFrame;

    // A tween sits idle until it is played.
    void Awake() { if (!played) enabled = false; }

    void Update()
    {
        if (Time.frameCount <= playFrame) return;
        Sample(1f);
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    public void PlayForward()
    {
        played = true;
        playFrame = Time.frameCount;
        enabled = true;
    }
    public void ResetToBeginning() { Sample(0f); }

    protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float f) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, f)); }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    protected override void Sample(float f)
    {
        UIRect rect = GetComponent<UIRect>();
        if (rect != null) rect.alpha = Mathf.Lerp(from, to, f);
    }
}
