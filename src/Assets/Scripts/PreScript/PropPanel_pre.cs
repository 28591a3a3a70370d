/*
 * Lets the player pick the Wild or the double-coin prop for the next spin. StartSpin disables both
 * colliders, and InitBox re-enables them and clears both selections.
 */
using UnityEngine;

/// <summary>
/// 道具栏: Wild道具, 金币翻倍道具; 转动时不能点
/// </summary>
public class PropPanel_pre : ViewBase
{
    public BoxCollider WildBox;
    public BoxCollider CoinBox;
    //道具已选中
    public UISprite WildUsed;
    public UISprite CoinUsed;

    void Awake()
    {
        safeUseDB();
    }

    public void InitBox()
    {
        WildBox.enabled = true;
        CoinBox.enabled = true;
        WildUsed.enabled = false;
        CoinUsed.enabled = false;
    }

    public void StartSpin()
    {
        WildBox.enabled = false;
        CoinBox.enabled = false;
    }

    //下一次Spin使用Wild道具
    void OnClickWild()
    {
        if (UseProp(EM_PropList.Wild, WildUsed))
        {
            m_ControlMgr.m_DBMgr.m_slotsDB.F_UseProp(true);
        }
    }

    //下一次Spin使用金币翻倍道具
    void OnClickCoin()
    {
        if (UseProp(EM_PropList.Double, CoinUsed))
        {
            m_ControlMgr.m_DBMgr.m_slotsDB.F_UseProp(false);
        }
    }

    //有这种道具且还没选中时: 用掉一个并选中
    bool UseProp(EM_PropList prop, UISprite used)
    {
        // The used sprite serves as the selected flag, so each prop is taken at most once between
        // InitBox calls. A count of 0 blocks it.
        if (used.enabled || m_ControlMgr.m_DBMgr.m_LvDB.F_GetPropNum((int)prop) <= 0)
        {
            return false;
        }
        m_ControlMgr.m_DBMgr.m_LvDB.F_SetmPropNum((int)prop, -1);
        used.enabled = true;
        return true;
    }
}
