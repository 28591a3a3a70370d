/*
 * Plays a frame animation for a mission from an atlas built out of one image, loaded from stream
 * or resource storage, or taken from the atlas manager when it already holds that name. Call an
 * F_InitAtlas method before F_StartPlay, because it hands the atlas and sprite to the AnimHandle
 * that Update advances. PlayingCallBack wraps the frame index at 18 and counts passes; after
 * m_AllMaxPic passes (one), StopPlay hides the sprite.
 */
using UnityEngine;

public class MissionAnim_pre : ViewBase
{
    public UIAtlas AnimAtlas;
    public UISprite AnimSprite;

    /// <summary>
    /// Completed passes. StopPlay resets this so the next F_StartPlay runs a full set again.
    /// </summary>
    private int m_countMax = 0;
    private bool m_IsStartPlay = false;
    private int m_PlayMaxPic = 18;
    private int m_playSpeed = 10;
    private int m_AllMaxPic = 1;
    private AnimHandle m_AddAnim = new AnimHandle();

    void Start() {
        safeUseDB();
    }
    void Update()
    {
        if (m_IsStartPlay)
        {
            m_AddAnim.F_Update();
        }
    }
    public void StopPlay()
    {
        m_IsStartPlay = false;
        m_countMax = 0;
        AnimSprite.enabled = false;
        m_AddAnim.F_StopPlayAnim();
    }
    private UIAtlas  InitWildAnimStream(string resName, UIAtlas modelAtlas)
    {
        // An atlas already held under this name is reused instead of loading the texture again.
        UIAtlas resAtls = m_ControlMgr.m_AtlasMgr.F_IsResInResDic(resName);
        if (resAtls == null)
        {
            Texture2D texture = m_ControlMgr.m_ResHelper.F_LoadImgFromStreamFile(resName);
            resAtls = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(texture, resName, modelAtlas, "line");
        }
        return resAtls;
    }
    private UIAtlas InitWildAnimRes(string resName, UIAtlas modelAtlas)
    {
        UIAtlas resAtls = m_ControlMgr.m_AtlasMgr.F_IsResInResDic(resName);
        if (resAtls == null)
        {
            Texture2D texture = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(resName);
            resAtls = m_ControlMgr.m_AtlasMgr.F_ChangeAnimFromTexture2d(texture, resName, modelAtlas, "line");
        }
        return resAtls;
    }
    public void F_StartPlay()
    {
        // Ignored while the handle is already playing, so repeated calls don't restart the
        // animation.
        if (!m_AddAnim.IsPlayingAnim)
        {
            m_AddAnim.F_StartPlayAnim(true, true, gameObject, "PlayingCallBack");
            AnimSprite.enabled = true;
            m_IsStartPlay = true;
        }
    }
    public void F_InitAtlasFromStream(string animSpriteName)
    {
        safeUseDB();
        AnimSprite.atlas = InitWildAnimStream(animSpriteName, AnimAtlas);
        // Starting on frame "01" lets MakePixelPerfect size the sprite from the first frame.
        AnimSprite.spriteName = "01";
        AnimSprite.MakePixelPerfect();

        m_AddAnim.F_AddAnimAtlas(AnimSprite.atlas);
        m_AddAnim.F_SetPlayAnimObj(AnimSprite);
        m_AddAnim.AnimPlaySpeed = m_playSpeed;
    }
    public void F_InitAtlasFromRes(string animSpriteName)
    {
        safeUseDB();
        AnimSprite.atlas = InitWildAnimRes(animSpriteName, AnimAtlas);
        AnimSprite.spriteName = "01";
        AnimSprite.MakePixelPerfect();
        m_AddAnim.F_AddAnimAtlas(AnimSprite.atlas);
        m_AddAnim.F_SetPlayAnimObj(AnimSprite);
        m_AddAnim.AnimPlaySpeed = m_playSpeed;
    }
    private void PlayingCallBack()
    {
        if (m_AddAnim.AnimPlayIndex >= m_PlayMaxPic)
        {
            m_AddAnim.AnimPlayIndex = 0;
            m_countMax++;
            if (m_countMax >= m_AllMaxPic)
            {
                StopPlay();
            }
        }
    }
}
