/*
 * Bonus result alert for the time bar. Start sends TimeBar 0, registers Esc and shows the mission
 * background with three dollar amounts read from slotsDB. Closing, by Esc or F_ClosedAlert, pays
 * V_TimeBarBonusAll through OnlyAddCoinAdmin, hides the panel and sends TimeBar 2. After a 3
 * second delay, Update zeroes the bonus total, unregisters events and reports forgo.
 */
using UnityEngine;

public class TimeBarBonus_pre : ViewBase, AlertHandler, EventHandler
{
    public UISprite MainBG;
    public GameObject main;

    public UILabel TimeBarC;

    public UILabel TimeBarI;
    public UILabel TimeBarI2;

    public UILabel TimeBarT;
    /// <summary>
    /// Set by OnClickClose. It both runs the 3 second post-close delay and blocks a second payout
    /// while that delay runs.
    /// </summary>
    bool m_IfDelay5 = false;
    float m_DelayGo5 = 0;
    float m_DelayTime5 = 3;

    void Start()
    {
        safeUseDB();
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.TimeBar, 0, null);
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        InitTimaBarBonus();
    }

    void Update()
    {
        if (m_IfDelay5)
        {
            m_DelayGo5 += Time.deltaTime;
            if (m_DelayGo5 > m_DelayTime5)
            {
                m_IfDelay5 = false;
                UnregisterObjEvent(this);
                // The total is cleared only after the delay; the payout event already carried the
                // value read at close time.
                m_ControlMgr.m_DBMgr.m_slotsDB.V_TimeBarBonusAll = 0;
                m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
            }
        }
    }

    void InitTimaBarBonus()
    {
        string bgRes = "TimeBarBonus";

        string slotsRes = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        Texture2D bgTexture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(slotsRes, bgRes);
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(MainBG, bgRes, bgTexture, "AllPngWH", string.Empty);
        MainBG.MakePixelPerfect();

        // c holds V_TimeBarBonusC, i holds V_TimeBarBonusT and t holds V_TimeBarBonusAll.
        long c = m_ControlMgr.m_DBMgr.m_slotsDB.V_TimeBarBonusC;
        long i = m_ControlMgr.m_DBMgr.m_slotsDB.V_TimeBarBonusT;
        long t = m_ControlMgr.m_DBMgr.m_slotsDB.V_TimeBarBonusAll;
        TimeBarC.text = "$" + c.ToString("n0");
        // When C equals All (for example, both are 500), the middle amount goes in TimeBarI2
        // instead of TimeBarI.
        if (c == t)
        {
            TimeBarI2.enabled = true;
            TimeBarI2.text = "$" + i.ToString("n0");
        }
        else
        {
            TimeBarI.enabled = true;
            TimeBarI.text = "$" + i.ToString("n0");
        }
        TimeBarT.text = "$" + t.ToString("n0");
    }

    public void F_ShowAlert(string Parameter)
    {
        
    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }
    void OnClickClose()
    {
        //已在关闭中: 奖励只加一次
        if (m_IfDelay5)
        {
            return;
        }
        m_IfDelay5 = true;
        main.SetActive(false);
        m_ControlMgr.m_AlertMgr.F_SetAlertBackAlpha(0);
        // Pays the total as it stands now, before Update later resets it to 0.
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.OnlyAddCoinAdmin, m_ControlMgr.m_DBMgr.m_slotsDB.V_TimeBarBonusAll, false);
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.TimeBar, 2, null);
    }
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        switch (EventId)
        {
            case EM_GAMEEVENT.EscCloseAlert:
                {
                    OnClickClose();
                }
                break;
        }
    }
}
