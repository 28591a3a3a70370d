/*
 * 充值完成
 */

using UnityEngine;

public class ShopPayEnd_pre : ViewBase, AlertHandler, EventHandler
{
    public GameObject VipObj;
    public UILabel FirstBuyStr;
    public UILabel FirstBuyNum;//首次充值赠送
    public UILabel BuyCoins;//购买的金币
    public UILabel TotalNum;//实际获得
    public UILabel VipExp;//vip经验
    public AudioClip GetCollectAudioClip;
    public GameObject SucessObj;
    public GameObject FailsObj;
    /// <summary>
    /// Set only by F_ShowAlert("false") and read in Start, so it counts only if set before Start
    /// runs. It forces the failure panel and blocks the VIP alert on close.
    /// </summary>
    private bool IfFlase = false;
    void Start () 
    {
        safeUseDB();

        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        // An explicit failure takes priority. Otherwise success needs V_GetGold above zero, and
        // zero or less falls back to the failure panel.
        if (IfFlase)
        {
            FailsObj.SetActive(true);
        }
        else if (m_ControlMgr.m_DBMgr.m_ShopDB.V_GetGold > 0)
        {
            SucessObj.SetActive(true);
            showInfo();
        }
        else
        {
            FailsObj.SetActive(true);
        }

        // Whether VipObj is shown is decided separately from success or failure.
        if (m_ControlMgr.m_DBMgr.m_LvDB.F_CtrlsInfo(3))
        {
            VipObj.SetActive(true);
        }
        
        
    }
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            OnClickClose();
        }
    }
    public void F_ShowAlert(string Parameter)
    {
        // Any other parameter, null included, leaves the default path unchanged.
        if (Parameter == "false")
        {
            IfFlase = true;
        }
        
    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }

    private void showInfo()
    {
        BuyCoins.text = m_ControlMgr.m_DBMgr.m_ShopDB.V_NorGold.ToString("n0");
        // A positive first-buy amount shows its own text. Otherwise the same label pair shows
        // VipBonus with text id 30034.
        if (m_ControlMgr.m_DBMgr.m_ShopDB.V_FirstBuy > 0)
        {
            FirstBuyStr.text = m_ControlMgr.m_DBMgr.F_GetStrById(30032);
            FirstBuyNum.text = m_ControlMgr.m_DBMgr.m_ShopDB.V_FirstBuy.ToString("n0");
        }
        else
        {
            FirstBuyStr.text = m_ControlMgr.m_DBMgr.F_GetStrById(30034);
            FirstBuyNum.text = m_ControlMgr.m_DBMgr.m_ShopDB.V_VipBonus.ToString("n0");
        }
        TotalNum.text = m_ControlMgr.m_DBMgr.m_ShopDB.V_GetGold.ToString("n0");
        // int.Parse throws if ShopAddExp is null or is not an integer string.
        int ExtraExp = int.Parse(m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.ShopAddExp);
        VipExp.text = ExtraExp.ToString("n0");
        m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(GetCollectAudioClip,false);
    }
    void OnClickClose() 
    {
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
        // The VIP info alert opens after closing only when the purchase succeeded and
        // V_VipInfo.isLvUp is true.
        if (!IfFlase && m_ControlMgr.m_DBMgr.m_ShopDB.V_GetGold > 0 && m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.isLvUp)
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.VipInfo, "1", null, string.Empty, true);
        }
    }
    void OnClickContactUs()
    {
        m_ControlMgr.m_PhoneHelper.F_SendEmail();
        Debuger.Log("已进入邮件");
    }
}
