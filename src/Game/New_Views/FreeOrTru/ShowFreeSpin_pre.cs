/*
 * Shows a free-spin panel with the current spin number, the total spins and the total bonus. It
 * slides the panel in while free spins remain and out when they run out. Game events drive it:
 * Start registers five events, and HandleEventMsg routes them to the show, refresh and close
 * helpers, which all read the slots DB. Most routes act only when the novice-tips setting equals
 * Show. m_isPanelShow keeps show and close from repeating, and the cached totals keep labels from
 * being rewritten when nothing changed.
 */
using UnityEngine;

public class ShowFreeSpin_pre : ViewBase,EventHandler
{
    public TweenPosition MoveTOShowAnim;
    public UILabel FreeNumLab;
    public UILabel FreeNumAllLab;
    public UILabel FreeBonusAllLab;

    bool m_isPanelShow = false;
    /// <summary>
    /// -1 marks the cache as empty, so the first refresh writes the label unless the DB value is
    /// itself -1; CheckNeedClose sets it back to -1.
    /// </summary>
    int m_FreeNumAll = -1;
    float m_FreeBonusAll = -1;

    // Use this for initialization
    void Start()
    {
        RegisterEventHandle(EM_GAMEEVENT.CanSpin, this);
        RegisterEventHandle(EM_GAMEEVENT.StartSpin, this);
        RegisterEventHandle(EM_GAMEEVENT.FreeSpin, this);
        RegisterEventHandle(EM_GAMEEVENT.EndFreeSpin, this);
		RegisterEventHandle(EM_GAMEEVENT.EndFreeSpinStart, this);
        // On start the panel is checked only when tips are shown and V_IsNewFreeSpin2 is false;
        // otherwise the first CanSpin event does the check.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Show && !m_ControlMgr.m_DBMgr.m_slotsDB.V_IsNewFreeSpin2)
        {
            CheckNeedShow();
		}
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        switch (EventId)
        {
            case EM_GAMEEVENT.CanSpin:
                if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Show)
                {
                    CheckNeedShow();
                    ShowFreeNumRestart();
                }
                break;
            case EM_GAMEEVENT.StartSpin:
                if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Show)
                {
                    ShowFreeNum();
                }
                break;
            case EM_GAMEEVENT.FreeSpin:
                if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Show)
                {
                    ShowFreeNumRestart();
                }
                break;
            case EM_GAMEEVENT.EndFreeSpin:
                // Parameter1 is unboxed to int, so the sender must pass a boxed int, and any other
                // type throws InvalidCastException. Only the value 1 leads to the close check.
                if ((int)Parameter1 == 1)
                {
                    if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Show)
                    {
                        CheckNeedClose();
                    }
                }
                break;
			// Unlike the other events, this refresh of the bonus label ignores the tips setting.
			case EM_GAMEEVENT.EndFreeSpinStart:
				ShowFreeBonusAll();
				break;

        }
    }

	// Update is called once per frame
    void Update()
    {

    }

    //需显示
    void CheckNeedShow()
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0)
        {
            if (!m_isPanelShow)
            {
                if (m_ControlMgr.m_DBMgr.m_slotsDB.CollectTitle != 0)
                {
                    // With a nonzero CollectTitle the slide target is moved; nothing here sets it
                    // back, so later plays keep this target.
                    MoveTOShowAnim.to = new Vector3(0, 250, -29);
                }
                m_isPanelShow = true;
                MoveTOShowAnim.Play(m_isPanelShow);
                 ShowFreeNum();
                ShowFreeNumRestart();
                ShowFreeNumStart();
            }
        }
    }

    void ShowFreeNum()
    {
        int NewFreeSpin = m_ControlMgr.m_DBMgr.m_slotsDB.V_NewFreeSpin;
        int FreeSpinNum = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum;
        // Example: FreeSpinAll 10 and FreeSpinNum 7 show spin 4 (10 - 7 + 1). Only when
        // V_IsNewFreeSpin3 is set and FreeSpinNum is below V_NewFreeSpin is the +1 dropped, which
        // shows 3.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IsNewFreeSpin3 && FreeSpinNum - NewFreeSpin < 0)
        {
            FreeNumLab.text = (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAll - m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum).ToString();
        }
        else
        {
            FreeNumLab.text = (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAll - m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum+1).ToString();
        }
    }

	void ShowFreeBonusAll()
	{
        if (m_FreeBonusAll != m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinBonusAll)
        {
            m_FreeBonusAll = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinBonusAll;
            // The float is truncated to int, then n0 adds the current culture's group separators
            // with no decimals, e.g. 12345.9 becomes 12,345.
            FreeBonusAllLab.text = ((int)m_FreeBonusAll).ToString("n0");
        }
	}

    void ShowFreeNumRestart()
    {
        if (m_FreeNumAll != m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAll)
        {
            m_FreeNumAll = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAll;
            FreeNumAllLab.text = m_FreeNumAll.ToString();
        }
        
        if (m_FreeBonusAll != m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinBonusAll)
        {
            m_FreeBonusAll = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinBonusAll;
            FreeBonusAllLab.text = ((int)m_FreeBonusAll).ToString("n0");
        }
    }

    void ShowFreeNumStart()
    {
        // A zero total is seeded from the remaining count and written back to the DB, so later
        // ShowFreeNum calls use it; e.g. 5 remaining and a total of 0 give total 5 and spin 1.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAll == 0)
        {
            m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAll = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum;
        }
        int NewFreeSpin = m_ControlMgr.m_DBMgr.m_slotsDB.V_NewFreeSpin;
        int FreeSpinNum = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum;

        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IsNewFreeSpin3 && FreeSpinNum - NewFreeSpin < 0)
        {
            FreeNumLab.text = (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAll - m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum).ToString();
        }
        else
        {
            FreeNumLab.text = (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAll - m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum + 1).ToString();
        }
        // This sets the total label without updating m_FreeNumAll, so the next ShowFreeNumRestart
        // rewrites it only if the DB total differs from the cache.
        FreeNumAllLab.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAll.ToString();

    }

    void CheckNeedClose()
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum <= 0)
        {
            if (m_isPanelShow)
            {
                FreeNumAllLab.text = "0";
                FreeNumLab.text = "0";
                // Clearing the caches makes the next show rewrite both total labels even when the
                // DB totals are unchanged.
                m_FreeNumAll = -1;
                m_FreeBonusAll = -1;
                m_FreeBonusAll = -1;
                m_isPanelShow = false;
                MoveTOShowAnim.Play(m_isPanelShow);
            }
        }
    }
}
