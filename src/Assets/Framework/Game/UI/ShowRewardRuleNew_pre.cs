/*
 * Holds one winning entry for display: the init methods store its line number, bonus text and icon
 * positions and fill the two labels, and F_ShowAllAnim later shows the object and adds each
 * position once to slotsDB's reward-animation list.
 */
using UnityEngine;
using System.Globalization;

/// <summary>
/// 一条中奖的显示: 线号, 赢钱, 中奖图标动画
/// </summary>
public class ShowRewardRuleNew_pre : ViewBase
{
    public UILabel LineLab;
    public UILabel BonusLab;

    int m_LineId;
    string m_LineBonus = "0";
    string[] m_IconPos = new string[0];

    //一般中奖: 线号, 图标个数, 位置列表(线号0时), 赢钱
    public void F_InitNewReward(int lineId, int num, string lineIdList, string lineBonus)
    {
        safeUseDB();
        m_LineId = lineId;
        m_LineBonus = lineBonus;
        string[] pos = lineId == 0 ? lineIdList.Split(',') : m_ControlMgr.m_DBMgr.m_RuleConfig.F_GetRuleInfoById(lineId).Split(',');
        m_IconPos = new string[num];
        System.Array.Copy(pos, m_IconPos, num);
        LineLab.text = lineId.ToString();
        // The bonus is parsed with the invariant culture and shown rounded with group separators,
        // so "12500.6" shows as $12,501 in an English culture.
        BonusLab.text = "$" + float.Parse(lineBonus, CultureInfo.InvariantCulture).ToString("n0");
    }

    //任意位置中奖: 线号, 位置_位置, 图标
    public void F_InitSpecReward(int lineId, string posList, int iconId)
    {
        safeUseDB();
        m_LineId = lineId;
        m_LineBonus = "0";
        m_IconPos = posList.Split('_');
        LineLab.text = lineId.ToString();
        BonusLab.text = string.Empty;
    }

    public void F_Close()
    {
        gameObject.SetActive(false);
    }

    //显示并播放中奖图标动画
    public void F_ShowAllAnim()
    {
        gameObject.SetActive(true);
        foreach (string pos in m_IconPos)
        {
            if (!m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardIconAnim.Contains(int.Parse(pos)))
            {
                m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardIconAnim.Add(int.Parse(pos));
            }
        }
    }

    public int F_GetLineId()
    {
        return m_LineId;
    }

    public string F_GetLineBonus()
    {
        return m_LineBonus;
    }
}
