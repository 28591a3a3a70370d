/*
 * Keeps an in-memory catalogue of slot levels, built from XML that the server sends, along with
 * queues of jackpot and tournament notices. A request through m_ControlMgr.m_WebHelper names a
 * server action. The reply string goes to a callback that loads it into the one shared
 * XmlDocument, builds or updates MissionInfo records keyed by their "i" index in a
 * SortedDictionary, and raises an event through m_ControlMgr.m_EventMgr. Lookups then scan that
 * dictionary by Id, by Id modulo 1000, by position or by name. Pool values reach only levels that
 * SlotsInfo_CallBack has grouped in m_MissionPool, so it must run before JackPot_CallBack. Notice
 * ids are queued and handed out one at a time from the front.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// Every overridden DataBase hook below has an empty body, so data arrive only through the server
/// callbacks further down.
/// </summary>
public class MissionDB : DataBase
{
    #region <--   新手跨度关卡相关 ------->

    //当前群组序号
    int m_NowGroupIndexVal = 0;
    public int V_GroupScoreIndex
    {
        set
        {
            m_NowGroupIndexVal = value;
            // The setter also copies the value into the settings store's V_LastShowGroup, so the
            // two stay in step on every write; the getter reads only the local field.
            m_ControlMgr.m_DBMgr.m_SettingDB.V_LastShowGroup = m_NowGroupIndexVal;
        }
        get { return m_NowGroupIndexVal; }
    }
    //需要达成的关卡序号
    int m_NeedIndexVal = 0;
    public int V_NeedIndexVal
    {
        set
        {
            m_NeedIndexVal = value;
        }
        get { return m_NeedIndexVal; }
    }
    //进度
    float m_NowMissionVal = 0;
    public float V_MissionIndex
    {
        set
        {
            m_NowMissionVal = value;
        }
        get { return m_NowMissionVal; }

    }
    #endregion
    //图标序号
    int m_IconIndex;
    public int V_IconIndex
    {
        get { return m_IconIndex; }
        set { m_IconIndex = value; }
    }
    //解锁序号
    int m_UnlockValue;
    public int V_UnlockValue
    {
        get { return m_UnlockValue; }
        set { m_UnlockValue = value; }
    }
    //所有关卡信息
    SortedDictionary<int, MissionInfo> m_MissionDic = new SortedDictionary<int, MissionInfo>();//key: Index (为了实现排序)
    /// <summary>
    /// Counts every stored record, including "is_c" placeholder entries that were added without the
    /// rest of their attributes.
    /// </summary>
    public int V_MissionNum { get { return m_MissionDic.Count; } }
    //xml
    XmlDocument m_xmlDoc = new XmlDocument { XmlResolver = null };
    /// <summary>
    /// 想要进入的关卡
    /// </summary>
    int m_WantEnterMission = -1;
    public int V_WantEnterMission
    {
        get { return m_WantEnterMission; }
        set { m_WantEnterMission = value; }
    }
    /// <summary>
    /// 尚未开放的关卡
    /// </summary>
    List<string> m_ComingSoon = new List<string>();
    /// <summary>
    /// Returns the stored list itself, so changes a caller makes through it alter the stored list.
    /// </summary>
    public List<string> V_ComingSoon { get { return m_ComingSoon; } }
    //JackPot
    //和服务器进行同步
    Dictionary<int, List<int>> m_MissionPool = new Dictionary<int, List<int>>();
    //公告
    List<string> m_ScenceJackPotIndex = new List<string>();
    /// <summary>
    /// One notice row, filled from the id, type, sid, name and bonus attributes of a "root/notice"
    /// node; bonus is kept as the raw string. The jackpot notice dictionary and the tournament
    /// notice dictionary both use this type.
    /// </summary>
    public class ScenceJackPotInfo
    {
        public string id = string.Empty;
        public int type;
        public int sid;
        public string name = string.Empty;
        public string bonus;
    }
    /// <summary>
    /// One level's record. SlotsInfo_CallBack fills it, and UpdateSlotsInfo_CallBack later
    /// refreshes part of it. The collections start empty so the parser can Clear and Add without
    /// null checks, except IconBet, which the parser sets to null when "ib" is absent or empty.
    /// islcok starts true.
    /// </summary>
    public class MissionInfo
    {
        public float AllTopCollectNum;
        public float NowTopCollectNum;
        public int RewardTopCollectNum;
        public long OnceMinor;
        public long OnceGrand;
        public long OnceMajor;
        public string[] OnceCollectPos;
        public int OnceCollectNum;
        public long OnceRewardNum;
        public int Id;
        public int Index;
        public string icon;
        public long RewardPool;
        public int OpenRule;
        public long LastUseBet;
        public long ConstUseBet;
        public int askType;
        public int askValue;
        public int isNew;
        public bool NewGame;
        public bool isRace;
        public int CloseTime;
        public int AllTime;
        public int RaceType;
        public int popleNum;
        public bool IfFreeSel;
        public int FreeTime;
        public int FreeAll;
        public float FreeBonusAll;
        public int MiniGame;
        public long FileSize;
        public float NeedVer;
        public bool IsQuickRoll;
        public bool IsMovieBack;
        public bool IsMovieFont;
        public bool IsUseMiniGame;
        public int IconNowNum;
        public int IconFullNum;
        public float IconBonus;
        public bool CollectMiniGame;
        public int AllJackPotID;
        public int AllJackPotPanelType;
        public long AllJackPotBonus;
        public int AllJackPotType;
        public int OneJackPotGo;
        public int OneJackPotAll;
        public long OneJackPotMinor;
        public long OneJackPotMajor;
        public long OneJackPotMega;
        public int CollectSprite;
        public bool IfRespin;
        public int RespinNum;
        public int RespinAll;
        public float MinBet;
        public bool IsCome;
        public int HighRoller;
        public string name = string.Empty;
        public Dictionary<int, List<int>> IconOut = new Dictionary<int, List<int>>();
        public List<int> IconOutSpin = new List<int>();
        public List<int> IconOutFreeSpin = new List<int>();
        /// <summary>
        /// True means locked. Parsing sets it from "io", and CheckIsMissionIsOpen can only turn it
        /// to false.
        /// </summary>
        public bool islcok = true;
        public string RacePool = string.Empty;
        public List<int> m_SellectFreeSpinIndexOne = new List<int>();
        public List<long> m_SellectFreeSpinBonusOne = new List<long>();
        public List<int> m_SellectFreeSpinNumOne = new List<int>();
        public EM_MiniGameType GameType = EM_MiniGameType.Selectlimit;
        public List<string> SlotsType = new List<string>();
        public string DownUrl = string.Empty;
        public string IconUrl = string.Empty;
        public string IconAniUrl = string.Empty;
        public List<EM_PlayMovieTrigger> requireMovie = new List<EM_PlayMovieTrigger>();
        /// <summary>
        /// May be null after SlotsInfo_CallBack, when "ib" is missing or empty, so readers must
        /// handle null.
        /// </summary>
        public Dictionary<float, int> IconBet = new Dictionary<float, int>();
        public List<long> AllJackPot = new List<long>();
        public List<float> AllJackPotBet = new List<float>();
        public List<int> AllJackPotDia = new List<int>();
        public Dictionary<int, List<int>> RespinAnim = new Dictionary<int, List<int>>();
        public string JackPot = string.Empty;
        public string Dragons = string.Empty;
        public string ComeIcon = string.Empty;
        public List<long> JackpotBet = new List<long>();
    }
    /// <summary>
    /// Keyed by notice id. An id already present is skipped, so each id enters m_ScenceJackPotIndex
    /// only once, because nothing in this class removes entries from this dictionary.
    /// </summary>
    Dictionary<string, ScenceJackPotInfo> m_ScenceJackPot = new Dictionary<string, ScenceJackPotInfo>();
    /// <summary>
    /// FIFO queue of tournament notice ids not yet handed out by F_GetScenceTournamentIndex.
    /// </summary>
    List<string> m_ScenceTournamentIndex = new List<string>();
    /// <summary>
    /// Keyed by notice id. A repeated id from Race_CallBack is skipped, so each id is queued once.
    /// </summary>
    Dictionary<string, ScenceJackPotInfo> m_ScenceTournament = new Dictionary<string, ScenceJackPotInfo>();
    public MissionDB()
    {
    }
    public override void F_InitData()
    {
    }

    protected override void CheckAllDataReal()
    {

    }

    public override void F_GetGameDataFromServer()
    {
    }

    public override void F_ReSetData()
    {
    }

    /// <summary>
    /// 检查章节开放状态 ps只做开放，不做锁定
    /// </summary>
    /// <param name="lv">玩家的当前等级</param>

    public void CheckIsMissionIsOpen(int lv)
    {
        // Only levels with askType 0 are checked. Example: askValue 10 with lv 12 unlocks the
        // level; with lv 8 the flag is left as it was. A level that is already unlocked is never
        // locked again.
        foreach (var it in m_MissionDic)
        {
            if (it.Value.askType == 0)//等级开放的场景
            {
                if (it.Value.askValue <= lv)
                {
                    it.Value.islcok = false;
                }
            }

        }

    }


    public void F_GetMissionDownload(int lv)
    {
        // 9999 is the starting value for the search for the lowest askValue above lv.
        int lastLv = 9999;
        foreach (var it in m_MissionDic)
        {
            if (it.Value.askType == 0)
            {//等级开放的场景
                // Keeps the smallest askValue that is still above lv among askType 0 levels.
                // Example: lv 5 with askValues 3, 8 and 12 leaves lastLv at 8.
                if (it.Value.askValue > lv && lastLv > it.Value.askValue)
                {
                    lastLv = it.Value.askValue;
                }
            }
        }
    }
    //根据游戏ID获得游戏
    public MissionInfo F_GetChapterInfoById(int id)
    {
        // Linear scan in ascending Index order, so if two records share an Id, the one with the
        // lower Index is returned. A miss logs through Debuger and returns null.
        foreach (var it in m_MissionDic)
        {
            if (it.Value.Id == id)
            {
                return it.Value;
            }
        }
        Debuger.LogError("没有找到对应id下的章节信息，章节序号为：" + id);
        return null;

    }
    public MissionInfo F_GetChapterInfoById2(int id)
    {
        foreach (var it in m_MissionDic)
        {
            // Matches on Id modulo 1000. For example, Id 12034 matches 34, and so does 5034; the
            // lower Index wins. A miss logs through Debug and returns null.
            if (it.Value.Id % 1000 == id)
            {
                return it.Value;
            }
        }
        Debug.LogError("没有找到对应id下的章节信息，章节序号为：" + id);
        return null;

    }
    //根据游戏List序号获得游戏
    public MissionInfo F_GetChapterInfoByIndex(int Index)
    {
        int Counter = 0;
        // Index is a position in sorted key order, not a dictionary key. With keys 3, 7 and 10,
        // Index 1 returns key 7's record. Index equal to Count passes the check but is never
        // reached in the loop, so it gets null, as negative values do.
        if (Index <= m_MissionDic.Count && Index >= 0)
        {
            foreach (var it in m_MissionDic)
            {
                if (Counter == Index)
                {
                    return it.Value;
                }
                Counter++;
            }
        }

        return null;
    }
    //根据游戏名字序号获得游戏
    public MissionInfo F_GetChapterInfoByName(string name)
    {
        // Exact, case-sensitive string compare; the first match in Index order is returned,
        // otherwise null.
        foreach (var it in m_MissionDic)
        {
            if (it.Value.name == name)
            {
                return it.Value;
            }
        }
        return null;
    }
    public void F_ChangeMissionFreeSpin(int id, bool isAdd, int time)
    {
        // id is looked up as the dictionary key, which is the level's Index, not its Id; a key
        // that is not present is ignored.
        if (m_MissionDic.ContainsKey(id))
        {
            if (isAdd)
            {
                m_MissionDic[id].FreeTime += time;
            }
            else
            {
                m_MissionDic[id].FreeTime -= time;
            }
        }
    }

    /*
     *资源服初始化
     */
    public void F_GetAllSlotsInfo()
    {
        // Posts "getSlotInfo" with no payload; the lambda leaves ifScence false, so the completion
        // event carries 0.
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getSlotInfo", null, xml => SlotsInfo_CallBack(xml));
    }

    /// <summary>
    /// ifScence only chooses the missionInfoOk argument, 1 or 0; the parsing is the same in both
    /// cases.
    /// </summary>
    public void SlotsInfo_CallBack(string xml, bool ifScence = false)
    {
        // A malformed reply throws from LoadXml before anything is cleared, so the previous
        // catalogue stays in place.
        m_xmlDoc.LoadXml(xml);
        //分解服务器地址
        string url = string.Empty;
        string iconUrl = string.Empty;
        // The base node's "rs" and "is" become prefixes for each level's "res" and "si"; if the
        // node or an attribute is missing, that prefix stays empty.
        XmlNode tempBase = m_xmlDoc.SelectSingleNode("root/base");
        if (tempBase != null)
        {
            if (tempBase.Attributes["rs"] != null)
            {
                url = tempBase.Attributes["rs"].Value;
            }
            if (tempBase.Attributes["is"] != null)
            {
                iconUrl = tempBase.Attributes["is"].Value;
            }
        }
        XmlNodeList nodeslist = m_xmlDoc.SelectNodes("root/s");
        if (nodeslist != null)
        {
            // An empty level list returns before clearing, so the old catalogue stays and no event
            // is sent.
            if (nodeslist.Count == 0)
            {
                return;
            }
            // Both maps are rebuilt from scratch; m_MissionPool is refilled only by "pl" entries
            // of type IndiaAllJackPot further down.
            m_MissionDic.Clear();
            m_MissionPool.Clear();
            for (int i = 0; i < nodeslist.Count; ++i)
            {
                MissionInfo nm = new MissionInfo();
                // "sid" is required; a node without it throws midway, after the maps were cleared,
                // leaving a partial catalogue and no event.
                nm.Id = int.Parse(nodeslist[i].Attributes["sid"].Value);
              
                if (nodeslist[i].Attributes["n"] != null)
                {
                    nm.name = nodeslist[i].Attributes["n"].Value;
                }
                if (nodeslist[i].Attributes["i"] != null)
                {
                    // Without "i", Index stays 0, so several such nodes collide on key 0 and every
                    // one after the first is dropped with an error.
                    nm.Index = int.Parse(nodeslist[i].Attributes["i"].Value);
                }
                if (nodeslist[i].Attributes["is_c"] != null)
                {
                    // When "is_c" is 1, the node becomes a placeholder holding only Id, name,
                    // Index and ComeIcon. "ci" is then required, and the rest of the parsing,
                    // including pool registration, is skipped.
                    nm.IsCome = int.Parse(nodeslist[i].Attributes["is_c"].Value)==1;
                    if (nm.IsCome)
                    {
                        nm.ComeIcon = nodeslist[i].Attributes["ci"].Value;
                        if (m_MissionDic.ContainsKey(nm.Index))
                        {
                            Debug.LogError("收到重复序号的关卡，关卡序号为:" + nm.Index);
                        }
                        else
                        {
                            m_MissionDic.Add(nm.Index, nm);
                        }
                        continue;
                    }
                }
                if (nodeslist[i].Attributes["res"] != null)
                {
                    // Example: base prefix "A/" and "res" value "b.zip" give DownUrl "A/b.zip".
                    nm.DownUrl = url + nodeslist[i].Attributes["res"].Value;
                }

                if (nodeslist[i].Attributes["levelani"] != null)
                {
                    // Unlike IconUrl and DownUrl, this value is stored without a base prefix.
                    nm.IconAniUrl = nodeslist[i].Attributes["levelani"].Value;
                }

                if (nodeslist[i].Attributes["si"] != null)
                {
                    nm.IconUrl = iconUrl + nodeslist[i].Attributes["si"].Value;
                }
                if (nodeslist[i].Attributes["sf"] != null)
                {
                    // "sf" holds comma-separated index_bonus_num triples. Example:
                    // "1_500_5,2_1000_10" gives indices [1,2], bonuses [500,1000] and counts
                    // [5,10]. A triple with fewer than three parts throws.
                    nm.IfFreeSel = true;
                    string[] temp = nodeslist[i].Attributes["sf"].Value.Split(',');
                    List<int> indexList = new List<int>();
                    List<Int64> bonusList = new List<Int64>();
                    List<int> numList = new List<int>();
                    for (int j = 0; j < temp.Length; j++)
                    {
                        string[] temPiont = temp[j].Split('_');
                        indexList.Add(int.Parse(temPiont[0]));
                        bonusList.Add(long.Parse(temPiont[1]));
                        numList.Add(int.Parse(temPiont[2]));
                    }
                    nm.m_SellectFreeSpinIndexOne = indexList;
                    nm.m_SellectFreeSpinBonusOne = bonusList;
                    nm.m_SellectFreeSpinNumOne = numList;
                }
                
                // "f", "fn", "fb" and "g" are required; a missing one throws. "fb" is parsed with
                // the invariant culture, so '.' is the decimal point on any device locale.
                nm.FreeTime = int.Parse(nodeslist[i].Attributes["f"].Value);
                nm.FreeAll = int.Parse(nodeslist[i].Attributes["fn"].Value);
                nm.FreeBonusAll = float.Parse(nodeslist[i].Attributes["fb"].Value, CultureInfo.InvariantCulture);
                nm.MiniGame = int.Parse(nodeslist[i].Attributes["g"].Value);
                if (nodeslist[i].Attributes["gt"] != null)
                {
                    // The number is cast straight to EM_MiniGameType; without "gt" the Selectlimit
                    // default stays.
                    nm.GameType = (EM_MiniGameType)int.Parse(nodeslist[i].Attributes["gt"].Value);
                }
                if (nodeslist[i].Attributes["p"] != null)
                {
                    nm.RewardPool = long.Parse(nodeslist[i].Attributes["p"].Value);
                }
                if (nodeslist[i].Attributes["r"] != null)
                {
                    nm.OpenRule = int.Parse(nodeslist[i].Attributes["r"].Value);
                }
                if (nodeslist[i].Attributes["rq"] != null)
                {
                    nm.askType = int.Parse(nodeslist[i].Attributes["rq"].Value);
                }
                if (nodeslist[i].Attributes["a"] != null)
                {
                    nm.askValue = int.Parse(nodeslist[i].Attributes["a"].Value);
                }
                if (nodeslist[i].Attributes["ic"] != null)
                {
                    nm.icon = nodeslist[i].Attributes["ic"].Value;
                }
                if (nodeslist[i].Attributes["ice"] != null)
                {
                    // "ice" groups are separated by '_' and values by ','; each group is keyed by
                    // its position. Example: "1,2__5" gives {0:[1,2], 1:[], 2:[5]}.
                    nm.IconOut.Clear();
                    string[] temp = nodeslist[i].Attributes["ice"].Value.Split('_');
                    for (int j = 0; j < temp.Length; ++j)
                    {
                        List<int> templist = new List<int>();
                        if (temp[j] != string.Empty)
                        {
                            string[] temp2 = temp[j].Split(',');
                            for (int k = 0; k < temp2.Length; ++k)
                            {
                                templist.Add(int.Parse(temp2[k]));
                            }
                        }
                        nm.IconOut.Add(j, templist);
                    }
                }
                if (nodeslist[i].Attributes["ne"] != null)
                {
                    nm.IconOutSpin.Clear();
                    // An empty "ne" leaves the list empty instead of sending an empty string to
                    // int.Parse.
                    if (nodeslist[i].Attributes["ne"].Value != string.Empty)
                    {
                        string[] temp = nodeslist[i].Attributes["ne"].Value.Split(',');

                        for (int j = 0; j < temp.Length; ++j)
                        {
                            nm.IconOutSpin.Add(int.Parse(temp[j]));
                        }
                    }
                }
                if (nodeslist[i].Attributes["bj"] != null)
                {
                    nm.JackpotBet.Clear();
                    // Same handling for "bj": an empty value leaves JackpotBet empty; otherwise
                    // each comma field is parsed as a 64-bit number.
                    if (nodeslist[i].Attributes["bj"].Value != string.Empty)
                    {
                        string[] temp = nodeslist[i].Attributes["bj"].Value.Split(',');
                        for (int j = 0; j < temp.Length; ++j)
                        {
                            nm.JackpotBet.Add(Int64.Parse(temp[j]));
                        }
                    }
                }
                if (nodeslist[i].Attributes["fe"] != null)
                {
                    nm.IconOutFreeSpin.Clear();
                    // Same handling for "fe" into IconOutFreeSpin.
                    if (nodeslist[i].Attributes["fe"].Value != string.Empty)
                    {
                        string[] temp = nodeslist[i].Attributes["fe"].Value.Split(',');
                        for (int j = 0; j < temp.Length; ++j)
                        {
                            nm.IconOutFreeSpin.Add(int.Parse(temp[j]));
                        }
                    }
                }

                // The per-level "rs" is read as a number for FileSize, separate from the base
                // node's "rs" prefix.
                if (nodeslist[i].Attributes["rs"] != null)
                {
                    nm.FileSize = long.Parse(nodeslist[i].Attributes["rs"].Value);
                }
                // "d", "io", "itm" and "sv" are required attributes, and each throws if missing.
                nm.LastUseBet = long.Parse(nodeslist[i].Attributes["d"].Value);
                if (nodeslist[i].Attributes["lb"] != null)
                {
                    nm.ConstUseBet = long.Parse(nodeslist[i].Attributes["lb"].Value);
                }
                // Locked only when "io" is exactly 0; any other number opens the level.
                nm.islcok = (int.Parse(nodeslist[i].Attributes["io"].Value) == 0);
                nm.isRace = (int.Parse(nodeslist[i].Attributes["itm"].Value) == 1);
                nm.NeedVer = float.Parse(nodeslist[i].Attributes["sv"].Value, CultureInfo.InvariantCulture);
                if (nodeslist[i].Attributes["mb"] != null)
                {
                    nm.MinBet = float.Parse(nodeslist[i].Attributes["mb"].Value, CultureInfo.InvariantCulture);
                }
                else
                {
                    nm.MinBet = 0;
                }
                if (nodeslist[i].Attributes["st"] != null)
                {
                    nm.SlotsType = new List<string>(nodeslist[i].Attributes["st"].Value.Split(','));
                }
                if (nodeslist[i].Attributes["sh"] != null)
                {
                    // "sh" needs at least four comma fields: three flags, then movie triggers
                    // joined by '_' or "0" for none, plus an optional fifth flag. Example:
                    // "1,0,1,2_3" gives IsQuickRoll true, IsMovieBack false, IsMovieFont true,
                    // requireMovie [2,3] and IsUseMiniGame false. Only the value 1 counts as true.
                    string[] tempSlot = nodeslist[i].Attributes["sh"].Value.Split(',');
                    nm.IsQuickRoll = int.Parse(tempSlot[0]) == 1;
                    nm.IsMovieBack = int.Parse(tempSlot[1]) == 1;
                    nm.IsMovieFont = int.Parse(tempSlot[2]) == 1;
                    if (tempSlot[3] != "0")
                    {
                        string[] tempList = tempSlot[3].Split('_');
                        for (int j = 0; j < tempList.Length; j++)
                        {
                            nm.requireMovie.Add((EM_PlayMovieTrigger)int.Parse(tempList[j]));
                        }
                    }
                    if (tempSlot.Length > 4)
                    {
                        nm.IsUseMiniGame = int.Parse(tempSlot[4]) == 1;
                    }
                    else
                    {
                        nm.IsUseMiniGame = false;
                    }
                }
                // The tournament attributes are read, and required, only when "itm" is 1.
                if (nm.isRace)
                {
                    nm.AllTime = int.Parse(nodeslist[i].Attributes["tdt"].Value);//总计时
                    nm.CloseTime = int.Parse(nodeslist[i].Attributes["tt"].Value);//剩余时间
                    nm.RaceType = int.Parse(nodeslist[i].Attributes["tty"].Value);//模式
                    nm.RacePool = nodeslist[i].Attributes["tp"].Value;
                    nm.popleNum = int.Parse(nodeslist[i].Attributes["tps"].Value);
                }
                if (nodeslist[i].Attributes["in"] != null)
                {
                    nm.isNew = int.Parse(nodeslist[i].Attributes["in"].Value);
                }
                else
                {
                    nm.isNew = 0;
                }
                if (nodeslist[i].Attributes["newgame"] != null)
                {
                    nm.NewGame = int.Parse(nodeslist[i].Attributes["newgame"].Value) == 1;
                }
                else
                {
                    nm.NewGame = false;
                }
                // "ib" holds comma-separated bet_count pairs keyed by the float bet. Example:
                // "0.5_3,1_6" gives {0.5:3, 1:6}. A repeated bet throws from Dictionary.Add.
                if (nodeslist[i].Attributes["ib"] != null)
                {
                    if (nodeslist[i].Attributes["ib"].Value == string.Empty)
                    {
                        nm.IconBet = null;
                    }
                    else
                    {
                        string[] temp = nodeslist[i].Attributes["ib"].Value.Split(',');
                        nm.IconBet.Clear();
                        for (int j = 0; j < temp.Length; ++j)
                        {
                            string[] tempList = temp[j].Split('_');
                            nm.IconBet.Add(float.Parse(tempList[0], CultureInfo.InvariantCulture), int.Parse(tempList[1]));
                        }
                    }
                }
                else
                {
                    nm.IconBet = null;
                }
                // These defaults for IconNowNum, IconFullNum and IconBonus can be overwritten by
                // WalletBar or GeniesCollect entries in "pl", which is parsed afterwards.
                if (nodeslist[i].Attributes["i_n"] != null)
                {
                    nm.IconNowNum = int.Parse(nodeslist[i].Attributes["i_n"].Value);
                }
                else
                {
                    nm.IconNowNum = 0;
                }
                if (nodeslist[i].Attributes["i_ns"] != null)
                {
                    nm.IconFullNum = int.Parse(nodeslist[i].Attributes["i_ns"].Value);
                }
                else
                {
                    nm.IconFullNum = 0;
                }
                if (nodeslist[i].Attributes["ic_b"] != null)
                {
                    nm.IconBonus = float.Parse(nodeslist[i].Attributes["ic_b"].Value, CultureInfo.InvariantCulture);
                }
                else
                {
                    nm.IconBonus = 0;
                }
                if (nodeslist[i].Attributes["pl"] != null)
                {
                    // "pl" holds ';'-separated "type:data" entries. An entry without ':' throws
                    // when NewPlayInfo[1] is read. Types not listed fall to default and are
                    // ignored, and a later entry of the same type overwrites an earlier one.
                    string[] NewPlay = nodeslist[i].Attributes["pl"].Value.Split(';');
                    for (int j = 0; j < NewPlay.Length; j++)
                    {
                        string[] NewPlayInfo = NewPlay[j].Split(':');
                        switch ((EM_NewPlayType)int.Parse(NewPlayInfo[0]))
                        {
                            case EM_NewPlayType.OnceJackPot:
                                {
                                    if (NewPlayInfo[1] != string.Empty)
                                    {
                                        // Only the part before the first '_' is read, as Minor,
                                        // Major and Grand in that order. Example: "10,20,30" gives
                                        // 10, 20 and 30. Empty data also resets OnceCollectPos and
                                        // OnceRewardNum.
                                        string[] temp = NewPlayInfo[1].Split('_');
                                        string[] temp1 = temp[0].Split(',');
                                        nm.OnceMinor = long.Parse(temp1[0]);
                                        nm.OnceMajor = long.Parse(temp1[1]);
                                        nm.OnceGrand = long.Parse(temp1[2]);
                                    }
                                    else
                                    {
                                        nm.OnceMinor = 0;
                                        nm.OnceMajor = 0;
                                        nm.OnceGrand = 0;
                                        nm.OnceCollectPos = null;
                                        nm.OnceRewardNum = 0;
                                    }
                                }
                                break;
                            case EM_NewPlayType.TopCollectMove:
                                {
                                    if (NewPlayInfo[1] != string.Empty)
                                    {
                                        // Data is all_now_reward. Example: "100_40_5" gives
                                        // AllTopCollectNum 100, NowTopCollectNum 40 and
                                        // RewardTopCollectNum 5.
                                        string[] temp = NewPlayInfo[1].Split('_');
                                        nm.AllTopCollectNum = float.Parse(temp[0], CultureInfo.InvariantCulture);
                                        nm.NowTopCollectNum = float.Parse(temp[1], CultureInfo.InvariantCulture);
                                        nm.RewardTopCollectNum = int.Parse(temp[2]);
                                    }
                                    else
                                    {
                                        nm.AllTopCollectNum = 0;
                                        nm.NowTopCollectNum = 0;
                                        nm.RewardTopCollectNum = 0;
                                    }
                                }
                                break;
                            case EM_NewPlayType.WalletBar:
                                {
                                    if (NewPlayInfo[1] != string.Empty)
                                    {
                                        // Data is now_full_bonus. Example: "3_10_1.5" gives
                                        // IconNowNum 3, IconFullNum 10 and IconBonus 1.5.
                                        string[] temp = NewPlayInfo[1].Split('_');
                                        nm.IconNowNum = int.Parse(temp[0]);
                                        nm.IconFullNum = int.Parse(temp[1]);
                                        nm.IconBonus = float.Parse(temp[2], CultureInfo.InvariantCulture);
                                    }
                                    else
                                    {
                                        nm.IconNowNum = 0;
                                        nm.IconFullNum = 0;
                                        nm.IconBonus = 0;
                                    }
                                }
                                break;
                            case EM_NewPlayType.GeniesCollect:
                                {
                                    if (NewPlayInfo[1] != string.Empty)
                                    {
                                        // Only the first two fields are read; IconBonus and
                                        // CollectMiniGame are always reset here.
                                        string[] temp = NewPlayInfo[1].Split('_');
                                        nm.IconNowNum = int.Parse(temp[0]);
                                        nm.IconFullNum = int.Parse(temp[1]);
                                        nm.IconBonus = 0;
                                        nm.CollectMiniGame = false;
                                    }
                                    else
                                    {
                                        nm.IconNowNum = 0;
                                        nm.IconFullNum = 0;
                                        nm.IconBonus = 0;
                                        nm.CollectMiniGame = false;
                                    }
                                }
                                break;
                            case EM_NewPlayType.Respin:
                                {
                                    if (NewPlayInfo[1] != string.Empty)
                                    {
                                        // Data is num_all_anims, with anims separated by '|' as
                                        // "key-v1,v2". Example: "2_5_1-3,4|2-7" gives RespinNum 2,
                                        // RespinAll 5 and RespinAnim {1:[3,4], 2:[7]}. A repeated
                                        // key throws. Empty data sets RespinNum to -1.
                                        nm.RespinAnim.Clear();
                                        string[] temp = NewPlayInfo[1].Split('_');
                                        nm.RespinNum = int.Parse(temp[0]);
                                        nm.RespinAll = int.Parse(temp[1]);
                                        string[] tempList = temp[2].Split('|');
                                        for (int k = 0; k < tempList.Length; k++)
                                        {
                                            int num = 0;
                                            List<int> tempAni = new List<int>();
                                            string[] tempList2 = tempList[k].Split('-');
                                            num = int.Parse(tempList2[0]);
                                            string[] tempList3 = tempList2[1].Split(',');
                                            for (int m = 0; m < tempList3.Length; m++)
                                            {
                                                tempAni.Add(int.Parse(tempList3[m]));
                                            }
                                            nm.RespinAnim.Add(num, tempAni);
                                        }
                                        nm.IfRespin = true;
                                    }
                                    else
                                    {
                                        nm.IfRespin = false;
                                        nm.RespinNum = -1;
                                        nm.RespinAll = 0;
                                        nm.RespinAnim.Clear();
                                    }

                                    break;
                                }
                            case EM_NewPlayType.DragonsBar:
                                {
                                    if (NewPlayInfo[1] != string.Empty)
                                    {
                                        // Kept as the raw data string; it is not split here.
                                        nm.Dragons = NewPlayInfo[1];
                                    }
                                    else
                                    {
                                        nm.Dragons = string.Empty;
                                    }
                                }
                                break;
                            case EM_NewPlayType.IndiaAllJackPot:
                                {
                                    if (NewPlayInfo[1] != string.Empty)
                                    {
                                        // Data is poolId_values with optional _bets. Example:
                                        // "7_100,200,300,400_0.5,1" registers this Id under pool
                                        // 7, gives four AllJackPot values, sets panel type 1
                                        // because there are more than three, and gives
                                        // AllJackPotBet [0.5,1]. Empty data leaves everything
                                        // unchanged.
                                        string[] temp = NewPlayInfo[1].Split('_');
                                        nm.AllJackPotID = int.Parse(temp[0]);
                                        // Grouping levels by pool id lets JackPot_CallBack reach
                                        // every level that shares a pool.
                                        if (m_MissionPool.ContainsKey(nm.AllJackPotID))
                                        {
                                            m_MissionPool[nm.AllJackPotID].Add(nm.Id);
                                        }
                                        else
                                        {
                                            List<int> tempL = new List<int>();
                                            tempL.Add(nm.Id);
                                            m_MissionPool.Add(nm.AllJackPotID, tempL);
                                        }
                                        string[] tempValue = temp[1].Split(',');
                                        nm.AllJackPot.Clear();
                                        for (int k = 0; k < tempValue.Length; k++)
                                        {
                                            nm.AllJackPot.Add(long.Parse(tempValue[k]));
                                        }
                                        if (tempValue.Length > 3)
                                        {
                                            nm.AllJackPotPanelType = 1;
                                        }
                                        else
                                        {
                                            nm.AllJackPotPanelType = 0;
                                        }
                                        if (temp.Length > 2)
                                        {
                                            tempValue = temp[2].Split(',');
                                            nm.AllJackPotBet.Clear();
                                            for (int k = 0; k < tempValue.Length; k++)
                                            {
                                                nm.AllJackPotBet.Add(float.Parse(tempValue[k], CultureInfo.InvariantCulture));
                                            }
                                        }

                                    }
                                    break;
                                }
                            case EM_NewPlayType.OneJackPot:
                                {
                                    if (NewPlayInfo[1] != string.Empty)
                                    {
                                        var temp = NewPlayInfo[1].Split('_');
                                        // Data is go_all_minor,major,mega. Example: "1_5_10,20,30"
                                        // gives Go 1, All 5, Minor 10, Major 20 and Mega 30; empty
                                        // data changes nothing.
                                        nm.OneJackPotGo = int.Parse(temp[0]);
                                        nm.OneJackPotAll = int.Parse(temp[1]);
                                        var temp1 = temp[2].Split(',');
                                        nm.OneJackPotMinor = long.Parse(temp1[0]);
                                        nm.OneJackPotMajor = long.Parse(temp1[1]);
                                        nm.OneJackPotMega = long.Parse(temp1[2]);
                                    }
                                    break;
                                }
                            case EM_NewPlayType.CollectSprite:
                                {
                                    if (NewPlayInfo[1] != string.Empty)
                                    {
                                        // A single integer; empty data leaves the previous value.
                                        nm.CollectSprite = int.Parse(NewPlayInfo[1]);
                                    }
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                    }
                }
                else
                {
                    // Without "pl", only Dragons is reset; the other play-mode fields keep their
                    // defaults.
                    nm.Dragons = string.Empty;
                }
                if (nodeslist[i].Attributes["i_j"] != null)
                {
                    nm.JackPot = nodeslist[i].Attributes["i_j"].Value;
                }
                else
                {
                    nm.JackPot = string.Empty;
                }

                // On a repeated Index the first record is kept and the later one is dropped with
                // an error log.
                if (m_MissionDic.ContainsKey(nm.Index))
                {
                    Debug.LogError("收到重复序号的关卡，关卡序号为:" + nm.Index);
                }
                else
                {
                    m_MissionDic.Add(nm.Index, nm);
                }
            }
            // The event is reached only after at least one "s" node was processed.
            if (ifScence)
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.missionInfoOk, 1, null);
            }
            else
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.missionInfoOk, 0, null);
            }

            
        }

    }
    /// <summary>
    /// Refreshes records that already exist, matched by "root/slots" "index", using its own
    /// attribute names. Unknown indices are skipped and nothing is added, and m_MissionPool is left
    /// as it was. Tournament fields change only when "istm" is 1; otherwise the old values remain.
    /// The event argument is always 0.
    /// </summary>
    public void UpdateSlotsInfo_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNodeList nodeslist = m_xmlDoc.SelectNodes("root/slots");
        if (nodeslist != null)
        {
            if (nodeslist.Count == 0)
            {
                return;
            }
            for (int i = 0; i < nodeslist.Count; ++i)
            {
                int Index = int.Parse(nodeslist[i].Attributes["index"].Value);
                if (m_MissionDic.ContainsKey(Index))
                {
                    m_MissionDic[Index].Index = Index;
                    m_MissionDic[Index].Id = int.Parse(nodeslist[i].Attributes["sid"].Value);
                    m_MissionDic[Index].name = nodeslist[i].Attributes["name"].Value;

                    m_MissionDic[Index].FreeTime = int.Parse(nodeslist[i].Attributes["free"].Value);
                    m_MissionDic[Index].MiniGame = int.Parse(nodeslist[i].Attributes["game"].Value);
                    m_MissionDic[Index].LastUseBet = long.Parse(nodeslist[i].Attributes["defBet"].Value);
                    m_MissionDic[Index].islcok = (int.Parse(nodeslist[i].Attributes["isOpen"].Value) == 0);
                    m_MissionDic[Index].isRace = (int.Parse(nodeslist[i].Attributes["istm"].Value) == 1);

                    if (m_MissionDic[Index].isRace)
                    {
                        m_MissionDic[Index].AllTime = int.Parse(nodeslist[i].Attributes["tmdutime"].Value);//总计时
                        m_MissionDic[Index].CloseTime = int.Parse(nodeslist[i].Attributes["tmtime"].Value);//剩余时间
                        m_MissionDic[Index].RaceType = int.Parse(nodeslist[i].Attributes["tmtype"].Value);//模式
                        m_MissionDic[Index].RacePool = nodeslist[i].Attributes["tmpool"].Value;
                        m_MissionDic[Index].popleNum = int.Parse(nodeslist[i].Attributes["tmplayers"].Value);
                    }
                }
            }
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.missionInfoOk, 0, null);
        }
    }
    /// <summary>
    /// 锦标赛数据
    /// </summary>
    public void F_GetRaceInfo()
    {
        // Posts "getTourNotice"; replies go to Race_CallBack.
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getTourNotice", null, Race_CallBack, true);
    }
    /// <summary>
    /// Stores new "root/notice" rows in the tournament dictionary and queues their ids. Event
    /// argument 2 is sent whenever the list is non-empty, even if every id was already known.
    /// </summary>
    public void Race_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        Debuger.Log("Jackpot日志：" + xml);
        XmlNodeList nodeslist = m_xmlDoc.SelectNodes("root/notice");
        if (nodeslist != null)
        {
            if (nodeslist.Count == 0)
            {
                return;
            }
            for (int i = 0; i < nodeslist.Count; i++)
            {
                string id = nodeslist[i].Attributes["id"].Value;
                if (!m_ScenceTournament.ContainsKey(id))
                {
                    ScenceJackPotInfo tempinfo = new ScenceJackPotInfo();
                    tempinfo.id = id;
                    tempinfo.type = int.Parse(nodeslist[i].Attributes["type"].Value);
                    tempinfo.sid = int.Parse(nodeslist[i].Attributes["sid"].Value);
                    tempinfo.name = nodeslist[i].Attributes["name"].Value;
                    tempinfo.bonus = nodeslist[i].Attributes["bonus"].Value;
                    m_ScenceTournament.Add(id, tempinfo);
                    m_ScenceTournamentIndex.Add(id);
                }
            }
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.JackPotMissonOk, 2, null);
        }
    }

    //首次通过消息获取JackPot数据
    public void F_GetJackPotInfo()
    {
        // Posts "getJackpot"; JackPot_CallBack reads both pools and notices from the reply.
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getJackpot", null, JackPot_CallBack, false);
    }
    public void JackPot_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        Debuger.Log("Jackpot日志：" + xml);
        // Each pool's comma values are written by position into the AllJackPot list of every level
        // grouped under that pool id. Example: pool 7 with "150,250" sets AllJackPot[0]=150 and
        // [1]=250 in each such level. The indexer does not grow the list, so the list must already
        // be that long from the "pl" parse.
        XmlNodeList nodeslist = m_xmlDoc.SelectNodes("root/pool");
        if (nodeslist != null && nodeslist.Count > 0)
        {
            for (int i = 0; i < nodeslist.Count; i++)
            {
                int id = int.Parse(nodeslist[i].Attributes["id"].Value);

                string[] tempValue = nodeslist[i].Attributes["value"].Value.Split(',');
                if (m_MissionPool.ContainsKey(id))
                {
                    foreach (var it in m_MissionPool[id])
                    {
                        for (int j = 0; j < tempValue.Length; j++)
                        {
                            F_GetChapterInfoById(it).AllJackPot[j] = long.Parse(tempValue[j]);
                        }
                    }
                }
            }
            // Argument 0 marks pool values updated; the notice part below sends argument 1.
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.JackPotMissonOk, 0, null);
        }
        // The same loaded reply is reused for the notice rows. An empty notice list returns early,
        // after the pool event.
        nodeslist = m_xmlDoc.SelectNodes("root/notice");
        if (nodeslist != null)
        {
            if (nodeslist.Count == 0)
            {
                return;
            }
            for (int i = 0; i < nodeslist.Count; i++)
            {
                string id = nodeslist[i].Attributes["id"].Value;
                // Ids already seen are skipped, so a notice is queued only the first time it
                // arrives.
                if (!m_ScenceJackPot.ContainsKey(id))
                {
                    ScenceJackPotInfo tempinfo = new ScenceJackPotInfo();
                    tempinfo.id = id;
                    tempinfo.type = int.Parse(nodeslist[i].Attributes["type"].Value);
                    tempinfo.sid = int.Parse(nodeslist[i].Attributes["sid"].Value);
                    tempinfo.name = nodeslist[i].Attributes["name"].Value;
                    tempinfo.bonus = nodeslist[i].Attributes["bonus"].Value;
                    m_ScenceJackPot.Add(id, tempinfo);
                    m_ScenceJackPotIndex.Add(id);
                }
            }
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.JackPotMissonOk, 1, null);
        }
    }
    //公告相关
    public bool F_IfScenceJackPotIndex()
    {
        // True while jackpot notice ids are waiting to be taken.
        if (m_ScenceJackPotIndex.Count > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public string F_GetScenceJackPotIndex()//从要读的id列表取第一个
    {
        if (m_ScenceJackPotIndex.Count > 0)
        {
            // Takes the oldest id off the queue. The record stays in m_ScenceJackPot, so
            // F_GetScenceJackPot can still find it; an empty queue returns string.Empty.
            string id = m_ScenceJackPotIndex[0];
            //移除ID
            m_ScenceJackPotIndex.RemoveAt(0);
            return id;
        }
        else
        {
            return string.Empty;
        }
    }
    public bool F_IfScenceTournamentIndex()
    {
        if (m_ScenceTournamentIndex.Count > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public string F_GetScenceTournamentIndex()
    {
        if (m_ScenceTournamentIndex.Count > 0)
        {
            // Same front-of-queue removal for tournament ids; the record stays in
            // m_ScenceTournament.
            string id = m_ScenceTournamentIndex[0];
            //移除ID
            m_ScenceTournamentIndex.RemoveAt(0);
            return id;
        }
        else
        {
            return string.Empty;
        }
    }
    public ScenceJackPotInfo F_GetScenceJackPot(string index)
    {
        // Returns null for an id that was never received.
        if (m_ScenceJackPot.ContainsKey(index))
        {
            return m_ScenceJackPot[index];
        }
        else
        {
            return null;
        }
    }
    public ScenceJackPotInfo F_GetScenceTournament(string index)
    {
        if (m_ScenceTournament.ContainsKey(index))
        {
            return m_ScenceTournament[index];
        }
        else
        {
            return null;
        }
    }
    //JackPot
    public List<int> F_GetMissionPool(int index)
    {
        // Returns the stored list of level Ids itself, not a copy, or null for a pool id that no
        // level registered.
        if (m_MissionPool.ContainsKey(index))
        {
            return m_MissionPool[index];
        }
        else
        {
            return null;
        }
    }
    public void AddComingSoon()
    {
        // Each call appends both names again, because List allows duplicates.
        m_ComingSoon.Add("VampireCash");
        m_ComingSoon.Add("TellersMagic");
    }
    public void DelComingSoon(string temp)
    {
        // List.Remove drops only the first matching entry, so a name added twice needs two calls.
        if (m_ComingSoon.Contains(temp))
        {
            m_ComingSoon.Remove(temp);
        }
    }
    public void ClearComingSoon()
    {
        m_ComingSoon.Clear();
    }
}
