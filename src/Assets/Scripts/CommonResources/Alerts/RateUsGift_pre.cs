/*
 * Reward popup that grants 5000 points whenever it closes, whether by the collect button, the
 * Escape event or F_ClosedAlert. It adds them through F_ChangePlayerPointOnly, sends an
 * OnlyAddCoinAdmin event with the same amount, unregisters and reports forgo.
 */
using UnityEngine;

public class RateUsGift_pre : ViewBase, AlertHandler, EventHandler
{
    
    #region LamAlert接口
    public void F_ShowAlert(string Parameter)
    {

    }

    void Start()
    {
        safeUseDB();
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
    private void OnClickCollect()
    {
        OnClickClose();
    }

    private void OnClickClose()
    {
            // OnClickCollect only calls this method, so collecting and closing pay the same 5000,
            // once per call.
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.OnlyAddCoinAdmin, 5000, true);
        m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPointOnly(5000);
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty);
    }
}
