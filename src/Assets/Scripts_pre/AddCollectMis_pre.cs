/*
 * Shows a collect popup whose three sprites all use the slot database's current drop name, and
 * closes it on an Esc event or three seconds after the collect step. Closing unregisters this
 * handler and reports forgo to the alert manager. The collect step swaps the Second panel for the
 * Third and starts the timer that Update checks each frame.
 */
using UnityEngine;

public class AddCollectMis_pre : ViewBase , AlertHandler, EventHandler
{

    public UISprite MySprite1;
    public UISprite MySprite2;
    public UISprite MySprite3;

    public GameObject First;
    public GameObject Second;
    public GameObject Third;


    //bonus delay
    private bool m_EndDeLayBonus = false;
    private float m_DelayBonusEndGo = 0f;
    private float m_DelayBonusEndTime = 3f;

    public AudioClip CloseSound;


    public void F_ShowAlert(string Parameter)
    {
        safeUseDB();


        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
    }

    public void F_ClosedAlert()
    {


    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {

        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {

            OnClickClose();
        }
 


    }
    private void OnClickClose()
    {

        // Unregistering first keeps a later Esc event from running the close a second time.
        UnregisterObjEvent(this);

        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);

    }

    private void Start()
    {

        MySprite1.spriteName = m_ControlMgr.m_DBMgr.m_slotsDB.V_DropName;
        MySprite2.spriteName = m_ControlMgr.m_DBMgr.m_slotsDB.V_DropName;
        MySprite3.spriteName = m_ControlMgr.m_DBMgr.m_slotsDB.V_DropName;


    }

    private void Update()
    {


        if (m_EndDeLayBonus)
        {

            m_DelayBonusEndGo += Time.deltaTime;

            // The flag and timer reset before closing so the close runs once, on the first frame
            // whose total passes 3 seconds.
            if (m_DelayBonusEndGo > m_DelayBonusEndTime)
            {
                m_EndDeLayBonus = false;
                m_DelayBonusEndGo = 0;


                OnClickClose();


            }




        }


    }

 
    private void OnClickCollect()
    {


        // The sound is skipped only when effects are set to Close.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close)
        {

            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound, false);
        }


        m_EndDeLayBonus = true;

        Second.SetActive(false);
        Third.SetActive(true);


    }

    private void OnStartCollect()
    {

        First.SetActive(false);

    }
}
