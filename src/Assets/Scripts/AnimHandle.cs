/*
 * Steps a sprite through the sprite names of an atlas at AnimPlaySpeed frames per second. The
 * owner must call F_Update every frame to drive it. On each step, it can send a named message to a
 * callback object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 帧动画: 按速度依次换图集中的图, 每换一帧回调一次
/// </summary>
public class AnimHandle
{
    List<string> m_Frames = new List<string>();
    UISprite m_Sprite;
    bool m_IfLoop;
    bool m_IfCallBack;
    GameObject m_CallObj;
    string m_CallBack;
    float m_TimeGo;

    //每秒帧数
    public int AnimPlaySpeed = 10;
    public int AnimPlayIndex;
    public bool IsPlayingAnim;

    public void F_AddAnimAtlas(UIAtlas atlas)
    {
        m_Frames = atlas != null ? atlas.GetListOfSprites() : new List<string>();
    }

    public void F_SetPlayAnimObj(UISprite sprite)
    {
        m_Sprite = sprite;
    }

    public void F_StartPlayAnim(bool IfLoop, bool IfCallBack, GameObject callObj, string callBack)
    {
        m_IfLoop = IfLoop;
        m_IfCallBack = IfCallBack;
        m_CallObj = callObj;
        m_CallBack = callBack;
        m_TimeGo = 0;
        AnimPlayIndex = 0;
        IsPlayingAnim = true;
    }

    public void F_StopPlayAnim()
    {
        IsPlayingAnim = false;
        AnimPlayIndex = 0;
    }

    //每帧调用
    public void F_Update()
    {
        if (!IsPlayingAnim)
        {
            return;
        }
        m_TimeGo += Time.deltaTime;
        // The reset below drops the leftover time, so at most one step happens per Update. An
        // AnimPlaySpeed of 0 gives an infinite threshold, and the animation never steps.
        if (m_TimeGo < 1f / AnimPlaySpeed)
        {
            return;
        }
        m_TimeGo = 0;
        // The index advances before drawing, so the first frame drawn is 1. With 3 frames, it
        // shows 1, then 2, then either wraps to 0 or stops.
        AnimPlayIndex++;
        if (m_Frames.Count > 0 && AnimPlayIndex >= m_Frames.Count)
        {
            if (!m_IfLoop)
            {
                F_StopPlayAnim();
                // A non-looping stop returns before the callback and leaves the last sprite
                // showing.
                return;
            }
            AnimPlayIndex = 0;
        }
        if (m_Frames.Count > 0 && m_Sprite != null)
        {
            m_Sprite.spriteName = m_Frames[AnimPlayIndex];
        }
        if (m_IfCallBack && m_CallObj != null)
        {
            m_CallObj.SendMessage(m_CallBack);
        }
    }
}
