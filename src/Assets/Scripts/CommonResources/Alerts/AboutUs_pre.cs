/*
 * Shows an about panel whose label combines a localized format string with the game version
 * setting and a second localized string, and sends its buttons to phone-helper actions. Closing by
 * button, by the Escape event or through F_ClosedAlert unregisters this handler and reports Cancel
 * to the alert manager.
 */
using UnityEngine;

public class AboutUs_pre : ViewBase, AlertHandler, EventHandler
{

    public UILabel CopyInfo;
    #region LamAlert接口
    public void F_ShowAlert(string Parameter)
    {

    }
    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }
    #endregion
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
    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        // The version setting is format argument 0 and string 50017 is argument 1 of the format
        // string with id 10037.
        CopyInfo.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10037), m_ControlMgr.m_PhoneHelper.V_gameVerSetting, m_ControlMgr.m_DBMgr.F_GetStrById(50017));
    }
    private void OnClickClose()
    {
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty);
    }
    private void OnClickFBLike()
    {
        m_ControlMgr.m_PhoneHelper.F_LikeUs();
    }
    private void OnClickSupport()
    {
        m_ControlMgr.m_PhoneHelper.F_SupportUser();
    }
    private void OnClickEmail()
    {
        m_ControlMgr.m_PhoneHelper.F_SendEmail();
    }
}
