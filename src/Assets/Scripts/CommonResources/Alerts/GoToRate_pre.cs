/*
 * Runs a rate-us flow. OK opens the store page through the phone helper. The first time only, it
 * also swaps the panel for a loading view and stores the rating flag. One second later, Update
 * asks SettingDB for the rating result, which comes back as a RateUsWindow event: 1 shows the
 * bonus panel and 0 closes. Collecting pays V_RateBonus, and Update closes the alert three seconds
 * later. Every close zeroes V_RateCoins, unregisters and reports forgo.
 */
using UnityEngine;

public class GoToRate_pre : ViewBase, AlertHandler, EventHandler
{
    public UILabel StartLab;
    public UILabel EndLab;
    public UILabel MoneyLab;

    public GameObject FatherObj;
    public GameObject BonusObj;
    public GameObject LoadingObj;


    #region LamAlert接口

    void Start()
    {
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        RegisterEventHandle(EM_GAMEEVENT.RateUsWindow, this);
        // The "n0" format adds thousands separators and no decimals, so 5000 shows as "5,000"
        // under an en-US culture.
        MoneyLab.text = m_ControlMgr.m_DBMgr.m_SettingDB.V_RateCoins.ToString("n0");
        EndLab.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10302), m_ControlMgr.m_DBMgr.m_SettingDB.V_RateCoins.ToString("n0"));
    }

    /// <summary>
    /// Timer for the one-second wait between OK and the rating-result request; OnClickOk starts it.
    /// </summary>
    private bool m_DeLayBonus = false;
    private float m_DelayBonusGo = 0f;
    private float m_DelayBonusTime = 1.0f;

    /// <summary>
    /// Second timer, started by OnClickCollect, that closes the alert once three seconds have
    /// passed.
    /// </summary>
    private bool m_EndDeLayBonus = false;
    private float m_DelayBonusEndGo = 0f;
    private float m_DelayBonusEndTime = 3.0f;
    private void Update()
    {
        if (m_DeLayBonus)
        {
            m_DelayBonusGo += Time.deltaTime;
            // The comparison is strict, so the request fires on the first frame after one second
            // has built up. The flag is cleared first so the request fires only once.
            if (m_DelayBonusGo > m_DelayBonusTime)
            {
                m_DeLayBonus = false;
                Debuger.Log("F_GetRateUsResult");
                m_ControlMgr.m_DBMgr.m_SettingDB.F_GetRateUsResult();
            }
        }

        if (m_EndDeLayBonus)
        {
            m_DelayBonusEndGo += Time.deltaTime;
            if (m_DelayBonusEndGo > m_DelayBonusEndTime)
            {
                m_EndDeLayBonus = false;
                OnClickClose();
            }
        }
    }

    //文本框中的OnClickGo
    #region TmepFuncInLeftBottom
    private void OnClickOk()
    {
        m_ControlMgr.m_DBMgr.m_SettingDB.V_IsVistPlay = true;
        m_ControlMgr.m_PhoneHelper.F_GotoPlayLike();
        // When V_IfRate is already "1", the else branch closes without starting the timer, so the
        // bonus flow runs only while the stored flag is unset.
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IfRate != "1")
        {
            FatherObj.SetActive(false);
            LoadingObj.SetActive(true);
            m_ControlMgr.m_DBMgr.m_LvDB.V_IfRate = "1";
            m_DeLayBonus = true;
            m_ControlMgr.m_PhoneHelper.RateBonus = 1;
            m_ControlMgr.m_DBMgr.m_SettingDB.RateBonus = "1";
        }
        else
        {
            OnClickClose();
        }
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
            case EM_GAMEEVENT.RateUsWindow:
                {
                    // Parameter1 is unboxed to int. A code other than 0 or 1 leaves the loading
                    // view showing.
                    if ((int)Parameter1 == 1)
                    {
                        m_ControlMgr.m_PhoneHelper.RateBonus = 0;
                        m_ControlMgr.m_DBMgr.m_SettingDB.RateBonus = string.Empty;
                        LoadingObj.SetActive(false);
                        BonusObj.SetActive(true);
                    }
                    else if ((int)Parameter1 == 0)
                    {
                        m_ControlMgr.m_PhoneHelper.RateBonus = 0;
                        m_ControlMgr.m_DBMgr.m_SettingDB.RateBonus = string.Empty;
                        OnClickClose();
                    }

                }
                break;

            default:
                break;
        }

    }
    #endregion
    #endregion
    #region OringinFun
    private void OnClickCollect()
    {
        BonusObj.SetActive(false);
        // Pays V_RateBonus, which is separate from the V_RateCoins amount shown in the labels.
        m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPointOnly(m_ControlMgr.m_DBMgr.m_SettingDB.V_RateBonus);
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.OnlyAddCoinAdmin, m_ControlMgr.m_DBMgr.m_SettingDB.V_RateBonus, true);

        m_EndDeLayBonus = true;
        m_ControlMgr.m_DBMgr.m_SettingDB.V_RateCoins = 0;
    }
    private void OnClickClose()
    {
        m_ControlMgr.m_DBMgr.m_SettingDB.V_RateCoins = 0;
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty);
    }
    #endregion
    public void F_ShowAlert(string Parameter)
    {

    }
    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }
}
