/*
 * Shows the free-spin count and total win. On close, it returns OK to the alert manager and then
 * sends EndFreeSpin with parameter 1.
 */
using UnityEngine;

/*
 * 免费旋转结束弹窗(SlotsWinLineMgr_pre打开, 关闭时CloseGetFreeReward)
 * 显示本轮免费旋转的次数和总赢取, 收下后结束免费旋转
 */
public class FreeSpinEnd_pre : ViewBase, AlertHandler
{
    //总次数
    public UILabel FreeSpinNum;
    //总赢取
    public UILabel FreeWinNum;

    public void F_ShowAlert(string Parameter)
    {
        safeUseDB();
        FreeSpinNum.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_EndFreeAllNum.ToString();
        // The cast to long drops any fractional part before the n0 formatting.
        FreeWinNum.text = ((long)m_ControlMgr.m_DBMgr.m_slotsDB.V_EndFreeWin).ToString("n0");
    }

    //收下: 关闭弹窗, 结束免费旋转
    void OnClickClose()
    {
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.OK, string.Empty);
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EndFreeSpin, 1);
    }
}
