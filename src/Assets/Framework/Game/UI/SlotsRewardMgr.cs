/*
 * Plays effects that are child objects of this manager, each found by name, and reports back by
 * sending a message with the given method name to the caller. Play and F_PlayRespin both run
 * PlayEff, which shows the child, waits EffTime seconds, hides it or keeps it, and then sends the
 * callback. Several play methods first reset a field in the shared slots database. Block icons and
 * the wild prop stay until StartSpin clears them.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 中奖特效: 播放子物体中同名的特效, 播完后回调等待者的方法
/// </summary>
public class SlotsRewardMgr : ViewBase
{
    //Wild道具动画
    public GameObject WildPropPre;
    //特效播放时间
    public float EffTime = 2f;

    /// <summary>
    /// m_WildProp holds the copy made by F_PlayWildProp so that StartSpin can destroy it. Only
    /// F_PlayWildProp sets m_Caller and m_CallBack, and EndWildProp reads them.
    /// </summary>
    GameObject m_WildProp;
    GameObject m_Caller;
    string m_CallBack;
    //显示中的图标方块(按类型)
    string m_BlockIcon = "BlockIcon";

    public void StartSpin()
    {
        // Hides the block chosen by the last F_StartBlockIconAnim. Before any such call, the name
        // is the plain BlockIcon child.
        Show(m_BlockIcon, false);
        if (m_WildProp != null)
        {
            Destroy(m_WildProp);
        }
    }

    //显示或隐藏特效
    void Show(string effName, bool show)
    {
        // Transform.Find with a plain name searches direct children. A missing child is skipped,
        // so an unknown effect name still reaches the callback after the delay.
        Transform eff = transform.Find(effName);
        if (eff != null)
        {
            eff.gameObject.SetActive(show);
        }
    }

    //播放特效, 结束后回调(keep: 特效留着)
    IEnumerator PlayEff(string effName, GameObject caller, string callBack, bool keep)
    {
        Show(effName, true);
        yield return new WaitForSeconds(EffTime);
        Show(effName, keep);
        // The callback is sent even when no effect child was found. SendMessage requires a
        // receiver by default, so if caller has no method named callBack, an error is logged.
        caller.SendMessage(callBack);
    }

    void Play(string effName, GameObject caller, string callBack)
    {
        StartCoroutine(PlayEff(effName, caller, callBack, false));
    }

    public void F_PlayJackPot(GameObject caller, string callBack)
    {
        Play("JackPot", caller, callBack);
    }

    public void F_PlayDragons(GameObject caller, string callBack)
    {
        Play("Dragons", caller, callBack);
    }

    //Respin中(IfRespin)特效留到全部Respin结束(CleanAllRespin)
    public void F_PlayRespin(GameObject caller, string callBack, bool IfRespin)
    {
        StartCoroutine(PlayEff("Respin", caller, callBack, IfRespin));
    }

    public void F_PlayHotSymbol(GameObject caller, string callBack)
    {
        Play("HotSymbol", caller, callBack);
    }

    public void F_PlayCompassWild(GameObject caller, string callBack)
    {
        Play("CompassWild", caller, callBack);
    }

    public void F_PlayNtoNWild(GameObject caller, string callBack)
    {
        Play("NtoNWild", caller, callBack);
    }

    public void F_PlayReveal(GameObject caller, string callBack)
    {
        Play("Reveal", caller, callBack);
    }

    public void F_PlayPositionBonus(GameObject caller, string callBack)
    {
        Play("PositionBonus", caller, callBack);
    }

    public void F_PlayMiddleBigIconEff(GameObject caller, string callBack)
    {
        Play("MiddleBigIcon", caller, callBack);
    }

    //以下特效做完它的事(Wild立好, 图标变好, 影片放完), 这次不用再播
    public void F_PlayStandWildAnim(GameObject caller, string callBack)
    {
        m_ControlMgr.m_DBMgr.m_slotsDB.V_StartStandWildPos = string.Empty;
        Play("StandWild", caller, callBack);
    }

    public void F_StartChangeWildAnim(GameObject caller, string callBack)
    {
        m_ControlMgr.m_DBMgr.m_slotsDB.V_IsNeedChangeWild = false;
        Play("ChangeWild", caller, callBack);
    }

    public void F_CreateIconWildMain(GameObject caller, string callBack)
    {
        m_ControlMgr.m_DBMgr.m_slotsDB.V_IsNeedChangeWild2 = false;
        Play("IconWild", caller, callBack);
    }

    public void F_CreateBigRankWildMain(GameObject caller, string callBack)
    {
        m_ControlMgr.m_DBMgr.m_slotsDB.V_IsNeedBigRankWild = false;
        Play("BigRankWild", caller, callBack);
    }

    public void F_StartMoviePlay(GameObject caller, string callBack)
    {
        m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCombMovie = false;
        Play("Movie", caller, callBack);
    }

    //大图标动画: 播放这个类型的特效
    public void F_StartBigIconAnim(EM_BigAdminType type, GameObject caller, string callBack)
    {
        m_ControlMgr.m_DBMgr.m_slotsDB.V_BigIconAdminType = EM_BigAdminType.rien;
        // The child name is BigIcon plus the enum's integer value, so a value of 2 plays BigIcon2.
        // The type field is reset to rien before playing.
        Play("BigIcon" + (int)type, caller, callBack);
    }

    //图标方块: 显示这个类型的方块, 到下次Spin
    public void F_StartBlockIconAnim(EM_IconBlockType type)
    {
        // The name is stored so StartSpin hides this same block. A second call before StartSpin
        // replaces the name, and the earlier block stays shown.
        m_BlockIcon = "BlockIcon" + (int)type;
        Show(m_BlockIcon, true);
    }

    public void F_PlayFreeSpinAniAnim()
    {
        Show("FreeSpinAni", true);
    }

    public void F_DesFreeSpinAniAnim()
    {
        Show("FreeSpinAni", false);
    }

    public void CleanAllRespin()
    {
        Show("Respin", false);
    }

    /// <summary>
    /// Wild道具: 飞出Wild, 图标变成Wild后回调
    /// </summary>
    public void F_PlayWildProp(GameObject caller, string callBack)
    {
        m_Caller = caller;
        m_CallBack = callBack;
        // The prefab copy is parented to this manager and is given this gameObject through Init.
        m_WildProp = (GameObject)Instantiate(WildPropPre);
        m_WildProp.name = "WildProp";
        m_WildProp.transform.parent = transform;
        m_WildProp.SetActive(true);
        m_WildProp.GetComponent<WildPropMain_pre>().Init(gameObject);
    }

    void EndWildProp()
    {
        // F_PlayWildProp must have run first; otherwise m_Caller is null here.
        m_Caller.SendMessage(m_CallBack);
    }
}
