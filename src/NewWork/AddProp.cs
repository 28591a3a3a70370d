/*
 * Shows a prop-gain popup for a Wild or Double prop. Start maps the stored prop type to 1 or 2,
 * plays that effect, and arms a three-second timer, after which Update shows "+value".
 * AlphaEndWild or AlphaEndDouble, when invoked, hide the label, write the count to the level data
 * and send GetBuyPropResult. In the novice case they show a tip and arm a six-second timer that
 * stops auto-spin and closes; otherwise they close at once. Closing plays a sound, unregisters and
 * returns Cancel.
 */
using UnityEngine;

public class AddProp_pre : ViewBase, AlertHandler, EventHandler
{
    public GameObject WildEff;
    public GameObject DoubleEff;
    public GameObject WildHand;
    public GameObject DoubleHand;
    public UILabel WildAddLab;
    public UILabel DoubleAddLab;
    public GameObject AddBG;
    public GameObject WildLab;
    public GameObject DoubleLab;
    public GameObject EndLab;
    public AudioClip CloseSound;
    
    /// <summary>
    /// 1 for Wild and 2 for Double. It stays 0 for any other prop type, in which case no effect or
    /// label is shown.
    /// </summary>
    private int m_AddPropType;
    private bool m_IfStartNovice;
    
    private float m_DelayAddTime=3f;
    private float m_DelayAddTime2=6f;

    private bool m_DelayAddNum;
    private float m_DelayAddGo;

    private bool m_DelayAddNum2;
    private float m_DelayAddGo2;
    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        // The alert backdrop is set to alpha 0.2 while this popup is open.
        m_ControlMgr.m_AlertMgr.F_SetAlertBackAlpha(0.2f);
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_AddPropType == (int)EM_PropList.Wild)
        {
            m_AddPropType = 1;

        }
        else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_AddPropType == (int)EM_PropList.Double)
        {
            m_AddPropType = 2;
            
        }
        m_IfStartNovice=m_ControlMgr.m_DBMgr.m_slotsDB.V_IfGuidProp;
        
        StartAddAnim();
    }

    private void StartAddAnim()
    {
        if (m_AddPropType == 1)
        {
            WildEff.SetActive(true);
            
        }
        else if (m_AddPropType == 2)
        {
            DoubleEff.SetActive(true);

        }
        m_DelayAddNum = true;
    }
    void Update()
    {
        if (m_DelayAddNum)
        {
            m_DelayAddGo += Time.deltaTime;
            if (m_DelayAddGo > m_DelayAddTime)
            {
                // Resetting the elapsed time and clearing the flag makes the label appear only
                // once.
                m_DelayAddGo = 0f;
                m_DelayAddNum = false;
                if (m_AddPropType == 1)
                {
                    WildAddLab.text = "+" + m_ControlMgr.m_DBMgr.m_slotsDB.V_AddPropValue.ToString();
                    WildAddLab.gameObject.SetActive(true);

                }
                else if (m_AddPropType == 2)
                {
                    DoubleAddLab.text = "+" + m_ControlMgr.m_DBMgr.m_slotsDB.V_AddPropValue.ToString();
                    DoubleAddLab.gameObject.SetActive(true);
                   
                }
            }
        }
        if (m_DelayAddNum2)
        {
            m_DelayAddGo2 += Time.deltaTime;
            // This six-second wait counts from when the novice tip appears, not from Start.
            if (m_DelayAddGo2 > m_DelayAddTime2)
            {
                m_DelayAddGo2 = 0f;
                m_DelayAddNum2 = false;
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StopAutoSpinOutSide, null, null);
                OnClickClose();
            }
        }
    }

    void AlphaEndWild()
    {
        WildAddLab.gameObject.SetActive(false);
        m_ControlMgr.m_DBMgr.m_LvDB.F_SetmPropNum((int)EM_PropList.Wild, m_ControlMgr.m_DBMgr.m_slotsDB.V_AddPropValue);
        
        

        // In the novice flow the popup stays open with the tip text, and the fifth novice tip
        // setting is set to 0 before the delayed close.
        if (m_IfStartNovice==true)
        {
            AddBG.SetActive(true);
            WildLab.SetActive(true);
            m_ControlMgr.m_DBMgr.m_SettingDB.V_IfNoviceTipsFifthth = 0;
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GetBuyPropResult, 0);
            
            // Update closes the popup six seconds later, sending StopAutoSpinOutSide first.
            m_DelayAddNum2 = true;
        }
        else
        { 
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GetBuyPropResult, 0);
            OnClickClose();
            
         }
        
    }

    void AlphaEndDouble()
    {
        DoubleAddLab.gameObject.SetActive(false);
        m_ControlMgr.m_DBMgr.m_LvDB.F_SetmPropNum((int)EM_PropList.Double,m_ControlMgr.m_DBMgr.m_slotsDB.V_AddPropValue);

        
        if(m_IfStartNovice==true)
        {
            AddBG.SetActive(true);
            DoubleLab.SetActive(true);
            m_ControlMgr.m_DBMgr.m_SettingDB.V_IfNoviceTipsSixth = 0;
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GetBuyPropResult, 0);
            m_DelayAddNum2 = true;
        }
        else
        {
            // Here the popup closes before GetBuyPropResult is sent, the reverse of the order in
            // the Wild path.
            OnClickClose();
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GetBuyPropResult, 0);

        }
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
           
        }
    }
    public void F_ShowAlert(string Parameter)
    {


    }

    public void F_ClosedAlert()
    {
    }
    void OnClickCollect()
    {
        
    }

    /// <summary>
    /// Reached from both the immediate and the delayed paths. It unregisters the EscCloseAlert
    /// handler before returning Cancel.
    /// </summary>
    void OnClickClose()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect!=EM_EffType.Close)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
    }
}
