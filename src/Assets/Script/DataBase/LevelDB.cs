using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/*
 * 玩家数据库
 * 帐号,金币,等级,下注,转盘,会员卡,基金等, 由服务器返回解析
 */
public class LevelDB : DataBase
{
    #region 数据结构
    //付费转盘
    public class DayBonusPay
    {
        public string Pid2 = string.Empty;
    }
    //存钱猪
    public class PigInfo
    {
        public string PigPid = string.Empty;
    }
    #endregion

    XmlDocument m_xmlDoc = new XmlDocument { XmlResolver = null };

    #region 帐号
    string m_UserId = "0";
    public string V_UserId { get { return m_UserId; } }
    string m_UserNickName = string.Empty;
    public string V_UserNickName { get { return m_UserNickName; } }
    int m_Level = 1;
    public int V_Level { get { return m_Level; } }
    long m_Point;
    public long V_GetNowPoint { get { return m_Point; } }
    long m_Diam;
    long m_Exp;
    bool m_IsFbLogin;
    public bool V_IsFbLogin { get { return m_IsFbLogin; } }
    bool m_IsFBFirstLogin;
    public bool V_IsFBFirstLogin { get { return m_IsFBFirstLogin; } }
    string m_FBHeadImgAddress = string.Empty;
    public string V_FBHeadImgAddress { get { return m_FBHeadImgAddress; } }
    string m_FBAccount = string.Empty;
    public string V_FBAccount { get { return m_FBAccount; } }
    //是否已评价 "1"=已评价
    public string V_IfRate { get; set; } = "0";
    //新玩家
    bool m_isNew;
    public bool V_isNew { get { return m_isNew; } }
    //本次登录第一次检查活动
    public bool V_ActivityOne { get; set; } = true;
    PigInfo m_PigInfo = new PigInfo();
    public PigInfo V_PigInfo { get { return m_PigInfo; } }
    //需要后台下载的新开关卡
    List<string> m_NextOpenMission = new List<string>();
    public List<string> V_NextOpenMission { get { return m_NextOpenMission; } }

    //帐号信息(account或player节点)
    public void UserInfo_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNode node = m_xmlDoc.DocumentElement;
        m_UserId = node.Attributes["id"].Value;
        m_UserNickName = node.Attributes["name"].Value;
        m_Point = long.Parse(node.Attributes["point"].Value);
        m_Diam = long.Parse(node.Attributes["diam"].Value);
        m_Level = int.Parse(node.Attributes["level"].Value);
        m_Exp = long.Parse(node.Attributes["exp"].Value);
        m_IsFbLogin = node.Attributes["fb"].Value == "1";
        m_IsFBFirstLogin = node.Attributes["fbfirst"].Value == "1";
        m_FBHeadImgAddress = node.Attributes["icon"].Value;
        m_FBAccount = node.Attributes["aid"].Value;
        V_IfRate = node.Attributes["rate"].Value;
        m_PigInfo.PigPid = node.Attributes["pigpid"].Value;
        m_BetList.Clear();
        foreach (string bet in node.Attributes["bets"].Value.Split(','))
        {
            m_BetList.Add(float.Parse(bet));
        }
        m_UseBet = float.Parse(node.Attributes["bet"].Value);
        m_NextOpenMission.Clear();
        if (node.Attributes["next"].Value != string.Empty)
        {
            m_NextOpenMission.AddRange(node.Attributes["next"].Value.Split(','));
        }
        //记住帐号,下次登录使用
        m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedUserId = m_UserId;
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PlayerInfoChange, null, null);
    }

    //金币变化
    public void F_ChangePlayerPoint(long point)
    {
        m_Point += point;
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PlayerInfoChange, null, null);
    }

    //大厅同步(getSlotDynamicInfo的collect节点: 服务器上的金币钻石)
    public void UserCollect_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNode node = m_xmlDoc.SelectSingleNode("root/collect");
        if (node != null)
        {
            m_Point = long.Parse(node.Attributes["point"].Value);
            m_Diam = long.Parse(node.Attributes["diam"].Value);
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PlayerInfoChange, null, null);
        }
    }

    //新手礼包
    public void Novice_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        m_isNew = m_xmlDoc.DocumentElement.Attributes["new"].Value == "1";
    }
    #endregion

    #region 下注
    //可用下注(随等级开放)
    List<float> m_BetList = new List<float>();
    float m_UseBet;

    public float F_ChangeBet(bool isAdd)
    {
        int index = m_BetList.IndexOf(m_UseBet) + (isAdd ? 1 : -1);
        if (index >= m_BetList.Count)
        {
            index = 0;
        }
        else if (index < 0)
        {
            index = m_BetList.Count - 1;
        }
        m_UseBet = m_BetList[index];
        return m_UseBet;
    }

    public float F_SetMaxBet()
    {
        m_UseBet = m_BetList[m_BetList.Count - 1];
        return m_UseBet;
    }

    public void F_SetPlayUseBet(float bet)
    {
        m_UseBet = bet;
    }

    //金币不够时找能用的最大下注
    public float F_FindCanUseBet(int lineNum)
    {
        m_UseBet = m_BetList[0];
        foreach (float bet in m_BetList)
        {
            if (bet * lineNum <= m_Point)
            {
                m_UseBet = bet;
            }
        }
        return m_UseBet;
    }
    #endregion

    #region 每日转盘
    List<string> m_DailyTurntable = new List<string>();
    public List<string> V_DailyTurntable { get { return m_DailyTurntable; } }
    DayBonusPay m_PlayerDayPayBonus = new DayBonusPay();
    public DayBonusPay V_PlayerDayPayBonus { get { return m_PlayerDayPayBonus; } }

    //转盘信息, 今天已转过则没有mega节点
    public void DailyTruetable(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        m_DailyTurntable.Clear();
        XmlNode node = m_xmlDoc.SelectSingleNode("root/mega");
        if (node != null)
        {
            m_DailyTurntable.AddRange(node.Attributes["list"].Value.Split(','));
            m_PlayerDayPayBonus.Pid2 = node.Attributes["pid"].Value;
        }
    }
    #endregion

    #region 等级开放功能
    List<int> m_Ctrls = new List<int>();

    //ifAll: 全部列表(替换), 否则为新开放的
    public void Ctrls_CallBack(string xml, bool ifAll)
    {
        m_xmlDoc.LoadXml(xml);
        if (ifAll)
        {
            m_Ctrls.Clear();
        }
        foreach (string id in m_xmlDoc.DocumentElement.Attributes["open"].Value.Split(','))
        {
            if (id != string.Empty && !m_Ctrls.Contains(int.Parse(id)))
            {
                m_Ctrls.Add(int.Parse(id));
            }
        }
    }

    public bool F_CtrlsInfo(int id)
    {
        return m_Ctrls.Contains(id);
    }
    #endregion

    #region 会员卡 基金 道具
    bool m_IfCanCollectCard;
    public bool V_IfCanCollectCard { get { return m_IfCanCollectCard; } }

    //ifBuy: 购买后返回, ifCollect: 领取后返回
    public void CardInfo_CallBack(string xml, bool ifBuy, bool ifCollect)
    {
        m_xmlDoc.LoadXml(xml);
        m_IfCanCollectCard = m_xmlDoc.DocumentElement.Attributes["can"].Value == "1";
        if (ifBuy)
        {
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PayOver, null, null);
        }
        if (ifCollect)
        {
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GetCardResultt, null, null);
        }
    }

    //基金: 可领取的最高档(-1没有买), 已领取的档
    int m_BuyFundCollectMax = -1;
    public int V_BuyFundCollectMax { get { return m_BuyFundCollectMax; } }
    List<int> m_BuyFundCollect = new List<int>();
    public List<int> V_BuyFundCollect { get { return m_BuyFundCollect; } }

    public void FundInfo_CallBack(string xml, bool ifBuy)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNode node = m_xmlDoc.DocumentElement;
        m_BuyFundCollectMax = int.Parse(node.Attributes["max"].Value);
        m_BuyFundCollect.Clear();
        foreach (string lv in node.Attributes["got"].Value.Split(','))
        {
            if (lv != string.Empty)
            {
                m_BuyFundCollect.Add(int.Parse(lv));
            }
        }
        if (ifBuy)
        {
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PayOver, null, null);
        }
    }

    //道具数量 key:道具id
    Dictionary<int, int> m_PropNum = new Dictionary<int, int>();

    public void PropsInfo_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        m_PropNum.Clear();
        foreach (XmlNode node in m_xmlDoc.SelectNodes("props/p"))
        {
            m_PropNum[int.Parse(node.Attributes["id"].Value)] = int.Parse(node.Attributes["num"].Value);
        }
    }
    #endregion

    #region 奖励请求
    //安装推荐应用的奖励
    public void F_GetGoogleBag(string fileNum)
    {
        Hashtable hash = new Hashtable();
        hash.Add("file", fileNum);
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("googleBag", hash, Bonus_CallBack);
    }

    private void Bonus_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNode node = m_xmlDoc.SelectSingleNode("root/bonus");
        if (node != null)
        {
            F_ChangePlayerPoint(long.Parse(node.Attributes["coins"].Value));
        }
    }

    //看视频奖励信息
    int m_Video777;

    public void F_GetVideo777Info()
    {
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("video777", null, Video777_CallBack, false);
    }

    private void Video777_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNode node = m_xmlDoc.SelectSingleNode("root/video");
        m_Video777 = node == null ? 0 : int.Parse(node.Attributes["num"].Value);
    }
    #endregion

    #region The slots screen
    //下注范围(随等级开放的下注), 当前下注
    public float V_MaxBet { get { return m_BetList[m_BetList.Count - 1]; } }
    public float V_MinBet { get { return m_BetList[0]; } }
    public float V_UseBet { get { return m_UseBet; } }
    //奖池下注: 进关卡时先恢复原下注列表, 再加上关卡的奖池下注
    List<float> m_BetListOld;
    public void BetOld()
    {
        if (m_BetListOld != null)
        {
            m_BetList = new List<float>(m_BetListOld);
        }
        m_BetListOld = new List<float>(m_BetList);
    }
    public void AddBet(long bet)
    {
        if (!m_BetList.Contains(bet))
        {
            m_BetList.Add(bet);
            m_BetList.Sort();
        }
    }
    //经验: 本级已有, 升级所需
    public long V_CutExpNum { get { return m_Exp; } }
    public long V_NowNeedExpNum { get; set; } = 1;
    //升级: 奖励金币, 奖励是否还没有显示
    public long V_LvUpGetBonus { get; set; }
    public bool V_GetLvUpBonue { get; set; }
    public string V_LvUpOpenMission { get; set; } = string.Empty;
    bool m_IsLvUped;
    //是否刚升级(读一次)
    public bool V_IsLvUped
    {
        get
        {
            bool lvUp = m_IsLvUped;
            m_IsLvUped = false;
            return lvUp;
        }
    }
    //Spin返回的等级与经验, 升级时加奖励
    public void F_SetSpinExp(int level, long exp, long need, long bonus)
    {
        m_Exp = exp;
        V_NowNeedExpNum = need;
        if (level > m_Level)
        {
            m_Level = level;
            m_IsLvUped = true;
            V_LvUpGetBonus = bonus;
            V_GetLvUpBonue = true;
            m_Point += bonus;
        }
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PlayerInfoChange, null, null);
    }
    #endregion

    #region Slot Popups Bonus
    //收集任务(lv: 任务号, now/all: 进度, bonus: 奖励)
    public class CollectMisInfo
    {
        public string Lv = string.Empty;
        public string Name = string.Empty;
        public int Now;
        public int All;
        public long Bonus;
    }
    List<CollectMisInfo> m_CollectMission = new List<CollectMisInfo>();
    public List<CollectMisInfo> V_CollectMission { get { return m_CollectMission; } }
    //刚领取的收集任务奖励
    public long V_CollectBoxBonus { get; set; }
    //只改金币(动画由调用者发)
    public void F_ChangePlayerPointOnly(long point)
    {
        m_Point += point;
    }

    //请求收集任务列表
    public void F_GetCollectMission()
    {
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getCollectMission", null, CollectMission_CallBack, false);
    }

    private void CollectMission_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        m_CollectMission.Clear();
        foreach (XmlNode node in m_xmlDoc.SelectNodes("root/mission"))
        {
            CollectMisInfo info = new CollectMisInfo();
            info.Lv = node.Attributes["lv"].Value;
            info.Name = node.Attributes["name"].Value;
            info.Now = int.Parse(node.Attributes["now"].Value);
            info.All = int.Parse(node.Attributes["all"].Value);
            info.Bonus = long.Parse(node.Attributes["bonus"].Value);
            m_CollectMission.Add(info);
        }
        //0: 列表到了 4: 没有任务
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CollectMission, m_CollectMission.Count > 0 ? 0 : 4, null);
    }

    //领取收集任务奖励
    public void F_GetCollectMissionBonus(string lv)
    {
        Hashtable hash = new Hashtable();
        hash.Add("lv", lv);
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getCollectMissionBonus", hash, CollectMissionBonus_CallBack, false);
    }

    private void CollectMissionBonus_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNode node = m_xmlDoc.SelectSingleNode("root/bonus");
        //3: 领到奖励 1: 领取失败
        if (node != null)
        {
            V_CollectBoxBonus = long.Parse(node.Attributes["coins"].Value);
        }
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CollectMission, node != null ? 3 : 1, null);
    }
    #endregion
}
