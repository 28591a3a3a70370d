/*
 * Fetches an ended tournament's result from the server and keeps it as RaceEndInfo. It credits the
 * reward plus the VIP bonus to the player's coins through LvDB and raises ScenceViewRace.
 * V_HasRankBonus reports whether a reward remains, and the popup showing it sets Reward to "0"
 * when closed.
 */
using System;
using System.Xml;
using UnityEngine;

/*
 * 锦标赛数据库
 */
public class RaceDB : DataBase
{
    //锦标赛结束的奖励
    public class RaceEndInfo
    {
        public string Reward = "0";
        public string VipMore = "0";
        //奖励加倍转盘的商品id
        public string TurntablePid = string.Empty;
    }

    XmlDocument m_xmlDoc = new XmlDocument { XmlResolver = null };
    RaceEndInfo m_RaceEndInfo;
    public RaceEndInfo V_GetRaceEndInfo { get { return m_RaceEndInfo; } }

    public bool V_HasRankBonus()
    {
        // Returns false before any reply with a race node. Reward must parse as a long.
        return m_RaceEndInfo != null && long.Parse(m_RaceEndInfo.Reward) > 0;
    }

    //取得锦标赛奖励
    public void F_GetRaceReward()
    {
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getRaceReward", null, RaceReward_CallBack, false);
    }

    //没有结束的锦标赛时没有race节点
    private void RaceReward_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNode node = m_xmlDoc.SelectSingleNode("root/race");
        if (node == null)
        {
            // Without a race node, the earlier RaceEndInfo, if any, is kept unchanged.
            return;
        }
        m_RaceEndInfo = new RaceEndInfo();
        m_RaceEndInfo.Reward = node.Attributes["reward"].Value;
        m_RaceEndInfo.VipMore = node.Attributes["vipmore"].Value;
        m_RaceEndInfo.TurntablePid = node.Attributes["pid"].Value;
        // For example, reward 1000 and vipmore 200 add 1200 coins.
        m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPoint(long.Parse(m_RaceEndInfo.Reward) + long.Parse(m_RaceEndInfo.VipMore));   //奖励与VIP加成记入金币
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.ScenceViewRace, null, null);
    }

    //锦标赛奖励还没有加到金币动画
    bool m_GetRankBonus;
    public bool V_GetRankBonus
    {
        get { return m_GetRankBonus; }
        set { m_GetRankBonus = value; }
    }
    //锦标赛中出现的随机活动类型
    public string M_RandomActivityType = string.Empty;
}
