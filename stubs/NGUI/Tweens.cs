// Stand-in for NGUI (Tasharen) 2.x tweens: UITweener, TweenPosition, TweenScale, TweenAlpha
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public GameObject eventReceiver;
    public string callWhenFinished;

    float m_Factor;
    float m_Dir = 1f;

    void Update()
    {
        // Steps by scaled Time.deltaTime; NGUI's tweener by default ignores time scale and uses
        // real time.
        m_Factor += (duration > 0f ? Time.deltaTime / duration : 1f) * m_Dir;
        bool done = m_Dir > 0f ? m_Factor >= 1f : m_Factor <= 0f;
        if (done) m_Factor = m_Dir > 0f ? 1f : 0f;
        OnUpdate(m_Factor);
        if (!done) return;
        // 播完：停下并通知接收者
        enabled = false;
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
    }

    protected abstract void OnUpdate(float factor);

    // forward = true: from -> to；false: to -> from
    public void Play(bool forward)
    {
        m_Dir = forward ? 1f : -1f;
        enabled = true;
    }

    // 回到当前方向的起点
    public void Reset()
    {
        m_Factor = m_Dir > 0f ? 0f : 1f;
        OnUpdate(m_Factor);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = from + (to - from) * factor;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = from + (to - from) * factor;
    }
}

// 改它（或子物体）上的控件的透明度
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIWidget m_Widget;

    protected override void OnUpdate(float factor)
    {
        if (m_Widget == null) m_Widget = GetComponentInChildren<UIWidget>();
        if (m_Widget != null) m_Widget.alpha = from + (to - from) * factor;
    }
}
