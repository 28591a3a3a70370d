// Stand-in for NGUI (Tasharen) 2.x tweens: UITweener, TweenPosition, TweenScale, TweenAlpha
using System;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
    public enum Style { Once, Loop, PingPong }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay = 0f;
    public float duration = 1f;
    public GameObject eventReceiver;
    public string callWhenFinished;

    float m_Factor;
    float m_Dir = 1f;
    float m_Wait;
    bool m_Started;

    static readonly EaseType[] s_Eases = { EaseType.Linear, EaseType.EaseInSine, EaseType.EaseOutSine, EaseType.EaseInOutSine, EaseType.EaseInBounce, EaseType.EaseOutBounce };

    void Update()
    {
        if (!m_Started) { m_Started = true; m_Wait = delay; }
        if (m_Wait > 0f) { m_Wait -= Time.deltaTime; return; }
        m_Factor += (duration > 0f ? Time.deltaTime / duration : 1f) * m_Dir;
        bool done = false;
        if (style == Style.Loop && m_Factor > 1f) m_Factor -= (float)Math.Floor(m_Factor);
        else if (style == Style.Loop && m_Factor < 0f) m_Factor += (float)Math.Ceiling(-m_Factor);
        else if (style == Style.PingPong && (m_Factor > 1f || m_Factor < 0f)) { m_Factor = m_Factor > 1f ? 2f - m_Factor : -m_Factor; m_Dir = -m_Dir; }
        else if (style == Style.Once && (m_Dir > 0f ? m_Factor >= 1f : m_Factor <= 0f)) { m_Factor = m_Dir > 0f ? 1f : 0f; done = true; }
        Sample();
        if (!done) return;
        // 播完：停下并通知接收者
        enabled = false;
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
    }

    void Sample()
    {
        OnUpdate(Easing.Evaluate(s_Eases[(int)method], m_Factor));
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
        m_Started = false;
        m_Factor = m_Dir > 0f ? 0f : 1f;
        Sample();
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

// 改同一物体上面板的透明度，没有面板时改它（或子物体）上的控件
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIPanel m_Panel;
    UIWidget m_Widget;
    bool m_Found;

    protected override void OnUpdate(float factor)
    {
        if (!m_Found)
        {
            m_Found = true;
            m_Panel = GetComponent<UIPanel>();
            if (m_Panel == null) m_Widget = GetComponentInChildren<UIWidget>();
        }
        float a = from + (to - from) * factor;
        if (m_Panel != null) m_Panel.alpha = a;
        else if (m_Widget != null) m_Widget.alpha = a;
    }
}
