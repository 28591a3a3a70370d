/*
 * 锦标赛得奖弹窗(大厅"0", 老虎机"1"): 奖励与VIP加成(已记入金币), 收下后不再弹出
 */
public class RaceEndIsWin_pre : ViewBase, AlertHandler
{
    //奖励
    public UILabel RewardLab;
    //VIP加成
    public UILabel VipMoreLab;

    /// <summary>
    /// long.Parse needs integer strings. The n0 format groups digits, so 12000 shows as 12,000.
    /// </summary>
    public void F_ShowAlert(string Parameter)
    {
        safeUseDB();
        RaceDB.RaceEndInfo info = m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo;
        RewardLab.text = long.Parse(info.Reward).ToString("n0");
        VipMoreLab.text = long.Parse(info.VipMore).ToString("n0");
    }

    //收下
    void OnClickClose()
    {
        // A Reward of "0" makes RaceDB.V_HasRankBonus return false. The coins were already
        // credited when the server reply arrived.
        m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo.Reward = "0";
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.OK, string.Empty);
    }
}
