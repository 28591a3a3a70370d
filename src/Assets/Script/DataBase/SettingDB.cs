/*
 * Keeps player settings, tutorial flags and a pending-purchase record in PlayerPrefs. It also
 * holds activity, news, first-purchase, rating, rank and random-activity data fetched from the
 * server. Each request goes through m_ControlMgr.m_WebHelper.F_PostInfoGetResult with a callback.
 * Each callback loads its XML reply into the one shared m_xmlDoc, copies values into lists or
 * fields, and often raises an event through m_EventMgr so the interface can read the new data.
 * Values kept only in fields reset when the app restarts. PlayerPrefs values persist once flushed
 * with PlayerPrefs.Save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

/*
 * 设置数据库
 * 设置与新手引导标志存于PlayerPrefs, 活动/公告/首冲由服务器取得
 */
public class SettingDB : DataBase
{
    #region 数据结构
    //活动
    public class ActivityInfo
    {
        /// <summary>
        /// Id is what the implicit string conversion returns, so an ActivityInfo can be passed
        /// directly where an activity id string is expected.
        /// </summary>
        public string Id = string.Empty;
        public string ActiveImgAdd = string.Empty;
        public string GotoImgAdd = string.Empty;
        public string CloseImgAdd = string.Empty;
        /// <summary>
        /// Both rates come from the "ratefirst" and "rate" attributes and are parsed with the
        /// invariant culture.
        /// </summary>
        public float RateFirst;
        public float Rate;
        //效果类型(EM_Effect)与数值
        public int Eff = -1;
        /// <summary>
        /// Eff and EffVal stay -1 when the server node has no "eff" attribute, which is the "none"
        /// value F_GetActiveEff also returns.
        /// </summary>
        public int EffVal = -1;
        //活动类型(8=Turbo 14=锦标赛加倍), 剩余秒数
        public int Type;
        /// <summary>
        /// Type and CountTime stay 0 when the node has no "type" attribute, so F_GetDouble(0)
        /// matches such activities.
        /// </summary>
        public int CountTime;
        //作为活动信息弹窗的参数时为活动id
        public static implicit operator string(ActivityInfo info)
        {
            // A null info converts to an empty string instead of throwing.
            return info != null ? info.Id : string.Empty;
        }
    }
    //公告
    public class NewsInfo
    {
        public string NewsTime = string.Empty;
        public string Text = string.Empty;
    }
    //未完成的支付 (类型 1=猪 2=转盘 3=商店 4=锦标赛)
    public class PurchaseInfo
    {
        /// <summary>
        /// PurchaseType 0 means no pending purchase; IfLastPurchase checks only this field.
        /// </summary>
        public int PurchaseType;
        public string PurchaseValue1 = string.Empty;
        public string PurchaseValue2 = string.Empty;
        public string PurchaseValue3 = string.Empty;
        public string PurchaseValue4 = string.Empty;
    }
    //等级排名: 我和前后玩家的等级, 下一级的经验,奖励,下注(和升级时前后的关卡一样)
    public class WinsLog : LevelDB.LevelUpLog
    {
    }
    //随机活动: 类型(1=购买 2=存钱猪 3=每日转盘 4=领奖 5=领奖后转盘), 图片, 按钮/关闭/金币/价格的位置(x, y, 宽/缩放x, 高/缩放y)
    public class ActivityInfo2
    {
        public int type;
        public string Id = string.Empty;
        public string Pid = string.Empty;
        /// <summary>
        /// Coins and Price are kept as the raw attribute strings; Coins starts as "0" until a reply
        /// sets it.
        /// </summary>
        public string Coins = "0";
        public string Price = string.Empty;
        public string ActiveImgAdd = string.Empty;
        public string GotoImgAdd = string.Empty;
        public string CloseImgAdd = string.Empty;
        /// <summary>
        /// Each Vector4 holds x, y, then width or x scale, then height or y scale, read by
        /// ReadVector4 from a comma-separated attribute.
        /// </summary>
        public Vector4 GotoInfo;
        public Vector4 CloseInfo;
        public Vector4 CoinsInfo;
        public Vector4 PriceInfo;
    }
    //音效开关的值
    public enum EM_SetStyle { Close }
    //新手引导开关
    public enum EM_CloseNoviceTipsStyle { Close, Show }
    public enum EM_CloseNoviceTipsSecondStyle { Close, Show }
    #endregion

    /// <summary>
    /// Every callback reuses this document, and LoadXml replaces its previous content, so each
    /// callback copies what it needs before the next reply loads. A null XmlResolver stops external
    /// resources from being resolved.
    /// </summary>
    XmlDocument m_xmlDoc = new XmlDocument { XmlResolver = null };
    /// <summary>
    /// Replaced wholesale on each getActivity reply.
    /// </summary>
    List<ActivityInfo> m_ActivityList = new List<ActivityInfo>();
    List<NewsInfo> m_NewsList = new List<NewsInfo>();

    #region PlayerPrefs存储的设置
    /// <summary>
    /// Values written through these wrappers stay in memory until PlayerPrefs.Save runs or the app
    /// quits.
    /// </summary>
    static int GetInt(string key, int def)
    {
        return PlayerPrefs.GetInt(key, def);
    }

    static void SetInt(string key, int val)
    {
        PlayerPrefs.SetInt(key, val);
    }

    //音效开关
    public int V_Effect
    {
        // Defaults to 1 when never set, while EM_SetStyle.Close is 0.
        get { return GetInt("Effect", 1); }
        set { SetInt("Effect", value); }
    }
    //上次登录的用户id
    public string V_UsedUserId
    {
        // Returns "0" when no user id has been stored.
        get { return PlayerPrefs.GetString("UsedUserId", "0"); }
        set { PlayerPrefs.SetString("UsedUserId", value); }
    }
    //Facebook账号, 昵称, 登录状态
    public string V_UsedFBId { get { return PlayerPrefs.GetString("UsedFBId", "0"); } }
    /// <summary>
    /// Read-only here, and "0" when nothing is stored.
    /// </summary>
    public string V_FBNickName { get { return PlayerPrefs.GetString("FBNickName", "0"); } }
    public int V_FBState { get { return GetInt("FBState", 0); } }
    //看过的公告时间
    public string V_NewsTime { get { return PlayerPrefs.GetString("NewsTime", "0"); } }
    //上次显示的关卡组
    public int V_LastShowGroup
    {
        // Read back by LoadMissionInfo2.
        get { return GetInt("LastShowGroup", 0); }
        set { SetInt("LastShowGroup", value); }
    }

    //统计用的教程步骤(每步只记一次)
    public string V_TestInfo { get { return PlayerPrefs.GetString("TestInfo", "0"); } }
    /// <summary>
    /// Each step flag reads true when never stored; setting false stores 0.
    /// </summary>
    public bool V_TestSttep2
    {
        get { return GetInt("TestSttep2", 1) == 1; }
        set { SetInt("TestSttep2", value ? 1 : 0); }
    }
    public bool V_TestSttep3
    {
        get { return GetInt("TestSttep3", 1) == 1; }
        set { SetInt("TestSttep3", value ? 1 : 0); }
    }
    public bool V_TestSttep5
    {
        get { return GetInt("TestSttep5", 1) == 1; }
        set { SetInt("TestSttep5", value ? 1 : 0); }
    }
    public bool V_TestSttepRes
    {
        get { return GetInt("TestSttepRes", 1) == 1; }
        set { SetInt("TestSttepRes", value ? 1 : 0); }
    }

    //新手引导
    public int V_NoviceTips
    {
        // All tutorial values below default to 0 when never stored, except NoviceTipsSecond.
        get { return GetInt("NoviceTips", 0); }
        set { SetInt("NoviceTips", value); }
    }
    public int V_IfNoviceTipsThird
    {
        get { return GetInt("IfNoviceTipsThird", 0); }
        set { SetInt("IfNoviceTipsThird", value); }
    }
    public int V_NewNoviceTips
    {
        get { return GetInt("NewNoviceTips", 0); }
        set { SetInt("NewNoviceTips", value); }
    }
    public int V_NewIfNoviceTips_00
    {
        get { return GetInt("NewIfNoviceTips_00", 0); }
        set { SetInt("NewIfNoviceTips_00", value); }
    }
    public int V_NewIfNoviceTips_3
    {
        get { return GetInt("NewIfNoviceTips_3", 0); }
        set { SetInt("NewIfNoviceTips_3", value); }
    }
    public int V_NewIfNoviceTips_7
    {
        get { return GetInt("NewIfNoviceTips_7", 0); }
        set { SetInt("NewIfNoviceTips_7", value); }
    }
    public int V_NewIfNoviceTips_0
    {
        get { return GetInt("NewIfNoviceTips_0", 0); }
        set { SetInt("NewIfNoviceTips_0", value); }
    }
    public int V_NewIfNoviceTips_5
    {
        get { return GetInt("NewIfNoviceTips_5", 0); }
        set { SetInt("NewIfNoviceTips_5", value); }
    }
    public int V_NewIfNoviceTips_6
    {
        get { return GetInt("NewIfNoviceTips_6", 0); }
        set { SetInt("NewIfNoviceTips_6", value); }
    }
    public int V_NewIfNoviceTips_10
    {
        get { return GetInt("NewIfNoviceTips_10", 0); }
        set { SetInt("NewIfNoviceTips_10", value); }
    }
    public int V_NewIfNoviceTips_11
    {
        get { return GetInt("NewIfNoviceTips_11", 0); }
        set { SetInt("NewIfNoviceTips_11", value); }
    }
    public int V_NoviceTipsSecond
    {
        // Defaults to Show (1), unlike the other tutorial values.
        get { return GetInt("NoviceTipsSecond", (int)EM_CloseNoviceTipsSecondStyle.Show); }
        set { SetInt("NoviceTipsSecond", value); }
    }
    public int V_IfNoviceTipsFifthth
    {
        get { return GetInt("IfNoviceTipsFifthth", 0); }
        set { SetInt("IfNoviceTipsFifthth", value); }
    }
    public int V_IfNoviceTipsSixth
    {
        get { return GetInt("IfNoviceTipsSixth", 0); }
        set { SetInt("IfNoviceTipsSixth", value); }
    }
    //信息提示只显示一次
    public int V_InfoNotice
    {
        get { return GetInt("InfoNotice", 0); }
        set { SetInt("InfoNotice", value); }
    }

    //引导标志写入磁盘
    public void SaveNoviceTipsInfo()
    {
        // The setters above do not flush, so this call puts their values on disk.
        PlayerPrefs.Save();
    }

    public void SaveNewNoviceTipsInfo()
    {
        // Makes the same call as SaveNoviceTipsInfo, which flushes every PlayerPrefs value and not
        // only the newer tutorial ones.
        PlayerPrefs.Save();
    }

    //欢迎语
    public void F_SaveWel(string wel)
    {
        // Not flushed here.
        PlayerPrefs.SetString("Welcome", wel);
    }

    //换服务器后恢复上次显示的关卡组
    public void LoadMissionInfo2()
    {
        // Copies the stored group into MissionDB, pairing with the V_LastShowGroup setter.
        m_ControlMgr.m_DBMgr.m_MissionDB.V_GroupScoreIndex = V_LastShowGroup;
    }
    #endregion

    #region 未完成的支付
    public bool IfLastPurchase()
    {
        // Only the type is checked; the four value strings are ignored.
        return GetInt("PurchaseType", 0) != 0;
    }

    public PurchaseInfo GetLastPurchase()
    {
        // Missing keys give type 0 and empty strings.
        PurchaseInfo info = new PurchaseInfo();
        info.PurchaseType = GetInt("PurchaseType", 0);
        info.PurchaseValue1 = PlayerPrefs.GetString("PurchaseValue1", string.Empty);
        info.PurchaseValue2 = PlayerPrefs.GetString("PurchaseValue2", string.Empty);
        info.PurchaseValue3 = PlayerPrefs.GetString("PurchaseValue3", string.Empty);
        info.PurchaseValue4 = PlayerPrefs.GetString("PurchaseValue4", string.Empty);
        return info;
    }

    //记录支付(type=0清除)
    public void F_SaveLastPurchase(int type, string v1, string v2, string v3, string v4)
    {
        // Passing type 0 clears the record as IfLastPurchase sees it, while the value strings keep
        // whatever was passed.
        SetInt("PurchaseType", type);
        PlayerPrefs.SetString("PurchaseValue1", v1);
        PlayerPrefs.SetString("PurchaseValue2", v2);
        PlayerPrefs.SetString("PurchaseValue3", v3);
        PlayerPrefs.SetString("PurchaseValue4", v4);
        // Flushed at once so the record reaches disk even if the app closes before another Save.
        PlayerPrefs.Save();
    }
    #endregion

    #region 离开游戏期间的状态(广告,安装应用)
    //离开前已安装的应用数
    int m_AppNum;
    public int V_AppNum
    {
        // The fields in this region live only in memory and reset on restart.
        get { return m_AppNum; }
        set { m_AppNum = value; }
    }
    //离开前的内部文件数
    int m_AppFileNum;
    public int V_AppFileNum
    {
        get { return m_AppFileNum; }
        set { m_AppFileNum = value; }
    }
    //广告奖励的类型
    string m_AppNumType = string.Empty;
    public string V_AppNumType
    {
        get { return m_AppNumType; }
        set { m_AppNumType = value; }
    }
    //是否因金币不足去看广告(1=是)
    int m_AppIfNotEnough;
    public int V_AppIfNotEnough
    {
        get { return m_AppIfNotEnough; }
        set { m_AppIfNotEnough = value; }
    }
    //要安装的应用
    string m_GoogleNum = string.Empty;
    public string V_GoogleNum
    {
        get { return m_GoogleNum; }
        set { m_GoogleNum = value; }
    }
    //安装应用后领取的礼包
    string m_GoogleFileNum = string.Empty;
    public string V_GoogleFileNum
    {
        get { return m_GoogleFileNum; }
        set { m_GoogleFileNum = value; }
    }
    //看广告回来时不弹金币窗("1"=是)
    string m_NoAlertCoins = "0";
    /// <summary>
    /// "0" until set.
    /// </summary>
    public string V_NoAlertCoins
    {
        get { return m_NoAlertCoins; }
        set { m_NoAlertCoins = value; }
    }
    //看广告得到的金币
    string m_AdCoins = "0";
    public string V_AdCoins
    {
        get { return m_AdCoins; }
        set { m_AdCoins = value; }
    }
    #endregion

    #region 首冲
    //有没有首冲
    bool m_IfFirstPurch;
    public bool V_IfFirstPurch
    {
        // Set by FirstPurch_CallBack from whether the reply has a "first" node.
        get { return m_IfFirstPurch; }
        set { m_IfFirstPurch = value; }
    }
    //首冲弹窗的几率
    float m_Rate;
    public float V_Rate
    {
        get { return m_Rate; }
        set { m_Rate = value; }
    }
    //首次时首冲弹窗的几率
    float m_RateFirst;
    public float V_RateFirst
    {
        get { return m_RateFirst; }
        set { m_RateFirst = value; }
    }

    public void FirstPurch_CallBack(string xml)
    {
        // With no "root/first" node, V_IfFirstPurch becomes false and both rates keep their
        // previous values.
        m_xmlDoc.LoadXml(xml);
        XmlNode node = m_xmlDoc.SelectSingleNode("root/first");
        V_IfFirstPurch = node != null;
        if (node != null)
        {
            // The invariant culture makes "0.25" parse the same on any device locale. A missing
            // attribute throws.
            V_Rate = float.Parse(node.Attributes["rate"].Value, CultureInfo.InvariantCulture);
            V_RateFirst = float.Parse(node.Attributes["ratefirst"].Value, CultureInfo.InvariantCulture);
        }
    }
    #endregion

    #region 活动
    //要显示的活动序号
    int m_ShowActiveIndex;
    public int V_ShowActiveIndex
    {
        get { return m_ShowActiveIndex; }
        set { m_ShowActiveIndex = value; }
    }
    /// <summary>
    /// Count from the latest getActivity reply, or 0 before any reply.
    /// </summary>
    public int V_ActivityInfoNum { get { return m_ActivityList.Count; } }

    public ActivityInfo F_GetActiveByIndex(int index)
    {
        // The index must be in 0 to V_ActivityInfoNum - 1, or the list throws
        // ArgumentOutOfRangeException.
        return m_ActivityList[index];
    }

    //活动效果值, 没有时-1
    public int F_GetActiveEff(int effType)
    {
        // The first match wins; with two activities of Eff 3, the first one's EffVal is returned.
        foreach (ActivityInfo info in m_ActivityList)
        {
            if (info.Eff == effType)
            {
                return info.EffVal;
            }
        }
        return -1;
    }

    //某类型的活动, 没有为null
    public ActivityInfo F_GetDouble(int type)
    {
        // Returns the first activity of that type. Asking for 0 also matches activities whose node
        // had no "type" attribute.
        foreach (ActivityInfo info in m_ActivityList)
        {
            if (info.Type == type)
            {
                return info;
            }
        }
        return null;
    }

    //某类型的活动(活动信息弹窗的参数)
    public ActivityInfo F_GetDoubleIndex(int type)
    {
        // Gives the same result as F_GetDouble. Through the implicit conversion, the result can be
        // used as the activity-window parameter.
        return F_GetDouble(type);
    }

    //取得所有活动
    public void F_GetAllPreferential()
    {
        // The reply is handled by Preferential_CallBack.
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getActivity", null, Preferential_CallBack, false);
    }

    private void Preferential_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        // The list is cleared before parsing, so a reply with no "act" nodes leaves no activities.
        // If a node fails to parse, only the earlier nodes remain.
        m_ActivityList.Clear();
        foreach (XmlNode node in m_xmlDoc.SelectNodes("root/act"))
        {
            ActivityInfo info = new ActivityInfo();
            info.Id = node.Attributes["id"].Value;
            info.ActiveImgAdd = node.Attributes["img"].Value;
            info.GotoImgAdd = node.Attributes["goto"].Value;
            info.CloseImgAdd = node.Attributes["close"].Value;
            info.Rate = float.Parse(node.Attributes["rate"].Value, CultureInfo.InvariantCulture);
            info.RateFirst = float.Parse(node.Attributes["ratefirst"].Value, CultureInfo.InvariantCulture);
            // A node with "eff" must also carry "val", and one with "type" must carry "time", or
            // the parse throws.
            if (node.Attributes["eff"] != null)
            {
                info.Eff = int.Parse(node.Attributes["eff"].Value);
                info.EffVal = int.Parse(node.Attributes["val"].Value);
            }
            if (node.Attributes["type"] != null)
            {
                info.Type = int.Parse(node.Attributes["type"].Value);
                info.CountTime = int.Parse(node.Attributes["time"].Value);
            }
            m_ActivityList.Add(info);
        }
        // ActiveOk is sent only after the whole list is built, so listeners see every activity.
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.ActiveOk, null, null);
    }
    #endregion

    #region 公告
    public int V_NewInfoNum { get { return m_NewsList.Count; } }

    public NewsInfo F_GetNewByIndex(int index)
    {
        // Same index range rule as the activity list: 0 to V_NewInfoNum - 1.
        return m_NewsList[index];
    }

    public void F_GetAllNews()
    {
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getNews", null, News_CallBack, false);
    }

    private void News_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        // Cleared and refilled like the activities, but no event is sent, so readers must check
        // V_NewInfoNum themselves.
        m_NewsList.Clear();
        foreach (XmlNode node in m_xmlDoc.SelectNodes("root/news"))
        {
            NewsInfo info = new NewsInfo();
            info.NewsTime = node.Attributes["time"].Value;
            info.Text = node.Attributes["text"].Value;
            m_NewsList.Add(info);
        }
    }
    #endregion

    #region 评价
    //评价奖励标志(去评价时设置,回到游戏时领取)
    public string RateBonus = string.Empty;
    //评价: 评价奖励金币, 需要弹评价
    int m_RateCoins;
    public int V_RateCoins
    {
        get { return m_RateCoins; }
        set { m_RateCoins = value; }
    }
    //需要弹评价
    bool m_NeedShowRate;
    public bool V_NeedShowRate
    {
        get { return m_NeedShowRate; }
        set { m_NeedShowRate = value; }
    }
    //评价: 评价后领到的金币
    long m_RateBonus;
    public long V_RateBonus
    {
        get { return m_RateBonus; }
        set { m_RateBonus = value; }
    }
    //去过商店评价
    bool m_IsVistPlay;
    public bool V_IsVistPlay
    {
        get { return m_IsVistPlay; }
        set { m_IsVistPlay = value; }
    }

    //领取评价奖励
    public void F_GetRateUsResult2()
    {
        // RateUs_CallBack adds the coins straight to the player through F_ChangePlayerPoint and
        // raises no event.
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("rateUs", null, RateUs_CallBack);
    }

    private void RateUs_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNode node = m_xmlDoc.SelectSingleNode("root/rate");
        if (node != null)
        {
            // The coins attribute is parsed as a long before being added.
            m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPoint(long.Parse(node.Attributes["coins"].Value));
        }
    }

    //评价后取奖励(RateUsWindow: 1=有奖励 0=没有)
    public void F_GetRateUsResult()
    {
        // Posts the same "rateUs" request as F_GetRateUsResult2; only the callback differs,
        // storing the coins and reporting through an event instead.
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("rateUs", null, RateResult_CallBack);
    }

    private void RateResult_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNode node = m_xmlDoc.SelectSingleNode("root/rate");
        if (node != null)
        {
            // Without a "rate" node, V_RateBonus keeps its previous value.
            V_RateBonus = long.Parse(node.Attributes["coins"].Value);
        }
        // Sends 1 when the reply had a "rate" node and 0 otherwise.
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.RateUsWindow, node != null ? 1 : 0);
    }
    #endregion

    //定时拉取活动与公告
    public void F_GetPostInfo()
    {
        // Two separate requests; each callback fills only its own list.
        F_GetAllPreferential();
        F_GetAllNews();
    }

    #region 排行
    //排行提示: 点开的排行, 是否显示排行特效
    int m_ClickTop1;
    public int V_ClickTop1
    {
        get { return m_ClickTop1; }
        set { m_ClickTop1 = value; }
    }
    //是否显示排行特效
    bool m_RankEff;
    public bool V_RankEff
    {
        get { return m_RankEff; }
        set { m_RankEff = value; }
    }

    //等级排名
    WinsLog m_SelfLog = new WinsLog();
    /// <summary>
    /// Always the same instance, updated in place by SelfLog_CallBack, so a held reference sees new
    /// values.
    /// </summary>
    public WinsLog V_SelfLog { get { return m_SelfLog; } }

    public void F_GetSelfLog()
    {
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getSelfLog", null, SelfLog_CallBack, false);
    }

    private void SelfLog_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNode node = m_xmlDoc.SelectSingleNode("root/log");
        //没有log节点(出错)时留着上次的排名
        if (node != null)
        {
            m_SelfLog.MyLevel = int.Parse(node.Attributes["lv"].Value);
            m_SelfLog.LeftLevel = int.Parse(node.Attributes["llv"].Value);
            m_SelfLog.RightLevel = int.Parse(node.Attributes["rlv"].Value);
            m_SelfLog.LeftName = node.Attributes["lname"].Value;
            m_SelfLog.RightName = node.Attributes["rname"].Value;
            m_SelfLog.NextLevelExp = long.Parse(node.Attributes["exp"].Value);
            m_SelfLog.NextLevelBonus = long.Parse(node.Attributes["bonus"].Value);
            m_SelfLog.NextLevelBet = long.Parse(node.Attributes["bet"].Value);
        }
        // Sent even when the node is missing, so listeners then read the previous ranking.
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SelfLog, null, null);
    }
    #endregion

    #region 关卡资源
    //记下关卡资源的使用时间
    public void F_SaveMissionRes(int id, List<int> date)
    {
        // For example, id 5 with dates [3, 12] stores "3,12" under the key "MissionRes5". Not
        // flushed here.
        PlayerPrefs.SetString("MissionRes" + id, string.Join(",", date));
    }
    #endregion

    #region 随机活动
    /// <summary>
    /// Static, so it is shared by every SettingDB and replaced as a whole by each accepted reply.
    /// </summary>
    public static ActivityInfo2 m_RActiveInfo = new ActivityInfo2();
    //关闭随机活动后不再显示迟到的回复
    public bool StopRandomCallBack;

    public void F_GetRandomAct(Hashtable hash)
    {
        // The hashtable is passed through as the request parameters.
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getRandomAct", hash, RandomAct_CallBack, false);
    }

    private void RandomAct_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNode node = m_xmlDoc.SelectSingleNode("root/ract");
        // A reply is dropped when it has no "ract" node or when StopRandomCallBack is set. The
        // flag is not reset here.
        if (node == null || StopRandomCallBack)
        {
            return;
        }
        // The new info is filled in full before it replaces m_RActiveInfo, so a parse error leaves
        // the old one in place.
        ActivityInfo2 info = new ActivityInfo2();
        info.Id = node.Attributes["id"].Value;
        info.type = int.Parse(node.Attributes["type"].Value);
        info.Pid = node.Attributes["pid"].Value;
        info.Coins = node.Attributes["coins"].Value;
        info.Price = node.Attributes["price"].Value;
        info.ActiveImgAdd = node.Attributes["img"].Value;
        info.GotoImgAdd = node.Attributes["goto"].Value;
        info.CloseImgAdd = node.Attributes["close"].Value;
        info.GotoInfo = ReadVector4(node, "gotoinfo");
        info.CloseInfo = ReadVector4(node, "closeinfo");
        info.CoinsInfo = ReadVector4(node, "coinsinfo");
        info.PriceInfo = ReadVector4(node, "priceinfo");
        m_RActiveInfo = info;
        // ActiveOk2 is sent only after m_RActiveInfo holds the new values.
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.ActiveOk2, null, null);
    }

    //"x,y,z,w"
    private Vector4 ReadVector4(XmlNode node, string name)
    {
        // Needs at least four comma-separated numbers: "10,20,1.5,1.5" gives (10, 20, 1.5, 1.5).
        // Fewer parts throw IndexOutOfRangeException, and extra parts are ignored.
        string[] v = node.Attributes[name].Value.Split(',');
        return new Vector4(float.Parse(v[0], CultureInfo.InvariantCulture), float.Parse(v[1], CultureInfo.InvariantCulture), float.Parse(v[2], CultureInfo.InvariantCulture), float.Parse(v[3], CultureInfo.InvariantCulture));
    }
    #endregion
}
