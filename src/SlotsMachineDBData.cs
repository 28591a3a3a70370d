/*
 * Keeps one level's slot machine state in memory: the reel shape and board, the bet, and every
 * flag and value a spin response sets for the reels, effects and popups. F_InitSlots runs on
 * entering a level. It parses the mission's st entries into m_SlotsStyle, picks the column sizes
 * and fills a starting board with RandSlotsIcon2. Each spin's XML then goes to
 * RandResult_CallBack. That method replaces the board, appends win lines, moves the free spin
 * counters kept on m_NowMission, and passes the same result node to four readers before sending
 * slotsResultOk. InitSlotsLine must clear the lines before each result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

/*
 * 槽机数据库: 字段, 关卡初始化, 下注计算, Spin结果解析
 */
public partial class SlotsMachineDB
{
    //长图标: 一列中显示的三个图标(上中下)
    public class LongIconInfo
    {
        /// <summary>
        /// Three icon names for one column, highest-numbered cell first; for key 56 it holds "58",
        /// "57", "56".
        /// </summary>
        public string[] show;
    }

    #region 字段
    /// <summary>
    /// Reused for every spin response; LoadXml replaces its whole content, so it always holds the
    /// latest response only.
    /// </summary>
    XmlDocument m_xmlDoc = new XmlDocument();
    MissionDB.MissionInfo m_NowMission;
    //面板
    EM_SlotPanelType m_SlotPanel;
    /// <summary>
    /// Icon count per column, left to right, chosen by F_InitSlots from the panel type; F_GetRowNum
    /// uses it to map a flat board position to its column.
    /// </summary>
    List<int> m_IconEachRow = new List<int>();
    //每列图标数
    public List<int> V_IconEachRow
    {
        get { return m_IconEachRow; }
    }

    /// <summary>
    /// Set to m_IconEachRow.Count, which is 5 for every layout F_InitSlots builds.
    /// </summary>
    int m_RowCount;
    /// <summary>
    /// Largest per-column count, e.g. 5 for the 3,4,5,4,3 layout and 4 for FourToFive.
    /// </summary>
    int m_IconInRowCount;
    List<int> m_iconStyle = new List<int>();
    /// <summary>
    /// Flat board stored column by column: positions 0 to m_IconEachRow[0]-1 are the first column,
    /// the next block is the second, and so on; after a spin its length is whatever the server sent
    /// in icons.
    /// </summary>
    List<int> m_slotsIcon = new List<int>();
    /// <summary>
    /// Keyed by long-icon id and filled only for the ThreeThreeThree panel; every other panel
    /// leaves it empty.
    /// </summary>
    Dictionary<int, LongIconInfo> m_CanShowLongIcon = new Dictionary<int, LongIconInfo>();
    List<int> m_OldRandIcon = new List<int>();
    List<int> m_SlotsIconNumLow = new List<int>();
    List<int> m_SlotsIconNumHigh = new List<int>();
    Dictionary<int, int> m_AddIconDList = new Dictionary<int, int>();
    Dictionary<int, List<String>> m_Imgs = new Dictionary<int, List<String>>();
    Dictionary<int, int> m_ChangeIconList = new Dictionary<int, int>();
    //下注
    int m_ruleNum;
    int m_lineNum;
    /// <summary>
    /// Bet per line; costNeedUseInfo multiplies it by m_lineNum to get m_cost.
    /// </summary>
    public float m_selMult;
    /// <summary>
    /// Truncated product of m_selMult and m_lineNum, recomputed only by costNeedUseInfo.
    /// </summary>
    long m_cost;
    bool m_MoneyNotEnough;
    bool m_SendCoinWithoutBuy;
    bool m_IsMoneyNotCanSpin;
    int m_AutoSpinNum;
    int m_FreeBet;
    bool m_IfUseWild;
    bool m_IfUseCoin;
    bool m_IfSpinOnce;
    //结果 中奖线: 线号,图标,个数,赢钱[,位置_位置]  任意位置中奖: 线号,图标,位置_位置
    long m_lastWin;
    EM_RewardStyle m_SlotsResult;
    /// <summary>
    /// Appended to by RandResult_CallBack and emptied only by InitSlotsLine; each array holds the
    /// fields of one win line in the order given above.
    /// </summary>
    List<string[]> m_winLine = new List<string[]>();
    List<string[]> m_winLineBonus = new List<string[]>();
    /// <summary>
    /// Same lifecycle as m_winLine; the F_GetSpeWin getters index straight into it, so their index
    /// must be below its count.
    /// </summary>
    List<string[]> m_speLine = new List<string[]>();
    float m_IconBonus;
    int m_Multiply;
    int m_MutliWild;
    int m_MutliHighValue;
    //排行榜
    int m_IfFirstTop;
    /// <summary>
    /// These rank flags are reassigned from the rank attribute on every spin by SpinExtra_CallBack;
    /// absent rank clears them.
    /// </summary>
    bool m_IfTopFreeSpin;
    bool m_IfTopFiveOfAKind;
    bool m_IfTopBigWin;
    bool m_IfTopRace;
    bool m_IfTopLevel;
    //翻倍游戏
    bool m_IfDoubleGame;
    bool m_DoubleGameResult;
    int m_DoubleGameResult2;
    long m_DoubleGameValue;
    List<int> m_DoubleGameOld = new List<int>();
    //FreeSpin
    bool m_IfFreeSpinTurn;
    int m_FreeSpinTurnTime;
    List<int> m_FreeSpinTurnTimes = new List<int>();
    List<int> m_FreeSpinTurnReSult = new List<int>();
    bool m_IsNewFreeSpin;
    bool m_IsNewFreeSpin2;
    bool m_IsSellectFreeSpin;
    List<int> m_SellectFreeSpinIndex = new List<int>();
    List<int> m_SellectFreeSpinBonus = new List<int>();
    List<int> m_SellectFreeSpinNum = new List<int>();
    int m_FreeNewNum;
    /// <summary>
    /// True while free spins remain; set from FreeTime on entering the level and again after every
    /// spin result.
    /// </summary>
    bool m_InFreeSpin;
    /// <summary>
    /// Whether the spin just parsed was itself a free spin, judged by FreeTime before the
    /// response's free value is applied.
    /// </summary>
    bool m_SpinInFreeSpin;
    /// <summary>
    /// True only on the spin whose result brings FreeTime down to 0 from a positive value.
    /// </summary>
    bool m_IsEndFreeSpin;
    bool m_IsEndFreeSpin2;
    bool m_Speconce;
    bool m_IsStartFreeSpin;
    /// <summary>
    /// Snapshot of FreeAll taken when a free spin round ends, kept for the end popup after the
    /// mission counter is reset.
    /// </summary>
    int m_FreeEndAllNum;
    float m_FreeEndWin;
    int m_FreeSpinSelectType;
    /// <summary>
    /// -1 means no free spin choice is pending; SetSellectFreeSpin and SetSellectBonusAndSpin store
    /// the chosen index here.
    /// </summary>
    int m_SendFreeSpinSelect = -1;
    List<int> m_FreeSpinAddList = new List<int>();
    int m_FreeSpinAddNum;
    bool m_IfFreeSpinAdd;
    //小游戏
    bool m_IsStartMiniGame;
    bool m_IsMaxNumIconShow;
    bool m_IfGetMiniGame;
    //中奖动画
    List<int> m_RewardBoxAnim = new List<int>();
    List<int> m_RewardIconAnim = new List<int>();
    List<int> m_RewardIconAnimFather = new List<int>();
    List<int> m_RewardLongIconAnim = new List<int>();
    //集章 钱包 钻石
    int m_IconColl;
    int m_IconNowNum;
    int m_IconFullNum;
    int m_IconFullNumOld;
    int m_WalletIcon;
    String m_WalletIconBonus = string.Empty;
    bool m_IfGetDiamond;
    bool m_IfGetDiamondBonus;
    bool m_IfGetDiamondBonus2;
    List<int> m_DiamondList = new List<int>();
    //神秘图标 变大图标
    List<int> m_RevealList = new List<int>();
    String m_RevealIconIndex = string.Empty;
    List<String> m_MiddleBigIconList = new List<String>();
    bool m_IfMiddleBigIconEvent;
    //赠送
    Dictionary<long, List<long>> m_SpinBonus = new Dictionary<long, List<long>>();
    int m_SpinBonusNum;
    List<int> m_DoubleJackPotIconList = new List<int>();
    int m_SelectedDoubleJackPot = -1;
    //TimeBar任务
    int m_TimeBarTime;
    int m_TimeBarType;
    int m_TimeBarGo;
    int m_TimeBarAll;
    //每日任务
    int m_DailyBarType;
    String m_DailyBarScr = string.Empty;
    int m_DailyBarGo;
    int m_DailyBarAll;
    int m_DailyBarBonusC;
    int m_DailyBarBonusAll;
    #endregion

    #region 关卡初始化
    /// <summary>
    /// 进入关卡: 面板(st中的面板名, 缺省5x3), 图标种类(ic), 线数(r), 下注(d), 初始面板
    /// </summary>
    public void F_InitSlots(MissionDB.MissionInfo mission)
    {
        // Kept for the whole level: later spins read and write free spin, respin, jackpot and
        // collect counters on this same object.
        m_NowMission = mission;
        // Default 5x3 panel; any SlotsType entry naming an EM_SlotPanelType replaces it, and if
        // several match, the last one wins.
        m_SlotPanel = EM_SlotPanelType.FiveToThree;
        foreach (string st in mission.SlotsType)
        {
            // IsDefined is tested first because Enum.Parse throws on names that are not enum
            // members, and most st entries are play styles rather than panel names; the match is
            // case-sensitive.
            if (Enum.IsDefined(typeof(EM_SlotPanelType), st))
            {
                m_SlotPanel = (EM_SlotPanelType)Enum.Parse(typeof(EM_SlotPanelType), st);
            }
        }
        // Called before the layout switch; it reads SlotsType again on its own, splitting each
        // entry into name and value.
        InitSlotsStyle(mission);
        // Only FourToFive and ThreeFourFiveFourThree change the shape; ThreeThreeThree and every
        // other panel get 3 icons in each of 5 columns.
        switch (m_SlotPanel)
        {
            case EM_SlotPanelType.FourToFive:
                m_IconEachRow = new List<int> { 4, 4, 4, 4, 4 };
                break;
            case EM_SlotPanelType.ThreeFourFiveFourThree:
                m_IconEachRow = new List<int> { 3, 4, 5, 4, 3 };
                break;
            default:
                m_IconEachRow = new List<int> { 3, 3, 3, 3, 3 };
                break;
        }
        // For 3,4,5,4,3 this gives m_RowCount 5 and, after the loop, m_IconInRowCount 5; for
        // FourToFive it gives 5 and 4.
        m_RowCount = m_IconEachRow.Count;
        m_IconInRowCount = 0;
        foreach (int num in m_IconEachRow)
        {
            m_IconInRowCount = Math.Max(m_IconInRowCount, num);
        }
        m_iconStyle.Clear();
        // mission.icon is a comma list of icon ids; an empty string or a trailing comma gives an
        // empty piece, and int.Parse throws on it.
        foreach (string id in mission.icon.Split(','))
        {
            m_iconStyle.Add(int.Parse(id));
        }
        //三三三: 中间三列拼成一张大图(9格连号), 56/59/62为三张大图, show[2]为左下格
        m_CanShowLongIcon.Clear();
        // Traced: i=0 gives key 56 with show 58,57,56; i=1 gives key 59 with first 65 and show
        // 67,66,65; i=2 gives key 62 with first 74 and show 76,75,74.
        if (m_SlotPanel == EM_SlotPanelType.ThreeThreeThree)
        {
            for (int i = 0; i < 3; i++)
            {
                int first = 56 + i * 9;
                m_CanShowLongIcon.Add(56 + i * 3, new LongIconInfo { show = new string[] { (first + 2).ToString(), (first + 1).ToString(), first.ToString() } });
            }
        }
        // The line count is stored before F_SetPlayerBet is called with the level's last used bet.
        m_ruleNum = mission.OpenRule;
        F_SetPlayerBet(mission.LastUseBet);
        // Clears win lines, special lines, the added-icon map, m_lastWin and the result style left
        // over from a previous level, so the first board shows no win.
        InitSlotsLine();
        m_slotsIcon.Clear();
        // Fills the board column by column, so the index order matches F_GetRowNum: 15 icons for
        // the default panel, 20 for FourToFive, 19 for 3,4,5,4,3.
        for (int row = 0; row < m_RowCount; row++)
        {
            for (int pos = 0; pos < m_IconEachRow[row]; pos++)
            {
                m_slotsIcon.Add(RandSlotsIcon2(row, pos));
            }
        }
        // A level entered with free spins left (FreeTime above zero) starts in free spin mode.
        m_InFreeSpin = mission.FreeTime > 0;
    }

    /// <summary>
    /// 图标位置所在的列
    /// </summary>
    public int F_GetRowNum(int position)
    {
        // Walks a running total of column sizes until it exceeds position. With 3,4,5,4,3 and
        // position 8 the totals are 3, 7, 12, and 8 first falls below 12, so the column is 2. A
        // negative position returns 0. A position at or past the total icon count reads past
        // m_IconEachRow and throws.
        int row = 0;
        int num = m_IconEachRow[0];
        while (position >= num)
        {
            row++;
            num += m_IconEachRow[row];
        }
        return row;
    }
    #endregion

    #region 关卡的声音与玩法
    //st中的"名字"或"名字_值"
    Dictionary<string, string> m_SlotsStyle = new Dictionary<string, string>();

    /// <summary>
    /// 关卡的声音, 玩法与特效: st中列出(名字即关卡资源包中的名字, 没有时为空); pl中的全奖池与消除条
    /// </summary>
    private void InitSlotsStyle(MissionDB.MissionInfo mission)
    {
        m_SlotsStyle.Clear();
        foreach (string st in mission.SlotsType)
        {
            // A split limit of 2 keeps everything after the first underscore as the value:
            // "SlotIcon_a_b" gives key SlotIcon and value "a_b". An entry with no underscore maps
            // its name to itself, so a bare "NoWin" yields "NoWin", not an empty string.
            string[] t = st.Split(new char[] { '_' }, 2);
            // A name listed twice keeps the later value.
            m_SlotsStyle[t[0]] = t[t.Length - 1];
        }
        // A BoxAnimType value that is not a number makes int.Parse throw, and so does a bare
        // "BoxAnimType", because its value is its own name.
        V_BoxAnimType = int.Parse(SlotsStyle("BoxAnimType", "0"));
        // Each string style is empty when the level does not list it; otherwise it is the value
        // after the name, or the name itself when no value was given.
        V_New256 = SlotsStyle("New256");
        V_BGSound = SlotsStyle("BGSound");
        V_BGFreeSound = SlotsStyle("BGFreeSound");
        V_BGAndSpinMusic = SlotsStyle("BGAndSpinMusic");
        V_NoWin = SlotsStyle("NoWin");
        V_NoBonus = SlotsStyle("NoBonus");
        V_HotSymbol = SlotsStyle("HotSymbol");
        V_CompassWild = SlotsStyle("CompassWild");
        V_NtoNWild = SlotsStyle("NtoNWild");
        V_MiddleBigIcon = SlotsStyle("MiddleBigIcon");
        V_Reveal = SlotsStyle("Reveal");
        V_PositionBonus = SlotsStyle("PositionBonus");
        V_BigIconVideo = int.Parse(SlotsStyle("BigIconVideo", "0"));
        V_StartStandWildPos = SlotsStyle("StartStandWildPos");
        V_FreeSpinTurn = SlotsStyle("FreeSpinTurn");
        V_SpecShowImg = SlotsStyle("SpecShowImg");
        V_MiniGameNameEffOnce = SlotsStyle("MiniGameNameEffOnce");
        V_Mulitiply = SlotsStyle("Mulitiply");
        V_SpinBonus = SlotsStyle("SpinBonus");
        V_LineMultipe = SlotsStyle("LineMultipe");
        V_RespinLab = SlotsStyle("RespinLab");
        // The number is cast straight to the enum, so a value with no matching member still
        // converts without error.
        OnceJackPotBarOpen = (EM_OnceJackPotOpenType)int.Parse(SlotsStyle("OnceJackPotBarOpen", "0"));
        // The same list object is reused across levels, so it is cleared first; "SlotIcon_a_b"
        // adds the entries "a" and "b".
        V_SlotIcon.Clear();
        if (SlotsStyle("SlotIcon") != string.Empty)
        {
            V_SlotIcon.AddRange(SlotsStyle("SlotIcon").Split('_'));
        }
        // These two names come from the mission's jackpot data, not from st: ALLjackPot when
        // AllJackPot has any entries, OneJackPot when OneJackPotAll is positive.
        V_ALLjackPotName = mission.AllJackPot.Count > 0 ? "ALLjackPot" : string.Empty;
        V_OneJackPotName = mission.OneJackPotAll > 0 ? "OneJackPot" : string.Empty;
        CollectTitle = (EM_CollectTitle)mission.CollectSprite;
    }

    //st中这个名字的值, 没有时为none
    private string SlotsStyle(string name, string none = "")
    {
        // The default none is returned only when the name is missing; a name given with an empty
        // value, as in "NoWin_", returns the empty string.
        string value;
        return m_SlotsStyle.TryGetValue(name, out value) ? value : none;
    }
    #endregion

    #region 下注
    /// <summary>
    /// 计算本次消费: 每线下注*线数, 通知界面
    /// </summary>
    public void costNeedUseInfo()
    {
        // The long cast drops the fraction: 0.5 per line on 25 lines is 12.5, which gives m_cost
        // 12. slotsInfoChange is sent with both parameters null.
        m_cost = (long)(m_selMult * m_lineNum);
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.slotsInfoChange, null, null);
    }
    #endregion

    #region Spin结果
    /// <summary>
    /// Spin前清空上一次的中奖
    /// </summary>
    private void InitSlotsLine()
    {
        // Must run before each spin result is parsed, because RandResult_CallBack and AddLines
        // only append to these lists.
        m_winLine.Clear();
        m_winLineBonus.Clear();
        m_speLine.Clear();
        m_AddIconDList.Clear();
        m_lastWin = 0;
        m_SlotsResult = EM_RewardStyle.noReward;
    }

    /// <summary>
    /// Spin返回: 图标, 中奖线, 赢钱, 奖池, FreeSpin(free剩余, addfree获得), 小游戏(game), 金币, 经验; 没有result为钱不够
    /// </summary>
    private void RandResult_CallBack(String xml)
    {
        // With no resolver, loading does not fetch a DTD or any external entity the response text
        // refers to.
        m_xmlDoc.XmlResolver = null;
        // Malformed text makes LoadXml throw; nothing below runs and slotsResultOk is not sent.
        m_xmlDoc.LoadXml(xml);
        XmlNode root = m_xmlDoc.SelectSingleNode("root/result");
        // A response without root/result means the spin could not be paid: the board, lines and
        // counters keep their old values, and slotsResultOk is still sent below.
        m_IsMoneyNotCanSpin = root == null;
        if (root != null)
        {
            m_slotsIcon.Clear();
            // icons is required; without it the Value read throws before the board is touched
            // further.
            foreach (string icon in root.Attributes["icons"].Value.Split(','))
            {
                m_slotsIcon.Add(int.Parse(icon));
            }
            // Every position is checked only after the whole new board is stored;
            // OutTheSlotsIconData then runs once on the result.
            for (int i = 0; i < m_slotsIcon.Count; i++)
            {
                CheckAddIcon(i);
            }
            OutTheSlotsIconData();
            // line and special must both be present; an empty value adds nothing because AddLines
            // drops empty entries.
            AddLines(m_winLine, root.Attributes["line"].Value);
            AddLines(m_speLine, root.Attributes["special"].Value);
            m_lastWin = long.Parse(root.Attributes["win"].Value);
            // Examples: two win lines and no special give multiGoldReward, one line plus a special
            // gives goldAndSpecial, and specials alone give SpecialReward.
            if (m_winLine.Count > 0)
            {
                m_SlotsResult = m_speLine.Count > 0 ? EM_RewardStyle.goldAndSpecial : (m_winLine.Count > 1 ? EM_RewardStyle.multiGoldReward : EM_RewardStyle.goldReward);
            }
            else
            {
                m_SlotsResult = m_speLine.Count > 0 ? EM_RewardStyle.SpecialReward : EM_RewardStyle.noReward;
            }
            // plg is required and overwrites the level's reward pool on every paid spin.
            m_NowMission.RewardPool = long.Parse(root.Attributes["plg"].Value);
            //FreeSpin
            m_SpinInFreeSpin = m_NowMission.FreeTime > 0;
            if (root.Attributes["free"] != null)
            {
                m_NowMission.FreeTime = int.Parse(root.Attributes["free"].Value);
            }
            // addfree appears when this spin granted free spins, either a new round or a
            // retrigger.
            m_IsNewFreeSpin = root.Attributes["addfree"] != null;
            if (m_IsNewFreeSpin)
            {
                m_FreeNewNum = int.Parse(root.Attributes["addfree"].Value);
                //新一轮FreeSpin从0开始统计(上一轮的总数留到结束弹窗之后)
                if (!m_SpinInFreeSpin)
                {
                    m_NowMission.FreeAll = 0;
                    m_NowMission.FreeBonusAll = 0;
                }
                // Example: outside free spins, addfree=10 resets both totals and makes FreeAll 10;
                // a retrigger of 5 during the round raises it to 15.
                m_NowMission.FreeAll += m_FreeNewNum;
            }
            // Wins are added only for spins played as free spins, so the triggering spin's win is
            // not counted.
            if (m_SpinInFreeSpin)
            {
                m_NowMission.FreeBonusAll += m_lastWin;
            }
            // Example: FreeTime 1 before the spin and free="0" in the response ends the round; if
            // free is absent, FreeTime is unchanged and the round does not end here.
            m_IsEndFreeSpin = m_SpinInFreeSpin && m_NowMission.FreeTime == 0;
            if (m_IsEndFreeSpin)
            {
                // Copied out because the next triggering spin resets FreeAll and FreeBonusAll to
                // 0.
                m_FreeEndAllNum = m_NowMission.FreeAll;
                m_FreeEndWin = m_NowMission.FreeBonusAll;
            }
            m_InFreeSpin = m_NowMission.FreeTime > 0;
            // Set on every paid spin, so a spin without game clears it.
            m_IsStartMiniGame = root.Attributes["game"] != null;
            // All four readers take the same result node in this order; ReadCommonPopup also
            // reaches the sibling lvup node.
            ReadSpinEffect(root);
            SpinExtra_CallBack(root);
            ReadPopupResult(root);
            ReadCommonPopup(root);
            // The spin win is added to the player's points after every popup value has been read.
            m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPoint(m_lastWin);
        }
        // Sent whether or not a result was present.
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.slotsResultOk, null, null);
    }

    //以|分隔的中奖信息
    private void AddLines(List<string[]> lines, string str)
    {
        // RemoveEmptyEntries makes "" and a trailing "|" add nothing; "3,5,4,200|7,2,3,50" adds
        // two four-field arrays. The list is not cleared here.
        foreach (string line in str.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
        {
            lines.Add(line.Split(','));
        }
    }
    #endregion

    #region 老虎机界面用到的数据
    //面板与图标
    public int V_AllIconCount { get { return m_slotsIcon.Count; } }
    //中奖框特效的序号
    int m_BoxAnimType;
    public int V_BoxAnimType
    {
        get { return m_BoxAnimType; }
        set { m_BoxAnimType = value; }
    }
    //Wild道具用256的动画图集(空为旧图集)
    string m_New256 = string.Empty;
    public string V_New256
    {
        get { return m_New256; }
        set { m_New256 = value; }
    }

    public void F_SetIconIntByIndex(int index, int icon)
    {
        m_slotsIcon[index] = icon;
    }

    //关卡声音(资源包中的名字, 空为没有)与中奖声音时长
    //背景音乐
    string m_BGSound = string.Empty;
    public string V_BGSound
    {
        get { return m_BGSound; }
        set { m_BGSound = value; }
    }
    //FreeSpin中的背景音乐
    string m_BGFreeSound = string.Empty;
    public string V_BGFreeSound
    {
        get { return m_BGFreeSound; }
        set { m_BGFreeSound = value; }
    }
    //背景与Spin合在一起的音乐
    string m_BGAndSpinMusic = string.Empty;
    public string V_BGAndSpinMusic
    {
        get { return m_BGAndSpinMusic; }
        set { m_BGAndSpinMusic = value; }
    }
    //NoBonus玩法(不为空时没有Bonus声音)
    string m_NoBonus = string.Empty;
    public string V_NoBonus
    {
        get { return m_NoBonus; }
        set { m_NoBonus = value; }
    }
    //NoWin玩法("0"时Spin结束后停一下)
    string m_NoWin = string.Empty;
    public string V_NoWin
    {
        get { return m_NoWin; }
        set { m_NoWin = value; }
    }
    //极小中奖声音时长(秒)
    long m_TinyWinTime;
    public long V_TinyWinTime
    {
        get { return m_TinyWinTime; }
        set { m_TinyWinTime = value; }
    }
    //小中奖声音时长(秒)
    long m_SmallWinTime;
    public long V_SmallWinTime
    {
        get { return m_SmallWinTime; }
        set { m_SmallWinTime = value; }
    }
    //中等中奖声音时长(秒)
    long m_MidWinTime;
    public long V_MidWinTime
    {
        get { return m_MidWinTime; }
        set { m_MidWinTime = value; }
    }
    //中奖线: 线号,图标,个数,赢钱[,位置_位置]
    public string F_GetLineIdListByIndex(int index)
    {
        // The optional fifth field joins positions with '_' and is returned comma-joined, e.g.
        // "0_4_8" becomes "0,4,8"; a line with four fields returns empty.
        return m_winLine[index].Length > 4 ? m_winLine[index][4].Replace('_', ',') : string.Empty;
    }

    //任意位置中奖: 线号,图标,位置_位置
    public int F_GetSpeWinLineIdByIndex(int index)
    {
        return int.Parse(m_speLine[index][0]);
    }

    public int F_GetSpeWinIconIdByIndex(int index)
    {
        return int.Parse(m_speLine[index][1]);
    }

    public string F_GetSpeWinIconPosByIndex(int index)
    {
        return m_speLine[index][2];
    }

    /// <summary>
    /// True for an empty list; false as soon as any special win has line id "0".
    /// </summary>
    public bool F_IsAllSpeWinLineHasId()
    {
        foreach (string[] line in m_speLine)
        {
            if (line[0] == "0")
            {
                return false;
            }
        }
        return true;
    }

    //特殊玩法(关卡没有时为空)
    //全移动条
    string m_ALLTopCollectName = string.Empty;
    public string V_ALLTopCollectName
    {
        get { return m_ALLTopCollectName; }
        set { m_ALLTopCollectName = value; }
    }
    //全奖池
    string m_ALLjackPotName = string.Empty;
    public string V_ALLjackPotName
    {
        get { return m_ALLjackPotName; }
        set { m_ALLjackPotName = value; }
    }
    //单奖池
    string m_OneJackPotName = string.Empty;
    public string V_OneJackPotName
    {
        get { return m_OneJackPotName; }
        set { m_OneJackPotName = value; }
    }
    //单奖池收集
    bool m_IfOneJackPotCollect;
    public bool V_IfOneJackPotCollect
    {
        get { return m_IfOneJackPotCollect; }
        set { m_IfOneJackPotCollect = value; }
    }
    //单奖池中奖
    bool m_IfOneJackPotBonus;
    public bool V_IfOneJackPotBonus
    {
        get { return m_IfOneJackPotBonus; }
        set { m_IfOneJackPotBonus = value; }
    }
    //收集标题
    EM_CollectTitle m_CollectTitle;
    public EM_CollectTitle CollectTitle
    {
        get { return m_CollectTitle; }
        set { m_CollectTitle = value; }
    }
    //单奖池条的打开方式
    EM_OnceJackPotOpenType m_OnceJackPotBarOpen;
    public EM_OnceJackPotOpenType OnceJackPotBarOpen
    {
        get { return m_OnceJackPotBarOpen; }
        set { m_OnceJackPotBarOpen = value; }
    }
    public bool m_hasCollectSprite;
    public bool m_hasOnceJackPotCollect;
    public bool jackPotCollectFlag;
    //随机活动类型
    string m_RandomActivityType = string.Empty;
    public string M_RandomActivityType
    {
        get { return m_RandomActivityType; }
        set { m_RandomActivityType = value; }
    }
    //随机活动只显示一次
    bool m_RandomActivityOnce = true;
    public bool RandomActivityOnce
    {
        get { return m_RandomActivityOnce; }
        set { m_RandomActivityOnce = value; }
    }
    //Respin: 剩余次数_总次数
    string m_Respin = string.Empty;
    public string V_Respin
    {
        get { return m_Respin; }
        set { m_Respin = value; }
    }
    //在Respin中
    bool m_IfRespin;
    public bool V_IfRespin
    {
        get { return m_IfRespin; }
        set { m_IfRespin = value; }
    }
    //热图标玩法
    string m_HotSymbol = string.Empty;
    public string V_HotSymbol
    {
        get { return m_HotSymbol; }
        set { m_HotSymbol = value; }
    }
    //本次Spin播放热图标
    bool m_IfHotSymbolOnce;
    public bool V_IfHotSymbolOnce
    {
        get { return m_IfHotSymbolOnce; }
        set { m_IfHotSymbolOnce = value; }
    }
    //罗盘Wild玩法
    string m_CompassWild = string.Empty;
    public string V_CompassWild
    {
        get { return m_CompassWild; }
        set { m_CompassWild = value; }
    }
    //本次Spin播放罗盘Wild
    bool m_IfCompassWild;
    public bool V_IfCompassWild
    {
        get { return m_IfCompassWild; }
        set { m_IfCompassWild = value; }
    }
    //N变N Wild玩法
    string m_NtoNWild = string.Empty;
    public string V_NtoNWild
    {
        get { return m_NtoNWild; }
        set { m_NtoNWild = value; }
    }
    //本次Spin播放N变N Wild
    bool m_IfNtoNWild;
    public bool V_IfNtoNWild
    {
        get { return m_IfNtoNWild; }
        set { m_IfNtoNWild = value; }
    }
    //中间变大图标玩法
    string m_MiddleBigIcon = string.Empty;
    public string V_MiddleBigIcon
    {
        get { return m_MiddleBigIcon; }
        set { m_MiddleBigIcon = value; }
    }
    //本次Spin播放中间变大图标
    bool m_IfMiddleBigIcon;
    public bool V_IfMiddleBigIcon
    {
        get { return m_IfMiddleBigIcon; }
        set { m_IfMiddleBigIcon = value; }
    }
    //神秘图标玩法
    string m_Reveal = string.Empty;
    public string V_Reveal
    {
        get { return m_Reveal; }
        set { m_Reveal = value; }
    }
    //本次Spin播放神秘图标
    bool m_IfReveal;
    public bool V_IfReveal
    {
        get { return m_IfReveal; }
        set { m_IfReveal = value; }
    }
    //位置奖励玩法
    string m_PositionBonus = string.Empty;
    public string V_PositionBonus
    {
        get { return m_PositionBonus; }
        set { m_PositionBonus = value; }
    }
    //本次Spin播放位置奖励
    bool m_IfPositionBonusOnce;
    public bool V_IfPositionBonusOnce
    {
        get { return m_IfPositionBonusOnce; }
        set { m_IfPositionBonusOnce = value; }
    }
    //播放龙的动画
    bool m_DragonsValue;
    public bool V_DragonsValue
    {
        get { return m_DragonsValue; }
        set { m_DragonsValue = value; }
    }
    //本次Spin变Wild
    bool m_IsNeedChangeWild;
    public bool V_IsNeedChangeWild
    {
        get { return m_IsNeedChangeWild; }
        set { m_IsNeedChangeWild = value; }
    }
    //本次Spin图标变Wild
    bool m_IsNeedChangeWild2;
    public bool V_IsNeedChangeWild2
    {
        get { return m_IsNeedChangeWild2; }
        set { m_IsNeedChangeWild2 = value; }
    }
    //本次Spin大Wild
    bool m_IsNeedBigRankWild;
    public bool V_IsNeedBigRankWild
    {
        get { return m_IsNeedBigRankWild; }
        set { m_IsNeedBigRankWild = value; }
    }
    //本次Spin播放组合动画
    bool m_PlayCombMovie;
    public bool V_PlayCombMovie
    {
        get { return m_PlayCombMovie; }
        set { m_PlayCombMovie = value; }
    }
    //大图标播放视频(1时)
    int m_BigIconVideo;
    public int V_BigIconVideo
    {
        get { return m_BigIconVideo; }
        set { m_BigIconVideo = value; }
    }
    //大图标动画类型
    EM_BigAdminType m_BigIconAdminType;
    public EM_BigAdminType V_BigIconAdminType
    {
        get { return m_BigIconAdminType; }
        set { m_BigIconAdminType = value; }
    }
    //图标方块类型
    EM_IconBlockType m_IconBlock;
    public EM_IconBlockType V_IconBlock
    {
        get { return m_IconBlock; }
        set { m_IconBlock = value; }
    }
    //本次固定Wild的位置
    string m_StandWildPos = string.Empty;
    public string V_StandWildPos
    {
        get { return m_StandWildPos; }
        set { m_StandWildPos = value; }
    }
    //开始时固定Wild的位置
    string m_StartStandWildPos = string.Empty;
    public string V_StartStandWildPos
    {
        get { return m_StartStandWildPos; }
        set { m_StartStandWildPos = value; }
    }
    //FreeSpin动画的位置
    string m_FreeSpinAniPos = string.Empty;
    public string V_FreeSpinAniPos
    {
        get { return m_FreeSpinAniPos; }
        set { m_FreeSpinAniPos = value; }
    }
    //FreeSpin转盘玩法
    string m_FreeSpinTurn = string.Empty;
    public string V_FreeSpinTurn
    {
        get { return m_FreeSpinTurn; }
        set { m_FreeSpinTurn = value; }
    }
    //打开FreeSpin转盘
    bool m_IfTurntableFreeSpin;
    public bool V_IfTurntableFreeSpin
    {
        get { return m_IfTurntableFreeSpin; }
        set { m_IfTurntableFreeSpin = value; }
    }
    //打开得到道具的弹窗
    bool m_IfStartAddProp;
    public bool V_IfStartAddProp
    {
        get { return m_IfStartAddProp; }
        set { m_IfStartAddProp = value; }
    }
    //每日任务完成的奖励
    public long V_DailyBarBonusAll
    {
        get { return m_DailyBarBonusAll; }
        set { m_DailyBarBonusAll = (int)value; }
    }

    //特殊玩法的提示图
    string m_SpecShowImg = string.Empty;
    public string V_SpecShowImg
    {
        get { return m_SpecShowImg; }
        set { m_SpecShowImg = value; }
    }
    //小游戏开始画面
    string m_MiniGameNameEffOnce = string.Empty;
    public string V_MiniGameNameEffOnce
    {
        get { return m_MiniGameNameEffOnce; }
        set { m_MiniGameNameEffOnce = value; }
    }
    //倍数玩法
    string m_Mulitiply = string.Empty;
    public string V_Mulitiply
    {
        get { return m_Mulitiply; }
        set { m_Mulitiply = value; }
    }
    //赠送玩法
    string m_SpinBonusName = string.Empty;
    public string V_SpinBonus
    {
        get { return m_SpinBonusName; }
        set { m_SpinBonusName = value; }
    }
    //奖池: 本次Spin中了奖池
    bool m_JackPotValue;
    public bool V_JackPotValue
    {
        get { return m_JackPotValue; }
        set { m_JackPotValue = value; }
    }
    //道具: Wild道具变成Wild的位置, 金币翻倍
    List<int> m_UseWildResult = new List<int>();
    /// <summary>
    /// Read-only reference to a list that SpinExtra_CallBack clears and refills on each spin, so a
    /// held reference sees the latest positions.
    /// </summary>
    public List<int> V_UseWildResult { get { return m_UseWildResult; } }
    //本次Spin用了Wild道具
    bool m_IfWildProp;
    public bool V_IfWildProp
    {
        get { return m_IfWildProp; }
        set { m_IfWildProp = value; }
    }
    //金币翻倍的结果
    int m_UseDoubleCoinResult;
    public int V_UseDoubleCoinResult
    {
        get { return m_UseDoubleCoinResult; }
        set { m_UseDoubleCoinResult = value; }
    }

    /// <summary>
    /// True sets the Wild flag and false sets the coin flag; neither call touches the other flag.
    /// </summary>
    public void F_UseProp(bool isWild)
    {
        if (isWild)
        {
            m_IfUseWild = true;
        }
        else
        {
            m_IfUseCoin = true;
        }
    }

    //Spin返回的其它信息: 奖池(jp), 翻倍游戏(double), Wild道具位置(wild), 金币翻倍(dc), 经验与升级
    private void SpinExtra_CallBack(XmlNode root)
    {
        // Reassigned from the response on every paid spin: an absent attribute gives false, an
        // empty list or 0.
        V_JackPotValue = root.Attributes["jp"] != null;
        m_IfDoubleGame = root.Attributes["double"] != null;
        m_UseWildResult.Clear();
        if (root.Attributes["wild"] != null)
        {
            // Positions are joined by '_', e.g. "2_7" gives the list 2, 7.
            foreach (string pos in root.Attributes["wild"].Value.Split('_'))
            {
                m_UseWildResult.Add(int.Parse(pos));
            }
        }
        V_IfWildProp = m_UseWildResult.Count > 0;
        V_UseDoubleCoinResult = root.Attributes["dc"] != null ? int.Parse(root.Attributes["dc"].Value) : 0;
        //进入排行榜 rank="1,2,3": 大奖, 等级, FreeSpin(AddRank的类型)
        string v = Attr(root, "rank");
        if (v == null)
        {
            v = string.Empty;
        }
        // An absent rank splits into one empty piece, so all three flags become false.
        List<string> rank = new List<string>(v.Split(','));
        m_IfTopBigWin = rank.Contains("1");
        m_IfTopLevel = rank.Contains("2");
        m_IfTopFreeSpin = rank.Contains("3");
        // lv, exp, need and lvbonus come together; if lv is present without the others, reading
        // their Value throws.
        if (root.Attributes["lv"] != null)
        {
            m_ControlMgr.m_DBMgr.m_LvDB.F_SetSpinExp(int.Parse(root.Attributes["lv"].Value), long.Parse(root.Attributes["exp"].Value), long.Parse(root.Attributes["need"].Value), long.Parse(root.Attributes["lvbonus"].Value));
        }
    }
    #endregion

    #region Spin后的特效
    /// <summary>
    /// spin返回中Spin后的特效: fx="特效名,.."(SlotsRewardMgr中的特效名; FreeSpinTurn为FreeSpin转盘), it="大图标动画类型_图标方块类型";
    /// FreeSpin开始画面 fss="背景图_次数位置_按钮位置_标签位置_再触发图_再触发次数位置_特效_两段特效"(图为关卡资源包中的名字, 位置为x,y, 特效为序号)
    /// </summary>
    private void ReadSpinEffect(XmlNode root)
    {
        // fx is a comma list of effect names; "HotSymbol,Movie" sets V_IfHotSymbolOnce and
        // V_PlayCombMovie and clears every other flag below, since each is reassigned on every
        // spin.
        string v = Attr(root, "fx");
        if (v == null)
        {
            v = string.Empty;
        }
        List<string> fx = new List<string>(v.Split(','));
        V_IfHotSymbolOnce = fx.Contains("HotSymbol");
        V_IfCompassWild = fx.Contains("CompassWild");
        V_IfNtoNWild = fx.Contains("NtoNWild");
        V_IfMiddleBigIcon = fx.Contains("MiddleBigIcon");
        V_IfReveal = fx.Contains("Reveal");
        V_IfPositionBonusOnce = fx.Contains("PositionBonus");
        V_IsNeedChangeWild = fx.Contains("ChangeWild");
        V_IsNeedChangeWild2 = fx.Contains("IconWild");
        V_IsNeedBigRankWild = fx.Contains("BigRankWild");
        V_PlayCombMovie = fx.Contains("Movie");
        m_IfFreeSpinTurn = fx.Contains("FreeSpinTurn");
        // Defaults to "0_0", so both types fall back to enum value 0; a value without '_' has no
        // t[1] and throws.
        v = Attr(root, "it");
        if (v == null)
        {
            v = "0_0";
        }
        string[] t = v.Split('_');
        V_BigIconAdminType = (EM_BigAdminType)int.Parse(t[0]);
        V_IconBlock = (EM_IconBlockType)int.Parse(t[1]);
        //没有开始画面时全为空
        v = Attr(root, "fss");
        if (v == null)
        {
            // Seven underscores split into eight empty strings, one for each field below; an fss
            // value with fewer parts throws on the missing index.
            v = "_______";
        }
        t = v.Split('_');
        V_FreeSpinStartBg = t[0];
        V_FreeSpinStartPosNum = t[1];
        V_FreeSpinStartPosButton = t[2];
        V_FreeSpinStartPosLab = t[3];
        V_FreeSpinRetrigger = t[4];
        V_FreeSpinRetriggerNum = t[5];
        V_FreeSpinResNameEffOnce = t[6];
        V_FreeSpinResNameEffOnceOld = t[7];
    }
    #endregion

    #region 弹窗用到的数据
    //面板与图标
    public EM_SlotPanelType V_SlotPanel { get { return m_SlotPanel; } }
    //大奖弹窗的图标图集: st中的SlotIcon_图集_..
    List<string> m_SlotIcon = new List<string>();
    public List<string> V_SlotIcon
    {
        get { return m_SlotIcon; }
    }
    public List<int> V_SlotsIconNumLow { get { return m_SlotsIconNumLow; } }
    public List<int> V_SlotsIconNumHigh { get { return m_SlotsIconNumHigh; } }
    public Dictionary<int, int> V_AddIconDList { get { return m_AddIconDList; } }
    /// <summary>
    /// Matches whole st entries, so a style listed as "Name_value" is not found by its bare enum
    /// name.
    /// </summary>
    public bool F_IsExitsSlotsType(EM_SlotsGameStyle style)
    {
        return m_NowMission.SlotsType.Contains(style.ToString());
    }

    //位置上的图标(图名/图标号)
    public string F_GetIconByIndex(int pos)
    {
        return m_slotsIcon[pos].ToString();
    }

    public int F_GetIconIntByIndex(int pos)
    {
        return m_slotsIcon[pos];
    }

    //第i条中奖线: 线号(没有时-1), 个数, 赢钱, 任意位置中奖的位置
    public int F_GetLineIdByIndex(int i)
    {
        // An index past the last win line returns -1 instead of throwing, unlike the two getters
        // below.
        return i < m_winLine.Count ? int.Parse(m_winLine[i][0]) : -1;
    }

    public int F_GetWinIconNumByLine(int i)
    {
        return int.Parse(m_winLine[i][2]);
    }

    public string F_GetLineBonusByIndex(int i)
    {
        return m_winLine[i][3];
    }

    //大奖
    //大奖前的特效序号(没有时-1)
    int m_BeforeBigWinEff = -1;
    public int V_BeforeBigWinEff
    {
        get { return m_BeforeBigWinEff; }
        set { m_BeforeBigWinEff = value; }
    }
    public bool m_BigWinShow;
    //FreeSpin开始画面(关卡资源中的特效与图)
    //特效
    string m_FreeSpinResNameEffOnce = string.Empty;
    public string V_FreeSpinResNameEffOnce
    {
        get { return m_FreeSpinResNameEffOnce; }
        set { m_FreeSpinResNameEffOnce = value; }
    }
    //分两段播放的特效
    string m_FreeSpinResNameEffOnceOld = string.Empty;
    public string V_FreeSpinResNameEffOnceOld
    {
        get { return m_FreeSpinResNameEffOnceOld; }
        set { m_FreeSpinResNameEffOnceOld = value; }
    }
    //再触发图
    string m_FreeSpinRetrigger = string.Empty;
    public string V_FreeSpinRetrigger
    {
        get { return m_FreeSpinRetrigger; }
        set { m_FreeSpinRetrigger = value; }
    }
    //再触发次数的位置
    string m_FreeSpinRetriggerNum = string.Empty;
    public string V_FreeSpinRetriggerNum
    {
        get { return m_FreeSpinRetriggerNum; }
        set { m_FreeSpinRetriggerNum = value; }
    }
    //背景图
    string m_FreeSpinStartBg = string.Empty;
    public string V_FreeSpinStartBg
    {
        get { return m_FreeSpinStartBg; }
        set { m_FreeSpinStartBg = value; }
    }
    //次数的位置
    string m_FreeSpinStartPosNum = string.Empty;
    public string V_FreeSpinStartPosNum
    {
        get { return m_FreeSpinStartPosNum; }
        set { m_FreeSpinStartPosNum = value; }
    }
    //按钮的位置
    string m_FreeSpinStartPosButton = string.Empty;
    public string V_FreeSpinStartPosButton
    {
        get { return m_FreeSpinStartPosButton; }
        set { m_FreeSpinStartPosButton = value; }
    }
    //标签的位置
    string m_FreeSpinStartPosLab = string.Empty;
    public string V_FreeSpinStartPosLab
    {
        get { return m_FreeSpinStartPosLab; }
        set { m_FreeSpinStartPosLab = value; }
    }
    //FreeSpin选择: 类型(0次数 1金币+次数 2一次性Wild), 特效, 选择后随下次spin发送
    public int V_FreeSpinSelectType { get { return m_FreeSpinSelectType; } }
    //FreeSpin选择的特效
    int m_FreeSpinSelectEffType;
    public int V_FreeSpinSelectEffType
    {
        get { return m_FreeSpinSelectEffType; }
        set { m_FreeSpinSelectEffType = value; }
    }
    //线倍数玩法
    string m_LineMultipe = string.Empty;
    public string V_LineMultipe
    {
        get { return m_LineMultipe; }
        set { m_LineMultipe = value; }
    }

    /// <summary>
    /// The index waits in m_SendFreeSpinSelect until the next spin request sends it.
    /// </summary>
    public void SetSellectFreeSpin(int index)
    {
        m_SendFreeSpinSelect = index;
    }

    public void SetSellectBonusAndSpin(int bonus, int index)
    {
        m_SendFreeSpinSelect = index;
    }

    //转盘: 类型, 结果格, 五格奖励
    //转盘类型
    string m_TurntableType = string.Empty;
    public string V_TurntableType
    {
        get { return m_TurntableType; }
        set { m_TurntableType = value; }
    }
    //转盘结果格(没有时-1)
    int m_TurntableScattarResult = -1;
    public int V_TurntableScattarResult
    {
        get { return m_TurntableScattarResult; }
        set { m_TurntableScattarResult = value; }
    }
    //转盘五格奖励
    List<int> m_TurntableScattarList = new List<int>();
    public List<int> V_TurntableScattarList
    {
        get { return m_TurntableScattarList; }
        set { m_TurntableScattarList = value; }
    }
    //打开转盘
    bool m_IfTurntableScattar;
    public bool V_IfTurntableScattar
    {
        get { return m_IfTurntableScattar; }
        set { m_IfTurntableScattar = value; }
    }
    //钻石收集奖励
    //钻石收集条
    string m_DiamondBarName = string.Empty;
    public string V_DiamondBarName
    {
        get { return m_DiamondBarName; }
        set { m_DiamondBarName = value; }
    }
    //钻石收集奖励名
    string m_DiamondBonusName = string.Empty;
    public string V_DiamondBonusName
    {
        get { return m_DiamondBonusName; }
        set { m_DiamondBonusName = value; }
    }
    //双奖池选择
    public List<int> V_DoubleJackPotIconList { get { return m_DoubleJackPotIconList; } }
    public int V_SelectedDoubleJackPot
    {
        get { return m_SelectedDoubleJackPot; }
        set { m_SelectedDoubleJackPot = value; }
    }
    //高额下注提示不再显示
    bool m_HighRollerOnce;
    public bool HighRollerOnce
    {
        get { return m_HighRollerOnce; }
        set { m_HighRollerOnce = value; }
    }
    //收集任务: 掉落的图, 掉落, 任务完成
    //掉落的图
    string m_DropName = string.Empty;
    public string V_DropName
    {
        get { return m_DropName; }
        set { m_DropName = value; }
    }
    //收集任务掉落
    bool m_IfDropCollect;
    public bool V_IfDropCollect
    {
        get { return m_IfDropCollect; }
        set { m_IfDropCollect = value; }
    }
    //收集任务完成
    bool m_IfCollectMissionBonus;
    public bool V_IfCollectMissionBonus
    {
        get { return m_IfCollectMissionBonus; }
        set { m_IfCollectMissionBonus = value; }
    }
    //TimeBar奖励: 收集, 额外, 合计
    //TimeBar收集奖励
    long m_TimeBarBonusC;
    public long V_TimeBarBonusC
    {
        get { return m_TimeBarBonusC; }
        set { m_TimeBarBonusC = value; }
    }
    //TimeBar额外奖励
    long m_TimeBarBonusT;
    public long V_TimeBarBonusT
    {
        get { return m_TimeBarBonusT; }
        set { m_TimeBarBonusT = value; }
    }
    //TimeBar合计奖励
    long m_TimeBarBonusAll;
    public long V_TimeBarBonusAll
    {
        get { return m_TimeBarBonusAll; }
        set { m_TimeBarBonusAll = value; }
    }
    //Respin剩余次数(关卡没有Respin时为-1)
    public int V_RespinNum
    {
        // Reads -1 when the level has no respin total, but the setter always writes RespinNum.
        get { return m_NowMission.RespinAll > 0 ? m_NowMission.RespinNum : -1; }
        set { m_NowMission.RespinNum = value; }
    }
    public int V_RespinAll { get { return m_NowMission.RespinAll; } }
    //Respin标签
    string m_RespinLab = string.Empty;
    public string V_RespinLab
    {
        get { return m_RespinLab; }
        set { m_RespinLab = value; }
    }
    //全奖池: 奖励类型(""无 "0"全奖池 "1"单奖池), 中奖时的奖池值
    //全奖池奖励类型
    string m_AllJackPotBonusType = string.Empty;
    public string V_AllJackPotBonusType
    {
        get { return m_AllJackPotBonusType; }
        set { m_AllJackPotBonusType = value; }
    }
    //单奖池奖励类型
    int m_OneJackPotBonusType;
    public int V_OneJackPotBonusType
    {
        get { return m_OneJackPotBonusType; }
        set { m_OneJackPotBonusType = value; }
    }
    //单奖池奖励
    long m_OneJackPotBonusValue;
    public long V_OneJackPotBonusValue
    {
        get { return m_OneJackPotBonusValue; }
        set { m_OneJackPotBonusValue = value; }
    }
    //中奖时的奖池值
    List<long> m_JackPotOld = new List<long>();
    public List<long> V_JackPotOld
    {
        get { return m_JackPotOld; }
        set { m_JackPotOld = value; }
    }
    public bool allJackPotPlaying;
    //移动条: 进度, 奖励, 中奖图标位置, 小游戏倍数, 奖励金币/FreeSpin
    public float AllTopCollectNum { get { return m_NowMission.AllTopCollectNum; } }
    public float NowTopCollectNum { get { return m_NowMission.NowTopCollectNum; } }
    public int RewardTopCollectNum { get { return m_NowMission.RewardTopCollectNum; } }
    //移动条奖励类型
    int m_StartRewardTopCollectNum;
    public int StartRewardTopCollectNum
    {
        get { return m_StartRewardTopCollectNum; }
        set { m_StartRewardTopCollectNum = value; }
    }
    //移动条中奖
    bool m_HasTopCollect;
    public bool HasTopCollect
    {
        get { return m_HasTopCollect; }
        set { m_HasTopCollect = value; }
    }
    //移动条中奖图标位置
    string[] m_TopCollectIconPos = new string[0];
    public string[] TopCollectIconPos
    {
        get { return m_TopCollectIconPos; }
        set { m_TopCollectIconPos = value; }
    }
    //移动条小游戏倍数
    List<int> m_TopCollectMinigame = new List<int>();
    public List<int> TopCollectMinigame
    {
        get { return m_TopCollectMinigame; }
        set { m_TopCollectMinigame = value; }
    }
    //移动条奖励金币
    long m_RewardCoins;
    public long RewardCoins
    {
        get { return m_RewardCoins; }
        set { m_RewardCoins = value; }
    }
    //移动条只有金币的奖励
    long m_OnlyRewardCoins;
    public long OnlyRewardCoins
    {
        get { return m_OnlyRewardCoins; }
        set { m_OnlyRewardCoins = value; }
    }
    //移动条奖励FreeSpin次数
    int m_FreeSpinNum;
    public int FreeSpinNum
    {
        get { return m_FreeSpinNum; }
        set { m_FreeSpinNum = value; }
    }
    //移动条FreeSpin的下注
    float m_FreeSpinMult;
    public float FreeSpinMult
    {
        get { return m_FreeSpinMult; }
        set { m_FreeSpinMult = value; }
    }
    public float m_selMultLast;
    //赔率表: 各页背景, 结束页, 左右按钮(关卡资源包中的图名, 以关卡名开头)
    public class PlayerTableInfo
    {
        public string BG;
        public string End;
        public string Left;
        public string Right;
    }

    /// <summary>
    /// Builds fresh names on every read from the level name: for level "Lv1", BG is
    /// "Lv1PlayTable1,Lv1PlayTable2,Lv1PlayTable3" and End is "Lv1PlayTableEnd".
    /// </summary>
    public PlayerTableInfo V_PlayerTable
    {
        get
        {
            string name = m_NowMission.name + "PlayTable";
            PlayerTableInfo info = new PlayerTableInfo();
            info.BG = name + "1," + name + "2," + name + "3";
            info.End = name + "End";
            info.Left = name + "Left";
            info.Right = name + "Right";
            return info;
        }
    }

    //spin返回中弹窗用到的数据
    private void ReadPopupResult(XmlNode root)
    {
        string v = Attr(root, "bbw");
        // -1 when bbw is absent, so an old value never carries over.
        V_BeforeBigWinEff = v != null ? int.Parse(v) : -1;
        //转盘 turn="类型_结果_奖励,奖励,.."
        v = Attr(root, "turn");
        // Example: turn="2_3_10,20,30,40,50" gives type "2", result cell 3 and the five rewards;
        // without turn these fields keep their earlier values.
        if (v != null)
        {
            string[] t = v.Split('_');
            V_TurntableType = t[0];
            V_TurntableScattarResult = int.Parse(t[1]);
            V_TurntableScattarList = ToIntList(t[2]);
            V_IfTurntableScattar = true;
        }
        //钻石收集满 dia="收集条_收集数_奖励[_奖励名]"
        v = Attr(root, "dia");
        // Example: dia="bar_10_5000" sets m_IconFullNumOld to 10, adds 5000 to the points at once,
        // and leaves the bonus name empty.
        if (v != null)
        {
            string[] t = v.Split('_');
            V_DiamondBarName = t[0];
            m_IconFullNumOld = int.Parse(t[1]);
            m_IconColl = int.Parse(t[2]);
            V_DiamondBonusName = t.Length > 3 ? t[3] : string.Empty;
            m_IfGetDiamondBonus = true;
            m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPointOnly(m_IconColl);   //奖励记入金币(动画由关闭弹窗发)
        }
        //双奖池 djp="位置,位置"
        m_DoubleJackPotIconList.Clear();
        v = Attr(root, "djp");
        if (v != null)
        {
            m_DoubleJackPotIconList.AddRange(ToIntList(v));
        }
        //收集任务 drop="图名" cmb="1"
        v = Attr(root, "drop");
        // drop sets the name and the flag only when present; cmb is judged by presence alone.
        if (v != null)
        {
            V_DropName = v;
            V_IfDropCollect = true;
        }
        V_IfCollectMissionBonus = Attr(root, "cmb") != null;
        //TimeBar tb="收集_额外_合计"
        v = Attr(root, "tb");
        // Only the total is added to the points; the collect and extra parts are kept for display.
        if (v != null)
        {
            string[] t = v.Split('_');
            V_TimeBarBonusC = long.Parse(t[0]);
            V_TimeBarBonusT = long.Parse(t[1]);
            V_TimeBarBonusAll = long.Parse(t[2]);
            m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPointOnly(V_TimeBarBonusAll);   //奖励记入金币(动画由弹窗发)
        }
        //Respin respin="剩余次数_总次数"(触发的一次也算在总次数中), 没有时不在Respin中
        v = Attr(root, "respin");
        // Example: respin="2_3" sets RespinNum 2 and RespinAll 3; when absent, V_Respin is "" and
        // V_IfRespin false, and the mission counts are left unchanged.
        if (v == null)
        {
            v = string.Empty;
        }
        V_Respin = v;
        V_IfRespin = V_Respin != string.Empty;
        if (V_IfRespin)
        {
            V_RespinNum = int.Parse(V_Respin.Split('_')[0]);
            m_NowMission.RespinAll = int.Parse(V_Respin.Split('_')[1]);
        }
        //全奖池 ajp="类型_奖励_奖励类型_钻石,钻石,..[_单奖池类型_单奖池奖励]"
        v = Attr(root, "ajp");
        // V_JackPotOld gets a copy of the pool values as they were before this win, taken before
        // the mission fields below change.
        if (v != null)
        {
            string[] t = v.Split('_');
            V_JackPotOld = new List<long>(m_NowMission.AllJackPot);
            m_NowMission.AllJackPotType = int.Parse(t[0]);
            m_NowMission.AllJackPotBonus = long.Parse(t[1]);
            V_AllJackPotBonusType = t[2];
            // An empty t[3] gives an empty list instead of calling ToIntList on "", which would
            // throw.
            m_NowMission.AllJackPotDia = t[3] == string.Empty ? new List<int>() : ToIntList(t[3]);
            // Both single-pool parts need six pieces in all; with five they default to 0.
            V_OneJackPotBonusType = t.Length > 5 ? int.Parse(t[4]) : 0;
            V_OneJackPotBonusValue = t.Length > 5 ? long.Parse(t[5]) : 0;
            allJackPotPlaying = true;
            m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPointOnly(m_NowMission.AllJackPotBonus);   //奖励记入金币(动画由弹窗发)
        }
        //移动条 top="进度_奖励格_奖励类型_位置,位置_金币_FreeSpin_小游戏倍数,..[_FreeSpin的下注]"
        v = Attr(root, "top");
        // Example: top="0.5_2_1_3,8_1000_0_" gives progress 0.5, reward cell 2, type 1, positions
        // "3" and "8", 1000 coins, 0 free spins, an empty minigame list and FreeSpinMult 0.
        if (v != null)
        {
            string[] t = v.Split('_');
            // InvariantCulture keeps "0.5" parsing as one half on every device locale.
            m_NowMission.NowTopCollectNum = float.Parse(t[0], CultureInfo.InvariantCulture);
            m_NowMission.RewardTopCollectNum = int.Parse(t[1]);
            StartRewardTopCollectNum = int.Parse(t[2]);
            TopCollectIconPos = t[3].Split(',');
            // RewardCoins and OnlyRewardCoins start equal here.
            RewardCoins = OnlyRewardCoins = long.Parse(t[4]);
            FreeSpinNum = int.Parse(t[5]);
            TopCollectMinigame = t[6] == string.Empty ? new List<int>() : ToIntList(t[6]);
            FreeSpinMult = t.Length > 7 ? float.Parse(t[7], CultureInfo.InvariantCulture) : 0;
            HasTopCollect = true;
        }
        //FreeSpin选择 sel="类型_特效_序号,..._次数,..._金币,..."
        v = Attr(root, "sel");
        // Example: sel="0_1_0,1,2_5,10,15_0,0,0" gives type 0, effect 1, indexes 0,1,2, counts
        // 5,10,15 and bonuses 0,0,0.
        if (v != null)
        {
            string[] t = v.Split('_');
            m_FreeSpinSelectType = int.Parse(t[0]);
            V_FreeSpinSelectEffType = int.Parse(t[1]);
            m_NowMission.m_SellectFreeSpinIndexOne = ToIntList(t[2]);
            m_NowMission.m_SellectFreeSpinNumOne = ToIntList(t[3]);
            List<long> bonus = new List<long>();
            // Bonuses are parsed as long, unlike the int lists above, and an empty t[4] throws.
            foreach (string num in t[4].Split(','))
            {
                bonus.Add(long.Parse(num));
            }
            m_NowMission.m_SellectFreeSpinBonusOne = bonus;
            m_IsSellectFreeSpin = true;
        }
        //升级开放的新关卡 open="关卡名"
        v = Attr(root, "open");
        // Always assigned, so a spin without open clears V_LvUpOpenMission to empty.
        if (v == null)
        {
            v = string.Empty;
        }
        m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission = v;
    }

    /// <summary>
    /// Returns null, not empty, for a missing attribute; each caller picks its own default.
    /// </summary>
    private static string Attr(XmlNode node, string name)
    {
        return node.Attributes[name] == null ? null : node.Attributes[name].Value;
    }

    //以,分隔的整数
    private static List<int> ToIntList(string text)
    {
        // An empty string or a trailing comma makes int.Parse throw, so callers test for "" first,
        // as with t[3] in ajp.
        List<int> list = new List<int>();
        foreach (string num in text.Split(','))
        {
            list.Add(int.Parse(num));
        }
        return list;
    }
    #endregion

    #region 道具与通用弹窗
    //转动得到的道具(1001=wild 1002=double), 数量, 是否道具引导
    //得到的道具类型
    int m_AddPropType;
    public int V_AddPropType
    {
        get { return m_AddPropType; }
        set { m_AddPropType = value; }
    }
    //得到的道具数量
    int m_AddPropValue;
    public int V_AddPropValue
    {
        get { return m_AddPropValue; }
        set { m_AddPropValue = value; }
    }
    //道具引导
    bool m_IfGuidProp;
    public bool V_IfGuidProp
    {
        get { return m_IfGuidProp; }
        set { m_IfGuidProp = value; }
    }
    //spin返回中通用弹窗的数据: 评价金币 rate, 随机活动 ract, 每日任务 task, 升级 lvup(道具 prop="类型_数量[_1为道具引导]")
    private void ReadCommonPopup(XmlNode root)
    {
        // The rate reward is set only when the attribute is present.
        string v = Attr(root, "rate");
        if (v != null)
        {
            m_ControlMgr.m_DBMgr.m_SettingDB.V_RateCoins = int.Parse(v);
        }
        //新的随机活动显示一次
        v = Attr(root, "ract");
        // A new activity type also resets the show-once flag to true.
        if (v != null)
        {
            M_RandomActivityType = v;
            RandomActivityOnce = true;
        }
        //每日任务完成时奖励记入金币(动画由弹窗发)
        v = Attr(root, "task");
        if (v != null)
        {
            // DailyBar_CallBack runs first, so m_DailyBarBonusAll holds this task's reward before
            // it is added.
            DailyBar_CallBack(v);
            m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPointOnly(m_DailyBarBonusAll);
        }
        // lvup is a sibling of result under root, reached through "../"; without it the prop popup
        // fields keep their earlier values.
        XmlNode lvup = root.SelectSingleNode("../lvup");
        if (lvup == null)
        {
            return;
        }
        m_ControlMgr.m_DBMgr.m_LvDB.LvUp_CallBack(lvup);
        v = Attr(lvup, "prop");
        if (v != null)
        {
            // Example: prop="1001_2_1" gives type 1001, 2 items and the guide on; "1001_2" leaves
            // the guide off.
            V_AddPropType = int.Parse(v.Split('_')[0]);
            V_AddPropValue = int.Parse(v.Split('_')[1]);
            V_IfGuidProp = v.Split('_').Length > 2 && v.Split('_')[2] == "1";
            V_IfStartAddProp = true;
        }
    }
    #endregion
}
