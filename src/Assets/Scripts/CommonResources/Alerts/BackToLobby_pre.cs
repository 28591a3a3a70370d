/*
 * Asks whether to go back to the lobby. OnClickYes reports OK to the alert manager, while the
 * close button, the Escape event and F_ClosedAlert all report forgo. Each path unregisters this
 * handler first, so no later Escape event reaches it.
 */
using UnityEngine;

public class BackToLobby_pre : ViewBase, AlertHandler, EventHandler
{
    #region LamAlert接口
    public void F_ShowAlert(string Parameter)
    {

    }

    void Start()
    {
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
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
    private void OnClickYes()
    {
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.OK, string.Empty);
    }
    private void OnClickClose()
    {
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty);
    }
}
