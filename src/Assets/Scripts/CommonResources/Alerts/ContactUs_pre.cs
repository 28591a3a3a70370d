/*
 * Contact panel whose email button opens mail through the phone helper and logs a "click_help"
 * tracking event, and whose other button calls F_LikeUs. Closing by button, by the Escape event or
 * through F_ClosedAlert unregisters the handler and reports forgo.
 */
using UnityEngine;

public class ContactUs_pre : ViewBase, AlertHandler, EventHandler
{
    #region LamAlert接口
    void Start()
    {
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
    }
    public void F_ShowAlert(string Parameter)
    {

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

            default:
                break;
        }
    }
    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }
    #endregion
    private void OnClickEmail()
    {
        m_ControlMgr.m_PhoneHelper.F_SendEmail();
        // The tracking event is sent after the email request, with a count of 1 per click.
        m_ControlMgr.m_PhoneHelper.GetEventTrack("click_help", "CLICK", "UI", 1);
    }

    private void OnClickClose()
    {
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty);
    }
    private void OnClickFB()
    {
        m_ControlMgr.m_PhoneHelper.F_LikeUs();
    }

    private void OnEnable()
    {
        // Runs each time the panel is enabled and only writes a log line.
        Debug.Log("查询fb状态");
    }
}
