/*
 * Keeps the player's state as read from server XML replies: account, coins and diamonds, the bet
 * list, experience and level-up rewards, unlocked features, member cards, fund, props, collect
 * missions, the daily wheel and sign-in. Most callbacks load the reply into the one shared
 * m_xmlDoc, overwrite the matching fields and, for many, raise an event such as PlayerInfoChange,
 * CollectMission or CheckDayBonus. F_ request methods post through m_WebHelper and name the
 * callback that reads the reply. Some callbacks read a type saved by their request, so each reply
 * is read with the type of the latest request of its kind.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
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
        /// <summary>
        /// Product id of the paid wheel, taken from the mega node's pid attribute.
        /// </summary>
        public string Pid2 = string.Empty;
        //免费转盘与付费转盘的奖励, 付费转盘价格
        public List<string> dayBonus = new List<string>();
        /// <summary>
        /// Filled from the mega node's day and pay comma lists; Price2 keeps the price attribute as
        /// text.
        /// </summary>
        public List<string> dayBonus2 = new List<string>();
        public string Price2 = string.Empty;
        //转到的奖励与VIP倍数
        public long Bonus;
        /// <summary>
        /// Filled by a type 1 userCollect reply from its wheel node; the multiplier stays 1 until
        /// then.
        /// </summary>
        public float VipBonus = 1f;
        //签到: 月, 今天, 每天, 今天的金币/VIP是否可领
        public int DayBonusMonth;
        public int DayBonusDay;
        /// <summary>
        /// Rebuilt from the sign node's d children each time a sign node is read.
        /// </summary>
        public List<SignDay> DayBonusData = new List<SignDay>();
        public bool DayBonussign;
        public bool DayBonusVipsign;
        //连续签到进度与三档倍数/天数
        public int DayBonusSignProgress;
        /// <summary>
        /// Thirty until a sign node supplies its all attribute.
        /// </summary>
        public int DayBonusSignAll = 30;
        public int DayBonusSignBet1;
        public int DayBonusSignBet2;
        public int DayBonusSignBet3;
        public int DayBonusSignData1;
        public int DayBonusSignData2;
        public int DayBonusSignData3;
        //累计签到: 天数/所需天数/奖励/可领
        public int DayBonusRightday;
        public int DayBonusRightdays;
        public long DayBonusRightBonus;
        public bool DayBonusRightsign;
        //领取后服务器上的金币
        public long gold;
    }
    //存钱猪
    public class PigInfo
    {
        /// <summary>
        /// Filled from the account reply's pigpid attribute.
        /// </summary>
        public string PigPid = string.Empty;
    }
    //会员卡
    public class CardInfo
    {
        /// <summary>
        /// GetCard_CallBack pays Cardbonus when the card is collected and charges CardDiam when it
        /// is bought.
        /// </summary>
        public long Cardbonus;
        public long CardDiam;
    }
    //签到的一天: 奖励金币, VIP金币, 钻石/道具类型/道具数(普通与VIP)
    public class SignDay
    {
        public int ThisMonth;
        public int DayLab;
        public int DayDiam;
        public int DayPropType;
        public int DayPropValue;
        public int VipDayDiam;
        public int VipDayPropType;
        public int VipDayPropValue;
        public bool IfYes;
        public long BonusValue;
        public long VipValue;
    }
    //升级奖励: 称号, 物品数(1-4), 物品图片与数量
    public class LevelBonusInfo
    {
        public string Title = string.Empty;
        public int BagItemType;
        /// <summary>
        /// BagItemList holds item image ids and BagItemListValue the amounts at the same positions.
        /// </summary>
        public List<int> BagItemList = new List<int>();
        public List<string> BagItemListValue = new List<string>();
        public long Coin;
        public long Diam;
        public int Wild;
        public int Double;
    }
    //升级时前后的关卡
    public class LevelUpLog
    {
        public int MyLevel;
        public int LeftLevel;
        public int RightLevel;
        public string LeftName = string.Empty;
        public string RightName = string.Empty;
        public long NextLevelExp;
        public long NextLevelBonus;
        public long NextLevelBet;
    }
    //退出时推荐的游戏
    public class Video777Info
    {
        /// <summary>
        /// True only while the latest video reply offered a game.
        /// </summary>
        public bool m_If777;
        public string m_Id777 = string.Empty;
        public string m_Url777 = string.Empty;
    }
    //付费转盘付的钱
    public class PlayerPayInfo
    {
        public long m_GetPay;
    }
    //收集任务(lv: 任务号, now/all: 进度, bonus: 奖励)
    public class CollectMisInfo
    {
        public string Lv = string.Empty;
        public string Name = string.Empty;
        /// <summary>
        /// Progress is Now out of All.
        /// </summary>
        public int Now;
        public int All;
        public long Bonus;
    }
    #endregion

    /// <summary>
    /// Replies are loaded into this one document, so a node read from it is valid only until the
    /// next LoadXml; with XmlResolver null no external resources are fetched while loading.
    /// </summary>
    XmlDocument m_xmlDoc = new XmlDocument { XmlResolver = null };

    #region 帐号
    //帐号: id, 昵称, 等级, 金币, 钻石, 经验, FB登录与头像
    string m_UserId = "0";
    /// <summary>
    /// "0" until the first account reply, which also saves the id to SettingDB for the next login.
    /// </summary>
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
    string m_IfRate = "0";
    public string V_IfRate
    {
        get { return m_IfRate; }
        set { m_IfRate = value; }
    }
    //新玩家
    bool m_isNew;
    public bool V_isNew { get { return m_isNew; } }
    //本次登录第一次检查活动
    bool m_ActivityOne = true;
    /// <summary>
    /// Starts true; callers clear it through the setter, and nothing in this class sets it back.
    /// </summary>
    public bool V_ActivityOne
    {
        get { return m_ActivityOne; }
        set { m_ActivityOne = value; }
    }
    //存钱猪
    PigInfo m_PigInfo = new PigInfo();
    public PigInfo V_PigInfo { get { return m_PigInfo; } }
    //需要后台下载的新开关卡
    List<string> m_NextOpenMission = new List<string>();
    /// <summary>
    /// Replaced on every account reply and left empty when the next attribute is empty.
    /// </summary>
    public List<string> V_NextOpenMission { get { return m_NextOpenMission; } }
    //钻石
    public long V_GetNowDaim { get { return m_Diam; } }
    //付费转盘付的钱
    public PlayerPayInfo m_PlayerPayInfo = new PlayerPayInfo();
    //看广告得到的金币
    string m_AdCoins = "0";
    public string V_AdCoins
    {
        get { return m_AdCoins; }
        set { m_AdCoins = value; }
    }

    //帐号信息(account或player节点)
    public void UserInfo_CallBack(string xml)
    {
        // The document element must carry every attribute read below; a missing one makes the
        // indexer return null and the read throws before the later fields are set.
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
        // bets is a comma list parsed with the invariant culture, such as "100,200,500"; V_MinBet
        // and V_MaxBet read its first and last entries, so the order the server sends matters.
        foreach (string bet in node.Attributes["bets"].Value.Split(','))
        {
            m_BetList.Add(float.Parse(bet, CultureInfo.InvariantCulture));
        }
        // The current bet is taken as sent and need not appear in the bet list.
        m_UseBet = float.Parse(node.Attributes["bet"].Value, CultureInfo.InvariantCulture);
        m_NextOpenMission.Clear();
        if (node.Attributes["next"].Value != string.Empty)
        {
            m_NextOpenMission.AddRange(node.Attributes["next"].Value.Split(','));
        }
        //记住帐号,下次登录使用
        m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedUserId = m_UserId;
        // PlayerInfoChange is raised after every field is set and the id saved, so views read the
        // new state.
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PlayerInfoChange, null, null);
    }

    //金币变化
    public void F_ChangePlayerPoint(long point)
    {
        // point may be negative: 1000 coins and -250 leave 750. Unlike F_ChangePlayerPointOnly
        // this raises PlayerInfoChange.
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
            // Only a reply with root/collect replaces coins and diamonds and raises the event;
            // without it nothing changes. The reply stays loaded in m_xmlDoc, and
            // GetUserCollect_CallBack reads it next.
            m_Point = long.Parse(node.Attributes["point"].Value);
            m_Diam = long.Parse(node.Attributes["diam"].Value);
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PlayerInfoChange, null, null);
        }
    }

    //只改金币(动画由调用者发)
    public void F_ChangePlayerPointOnly(long point)
    {
        m_Point += point;
    }

    public void F_SetPlayerPoint(long point)
    {
        // Sets an absolute total instead of adding to it.
        m_Point = point;
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PlayerInfoChange, null, null);
    }

    public void F_ChangePlayerDiam(long diam)
    {
        // Negative values spend diamonds, as buying a card with diamonds does.
        m_Diam += diam;
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PlayerInfoChange, null, null);
    }

    //新手礼包
    public void Novice_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        // Only "1" marks a new player.
        m_isNew = m_xmlDoc.DocumentElement.Attributes["new"].Value == "1";
    }
    #endregion

    #region 下注
    //可用下注(随等级开放)
    List<float> m_BetList = new List<float>();
    float m_UseBet;
    //下注范围(随等级开放的下注), 当前下注
    public float V_MaxBet { get { return m_BetList[m_BetList.Count - 1]; } }
    public float V_MinBet { get { return m_BetList[0]; } }
    public float V_UseBet { get { return m_UseBet; } }

    public float F_ChangeBet(bool isAdd)
    {
        // Steps one place and wraps: with bets 100, 200, 500 and 500 in use, raising gives 100,
        // and lowering from 100 gives 500. A current bet not in the list has index -1, so raising
        // gives the first bet and lowering gives the last.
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
        // Starts at the first bet and keeps the last one whose cost for lineNum lines fits the
        // coins; bets 1, 5, 10 with 20 lines and 150 coins give 5, since 10 × 20 = 200 is too
        // much. If none fits, the first bet stays.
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

    //奖池下注: 进关卡时先恢复原下注列表, 再加上关卡的奖池下注
    List<float> m_BetListOld;
    public void BetOld()
    {
        // m_BetListOld holds the base list. The first call only saves it; each later call restores
        // it, dropping bets added for the previous mission, then saves it again. Call this before
        // AddBet when entering a mission.
        if (m_BetListOld != null)
        {
            m_BetList = new List<float>(m_BetListOld);
        }
        m_BetListOld = new List<float>(m_BetList);
    }
    public void AddBet(long bet)
    {
        // The long is compared as a float; sorting keeps the list ascending, so V_MinBet and
        // V_MaxBet stay at its ends.
        if (!m_BetList.Contains(bet))
        {
            m_BetList.Add(bet);
            m_BetList.Sort();
        }
    }
    #endregion

    #region 经验与升级
    //经验: 本级已有
    public long V_CutExpNum { get { return m_Exp; } }
    //经验: 升级所需
    long m_NowNeedExpNum = 1;
    public long V_NowNeedExpNum
    {
        get { return m_NowNeedExpNum; }
    }

    //升级: 奖励金币
    long m_LvUpGetBonus;
    public long V_LvUpGetBonus
    {
        get { return m_LvUpGetBonus; }
    }

    //升级奖励是否还没有显示
    bool m_GetLvUpBonue;
    public bool V_GetLvUpBonue
    {
        get { return m_GetLvUpBonue; }
        set { m_GetLvUpBonue = value; }
    }

    //升级开放的新关卡
    string m_LvUpOpenMission = string.Empty;
    public string V_LvUpOpenMission
    {
        get { return m_LvUpOpenMission; }
        set { m_LvUpOpenMission = value; }
    }

    //是否刚升级(读一次)
    bool m_IsLvUped;
    public bool V_IsLvUped
    {
        get
        {
            // Reading clears the flag, so only the first reader after a level-up sees true.
            bool lvUp = m_IsLvUped;
            m_IsLvUped = false;
            return lvUp;
        }
    }

    //Spin返回的等级与经验, 升级时加奖励
    public void F_SetSpinExp(int level, long exp, long need, long bonus)
    {
        // Experience and the amount needed are replaced on every spin; only a higher level changes
        // the level and adds the bonus.
        m_Exp = exp;
        m_NowNeedExpNum = need;
        if (level > m_Level)
        {
            m_Level = level;
            m_IsLvUped = true;
            // Level 4 with 1000 coins and a reply of level 5 with bonus 500: coins become 1500,
            // the bonus is kept for display, and both level-up flags are set.
            m_LvUpGetBonus = bonus;
            V_GetLvUpBonue = true;
            m_Point += bonus;
        }
        // Raised on every spin reply, whether or not the level rose.
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PlayerInfoChange, null, null);
    }

    //升级类型
    int m_LevelType;
    public int V_LevelType
    {
        get { return m_LevelType; }
    }

    //本级的奖励
    LevelBonusInfo m_NowInfo = new LevelBonusInfo();
    public LevelBonusInfo V_NowInfo
    {
        get { return m_NowInfo; }
    }

    //下级的奖励
    LevelBonusInfo m_NextInfo = new LevelBonusInfo();
    public LevelBonusInfo V_NextInfo
    {
        get { return m_NextInfo; }
    }

    //升级时前后的关卡
    LevelUpLog m_LevelLog = new LevelUpLog();
    public LevelUpLog V_LevelLog
    {
        get { return m_LevelLog; }
    }

    //升级后的新下注
    float m_NewBet;
    public float V_NewBet
    {
        get { return m_NewBet; }
    }

    //分享奖励, "0"=没有
    string m_FbShare = "0";
    public string V_FbShare
    {
        get { return m_FbShare; }
    }

    //转动升级: 类型, 新下注, 分享奖励, 本级与下级的奖励
    public void LvUp_CallBack(XmlNode node)
    {
        // Every attribute read here must be present, along with both the now and next children.
        m_LevelType = int.Parse(node.Attributes["type"].Value);
        m_NewBet = float.Parse(node.Attributes["bet"].Value, CultureInfo.InvariantCulture);
        m_FbShare = node.Attributes["share"].Value;
        m_NowInfo = ReadLvBonus(node.SelectSingleNode("now"));
        m_NextInfo = ReadLvBonus(node.SelectSingleNode("next"));
        //下一个开放的关卡与开放等级
        V_LevelLog.RightName = node.Attributes["next"].Value.Split(',')[0];
        V_LevelLog.RightLevel = int.Parse(node.Attributes["nextlv"].Value);
    }

    //等级奖励: 称号, 道具(图名与数量), 金币, 钻石, Wild, Double
    LevelBonusInfo ReadLvBonus(XmlNode n)
    {
        LevelBonusInfo info = new LevelBonusInfo();
        info.Title = n.Attributes["title"].Value;
        // Empty entries are skipped, so an empty items attribute gives no items and BagItemType 0;
        // values is split the same way and its length is not checked against items.
        foreach (string item in n.Attributes["items"].Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
        {
            info.BagItemList.Add(int.Parse(item));
        }
        info.BagItemListValue = new List<string>(n.Attributes["values"].Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
        info.BagItemType = info.BagItemList.Count;
        info.Coin = long.Parse(n.Attributes["coin"].Value);
        info.Diam = long.Parse(n.Attributes["diam"].Value);
        info.Wild = int.Parse(n.Attributes["wild"].Value);
        info.Double = int.Parse(n.Attributes["double"].Value);
        return info;
    }
    #endregion

    #region 等级开放功能
    List<int> m_Ctrls = new List<int>();

    //ifAll: 全部列表(替换), 否则为新开放的
    public void Ctrls_CallBack(string xml, bool ifAll)
    {
        m_xmlDoc.LoadXml(xml);
        // A full list replaces the stored ids; otherwise the new ids are merged into them.
        if (ifAll)
        {
            m_Ctrls.Clear();
        }
        foreach (string id in m_xmlDoc.DocumentElement.Attributes["open"].Value.Split(','))
        {
            // Empty entries are skipped and each id is kept once, so "3,,5,3" adds 3 and 5.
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

    #region 会员卡
    //会员卡: 今天能否领取, 已买的卡, 剩余天数, 卡的列表与信息
    bool m_IfCanCollectCard;
    public bool V_IfCanCollectCard { get { return m_IfCanCollectCard; } }
    int m_BuyCardId;
    public int V_BuyCardId { get { return m_BuyCardId; } }
    int m_BuyCardDuration;
    public int V_BuyCardDuration { get { return m_BuyCardDuration; } }
    List<int> m_CardIndexList = new List<int>();
    public List<int> V_CardIndexList { get { return m_CardIndexList; } }
    Dictionary<int, CardInfo> m_CardDic = new Dictionary<int, CardInfo>();
    //请求的类型
    int m_CardType;

    //ifBuy: 购买后返回, ifCollect: 领取后返回
    public void CardInfo_CallBack(string xml, bool ifBuy, bool ifCollect)
    {
        m_xmlDoc.LoadXml(xml);
        // Only "1" allows collecting today.
        m_IfCanCollectCard = m_xmlDoc.DocumentElement.Attributes["can"].Value == "1";
        ReadCards(m_xmlDoc.DocumentElement);
        // PayOver follows a purchase and GetCardResultt a collection; one reply can send both.
        if (ifBuy)
        {
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PayOver, null, null);
        }
        if (ifCollect)
        {
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GetCardResultt, null, null);
        }
    }

    public CardInfo F_GetCardDic(int id)
    {
        // The id must have come in a cards reply; otherwise Dictionary throws
        // KeyNotFoundException.
        return m_CardDic[id];
    }

    //cards节点: 已买的卡, 剩余天数, 每种卡
    private void ReadCards(XmlNode node)
    {
        m_BuyCardId = int.Parse(node.Attributes["buy"].Value);
        m_BuyCardDuration = int.Parse(node.Attributes["day"].Value);
        // The index list is rebuilt, but dictionary entries are only overwritten, so a card absent
        // from this reply keeps its old entry while dropping out of the index list.
        m_CardIndexList.Clear();
        foreach (XmlNode c in node.SelectNodes("c"))
        {
            CardInfo info = new CardInfo();
            info.Cardbonus = long.Parse(c.Attributes["bonus"].Value);
            info.CardDiam = long.Parse(c.Attributes["diam"].Value);
            m_CardIndexList.Add(int.Parse(c.Attributes["id"].Value));
            m_CardDic[int.Parse(c.Attributes["id"].Value)] = info;
        }
    }

    //type: 0=用钻石买 1=领取 3=查询
    public void F_GetCard(int type, int id)
    {
        // Saved for GetCard_CallBack, which uses it to decide what to charge or pay.
        m_CardType = type;
        Hashtable hash = new Hashtable();
        hash.Add("type", type);
        hash.Add("id", id);
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getCard", hash, GetCard_CallBack);
    }

    //GetCardResultt: 0=失败 1=已领取 2=卡信息
    private void GetCard_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNode node = m_xmlDoc.SelectSingleNode("root/cards");
        // Without a cards node the result is reported as 0 and nothing changes.
        if (node == null)
        {
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GetCardResultt, 0);
            return;
        }
        // The node is passed as text because CardInfo_CallBack reloads m_xmlDoc, where the cards
        // node becomes the document element; that call sends neither PayOver nor the collect
        // event.
        CardInfo_CallBack(node.OuterXml, false, false);
        if (m_CardType == 0)
        {
            // A buy charges the diamond price of the card the reply names as bought, so a card
            // priced 50 lowers diamonds by 50; a collect pays that card's bonus coins; type 3
            // changes neither.
            F_ChangePlayerDiam(-m_CardDic[m_BuyCardId].CardDiam);
        }
        else if (m_CardType == 1)
        {
            F_ChangePlayerPoint(m_CardDic[m_BuyCardId].Cardbonus);
        }
        // A collect reports 1; a buy or a query reports 2.
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GetCardResultt, m_CardType == 1 ? 1 : 2);
    }
    #endregion

    #region 基金
    //可领取的最高档(-1没有买), 已领取的档
    int m_BuyFundCollectMax = -1;
    /// <summary>
    /// -1 until a fund reply arrives.
    /// </summary>
    public int V_BuyFundCollectMax { get { return m_BuyFundCollectMax; } }
    List<int> m_BuyFundCollect = new List<int>();
    public List<int> V_BuyFundCollect { get { return m_BuyFundCollect; } }

    public void FundInfo_CallBack(string xml, bool ifBuy)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNode node = m_xmlDoc.DocumentElement;
        m_BuyFundCollectMax = int.Parse(node.Attributes["max"].Value);
        m_BuyFundCollect.Clear();
        // Empty entries are skipped, so an empty got attribute leaves no collected levels.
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
    #endregion

    #region 道具
    //道具数量 key:道具id
    Dictionary<int, int> m_PropNum = new Dictionary<int, int>();

    public void PropsInfo_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        // Counts are replaced, not merged, so a prop absent from the reply counts 0.
        m_PropNum.Clear();
        foreach (XmlNode node in m_xmlDoc.SelectNodes("props/p"))
        {
            m_PropNum[int.Parse(node.Attributes["id"].Value)] = int.Parse(node.Attributes["num"].Value);
        }
    }

    //增加道具
    public void F_SetmPropNum(int id, int num)
    {
        // Adds to the current count, which is 0 for an unknown id: 2 plus 3 gives 5, and a
        // negative num lowers the count.
        m_PropNum[id] = F_GetPropNum(id) + num;
    }

    //道具数量
    public int F_GetPropNum(int id)
    {
        int num;
        // TryGetValue leaves num at 0 for ids never set.
        m_PropNum.TryGetValue(id, out num);
        return num;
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

    //奖励到帐(root/bonus节点), 推荐应用与广告的奖励共用
    public void Bonus_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNode node = m_xmlDoc.SelectSingleNode("root/bonus");
        if (node != null)
        {
            // Coins are added only when root/bonus is present, through F_ChangePlayerPoint so
            // PlayerInfoChange follows; otherwise nothing happens.
            F_ChangePlayerPoint(long.Parse(node.Attributes["coins"].Value));
        }
    }
    #endregion

    #region 退出推荐
    //退出时推荐的游戏
    Video777Info m_Video777Info = new Video777Info();
    public Video777Info V_Video777 { get { return m_Video777Info; } }

    //看视频奖励信息
    public void F_GetVideo777Info()
    {
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("video777", null, Video777_CallBack, false);
    }

    private void Video777_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNode node = m_xmlDoc.SelectSingleNode("root/video");
        ReadVideo777(node);
    }

    private void ReadVideo777(XmlNode node)
    {
        // With no video node, or with if other than "1", the flag turns false, and id and url keep
        // the values from the last offer.
        m_Video777Info.m_If777 = node != null && node.Attributes["if"].Value == "1";
        if (m_Video777Info.m_If777)
        {
            m_Video777Info.m_Id777 = node.Attributes["id"].Value;
            m_Video777Info.m_Url777 = node.Attributes["url"].Value;
            //退出弹窗的图, 和活动图一样没有时下载
            string back = "Quit/" + m_Video777Info.m_Id777 + "_back.png";
            if (!m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(back))
            {
                m_ControlMgr.m_ResHelper.F_DownLoadFile(node.Attributes["img"].Value, back);
            }
        }
    }
    #endregion

    #region 收集任务
    //收集任务列表
    List<CollectMisInfo> m_CollectMission = new List<CollectMisInfo>();
    public List<CollectMisInfo> V_CollectMission { get { return m_CollectMission; } }
    //刚领取的收集任务奖励
    long m_CollectBoxBonus;
    public long V_CollectBoxBonus
    {
        get { return m_CollectBoxBonus; }
    }

    //请求收集任务列表
    public void F_GetCollectMission()
    {
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getCollectMission", null, CollectMission_CallBack, false);
    }

    private void CollectMission_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        // The list is replaced on every reply.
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
            // On failure the previous bonus value is kept.
            m_CollectBoxBonus = long.Parse(node.Attributes["coins"].Value);
        }
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CollectMission, node != null ? 3 : 1, null);
    }
    #endregion

    #region 每日转盘与签到
    //每日转盘的奖励, 付费转盘与签到
    List<string> m_DailyTurntable = new List<string>();
    /// <summary>
    /// Filled from the mega node's list attribute; emptied when a wheel reply has no mega node.
    /// </summary>
    public List<string> V_DailyTurntable { get { return m_DailyTurntable; } }
    DayBonusPay m_PlayerDayPayBonus = new DayBonusPay();
    public DayBonusPay V_PlayerDayPayBonus { get { return m_PlayerDayPayBonus; } }
    //VIP倍数: 名称对倍数, 名称对等级
    Dictionary<string, string> m_VipWheel = new Dictionary<string, string>();
    public Dictionary<string, string> V_VipWheel { get { return m_VipWheel; } }
    Dictionary<string, List<int>> m_VipWheel2 = new Dictionary<string, List<int>>();
    public Dictionary<string, List<int>> V_VipWheel2 { get { return m_VipWheel2; } }
    //转到的奖励与VIP倍数
    long m_DailyTurntableBonus;
    public long V_DailyTurntableBonus { get { return m_DailyTurntableBonus; } }
    float m_DailyTurntableVip = 1f;
    public float V_DailyTurntableVip { get { return m_DailyTurntableVip; } }

    //mega节点: 转盘奖励, VIP倍数(v: 名称, 倍数, 等级范围), 同一回复中的签到
    private void ReadDayWheel(XmlNode node)
    {
        m_PlayerDayPayBonus.dayBonus = new List<string>(node.Attributes["day"].Value.Split(','));
        m_PlayerDayPayBonus.dayBonus2 = new List<string>(node.Attributes["pay"].Value.Split(','));
        m_PlayerDayPayBonus.Price2 = node.Attributes["price"].Value;
        m_VipWheel.Clear();
        m_VipWheel2.Clear();
        foreach (XmlNode v in node.SelectNodes("v"))
        {
            // A name seen twice keeps its last entry in both dictionaries; x stays text and lv
            // becomes a list of ints.
            m_VipWheel[v.Attributes["n"].Value] = v.Attributes["x"].Value;
            List<int> lvs = new List<int>();
            foreach (string lv in v.Attributes["lv"].Value.Split(','))
            {
                lvs.Add(int.Parse(lv));
            }
            m_VipWheel2[v.Attributes["n"].Value] = lvs;
        }
        // The sign node is looked up from the same reply's root; when there is none, ReadSign
        // returns without changes.
        ReadSign(node.OwnerDocument.SelectSingleNode("root/sign"));
    }

    private void ReadSign(XmlNode node)
    {
        if (node == null)
        {
            return;
        }
        DayBonusPay p = m_PlayerDayPayBonus;
        // When a sign node exists, every attribute read here must be present.
        p.DayBonusMonth = int.Parse(node.Attributes["month"].Value);
        p.DayBonusDay = int.Parse(node.Attributes["day"].Value);
        p.DayBonusSignProgress = int.Parse(node.Attributes["progress"].Value);
        p.DayBonusSignAll = int.Parse(node.Attributes["all"].Value);
        p.DayBonusSignBet1 = int.Parse(node.Attributes["bet1"].Value);
        p.DayBonusSignBet2 = int.Parse(node.Attributes["bet2"].Value);
        p.DayBonusSignBet3 = int.Parse(node.Attributes["bet3"].Value);
        p.DayBonusSignData1 = int.Parse(node.Attributes["data1"].Value);
        p.DayBonusSignData2 = int.Parse(node.Attributes["data2"].Value);
        p.DayBonusSignData3 = int.Parse(node.Attributes["data3"].Value);
        p.DayBonussign = int.Parse(node.Attributes["sign"].Value) == 1;
        p.DayBonusVipsign = int.Parse(node.Attributes["vipsign"].Value) == 1;
        p.DayBonusRightday = int.Parse(node.Attributes["rday"].Value);
        p.DayBonusRightdays = int.Parse(node.Attributes["rdays"].Value);
        p.DayBonusRightBonus = long.Parse(node.Attributes["rbonus"].Value);
        p.DayBonusRightsign = int.Parse(node.Attributes["rsign"].Value) == 1;
        // Days are rebuilt from the d children in reply order.
        p.DayBonusData.Clear();
        foreach (XmlNode d in node.SelectNodes("d"))
        {
            SignDay day = new SignDay();
            List<int> props = new List<int>();
            foreach (string prop in d.Attributes["p"].Value.Split(','))
            {
                props.Add(int.Parse(prop));
            }
            day.ThisMonth = int.Parse(d.Attributes["m"].Value);
            day.DayLab = int.Parse(d.Attributes["d"].Value);
            day.IfYes = d.Attributes["yes"].Value == "1";
            day.BonusValue = long.Parse(d.Attributes["bonus"].Value);
            day.VipValue = long.Parse(d.Attributes["vip"].Value);
            // p must hold at least six numbers: diamonds, prop type and prop count, then the same
            // three for VIP, as in "5,2,1,10,2,3".
            day.DayDiam = props[0];
            day.DayPropType = props[1];
            day.DayPropValue = props[2];
            day.VipDayDiam = props[3];
            day.VipDayPropType = props[4];
            day.VipDayPropValue = props[5];
            p.DayBonusData.Add(day);
        }
    }

    //转免费转盘(DailyTurntable: 1=转到spin节点的奖励 0=不能转)
    public void F_GetDailyTruetable()
    {
        Hashtable hash = new Hashtable();
        hash.Add("method", "2");
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("dailyMegaSpin", hash, DailyTurntableSpin_CallBack);
    }

    private void DailyTurntableSpin_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNode node = m_xmlDoc.SelectSingleNode("root/spin");
        if (node != null)
        {
            // Bonus and VIP multiplier change only when the spin node is present; otherwise the
            // last values stay and 0 is reported.
            m_DailyTurntableBonus = long.Parse(node.Attributes["bonus"].Value);
            m_DailyTurntableVip = float.Parse(node.Attributes["vip"].Value, CultureInfo.InvariantCulture);
        }
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.DailyTurntable, node != null ? 1 : 0);
    }

    //同步金币(type=0), 转每日转盘(type=1); 之后发CollectOk(type+1)
    public void F_GetUserCollect(int type)
    {
        // Saved for the callback: type 0 leads to CollectOk 1 and type 1 to CollectOk 2.
        m_CollectType = type;
        Hashtable hash = new Hashtable();
        hash.Add("type", type);
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("userCollect", hash, GetUserCollect_CallBack);
    }
    int m_CollectType;

    private void GetUserCollect_CallBack(string xml)
    {
        // UserCollect_CallBack loads this reply into m_xmlDoc and applies root/collect first, so
        // the wheel node is looked up in the same reply.
        UserCollect_CallBack(xml);
        XmlNode node = m_xmlDoc.SelectSingleNode("root/wheel");
        // The wheel result is stored only for a type 1 request; CollectOk is sent whether or not
        // the node exists.
        if (m_CollectType == 1 && node != null)
        {
            m_PlayerDayPayBonus.Bonus = long.Parse(node.Attributes["bonus"].Value);
            m_PlayerDayPayBonus.VipBonus = float.Parse(node.Attributes["vip"].Value, CultureInfo.InvariantCulture);
        }
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CollectOk, m_CollectType + 1);
    }

    //取签到信息
    public void F_GetUserDayBonusNew2()
    {
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("dayBonus", null, DayBonus_CallBack);
    }

    private void DayBonus_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        ReadSign(m_xmlDoc.SelectSingleNode("root/sign"));
        // Reports 0, the same value a type 0 claim reports.
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CheckDayBonus, 0);
    }

    //领签到奖励 type: 0=今天 1=金币 2=VIP 3=累计; 之后发CheckDayBonus(type)
    public void F_GetUserDayBonusNew(bool ifNew, int type)
    {
        // Saved for DayBonusGet_CallBack, which reports it back through CheckDayBonus.
        m_DayBonusType = type;
        Hashtable hash = new Hashtable();
        hash.Add("new", ifNew ? 1 : 0);
        hash.Add("type", type);
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("dayBonusGet", hash, DayBonusGet_CallBack);
    }
    int m_DayBonusType;

    private void DayBonusGet_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNode node = m_xmlDoc.SelectSingleNode("root/daybonus");
        //领取被拒(没有daybonus节点)时没有奖励, 今天也不算签到
        m_PlayerDayPayBonus.Bonus = 0;
        if (node != null)
        {
            // The bonus and the server's gold total are only stored here; neither is added to
            // m_Point.
            m_PlayerDayPayBonus.Bonus = long.Parse(node.Attributes["bonus"].Value);
            m_PlayerDayPayBonus.gold = long.Parse(node.Attributes["gold"].Value);
        }
        //今天签到后今天已签(签到窗口据此重开领取按钮)
        if (m_DayBonusType == 0 && node != null)
        {
            // Only the day matching the stored month and day is marked, so that match relies on a
            // sign node having been read before.
            foreach (SignDay day in m_PlayerDayPayBonus.DayBonusData)
            {
                if (day.ThisMonth == m_PlayerDayPayBonus.DayBonusMonth && day.DayLab == m_PlayerDayPayBonus.DayBonusDay)
                {
                    day.IfYes = true;
                }
            }
        }
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CheckDayBonus, m_DayBonusType);
    }

    //转盘信息, 今天已转过则没有mega节点
    public void DailyTruetable(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        // Cleared first: a reply without mega leaves the list empty, while Pid2, the wheel lists
        // and the sign data keep their last values.
        m_DailyTurntable.Clear();
        XmlNode node = m_xmlDoc.SelectSingleNode("root/mega");
        if (node != null)
        {
            m_DailyTurntable.AddRange(node.Attributes["list"].Value.Split(','));
            m_PlayerDayPayBonus.Pid2 = node.Attributes["pid"].Value;
            ReadDayWheel(node);
        }
    }
    #endregion
}
