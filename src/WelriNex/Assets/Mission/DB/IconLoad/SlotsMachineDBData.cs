using System;
using System.Collections.Generic;
using System.Xml;

/*
 * 槽机数据库: 字段, 关卡初始化, 下注计算, Spin结果解析
 */
public partial class SlotsMachineDB
{
    //长图标: 一列中显示的三个图标(上中下)
    public class LongIconInfo
    {
        public string[] show;
    }

    #region 字段
    XmlDocument m_xmlDoc = new XmlDocument();
    MissionDB.MissionInfo m_NowMission;
    //面板
    EM_SlotPanelType m_SlotPanel;
    List<int> m_IconEachRow = new List<int>();
    //每列图标数
    public List<int> V_IconEachRow
    {
        get { return m_IconEachRow; }
    }

    int m_RowCount;
    int m_IconInRowCount;
    List<int> m_iconStyle = new List<int>();
    List<int> m_slotsIcon = new List<int>();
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
    public float m_selMult;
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
    List<string[]> m_winLine = new List<string[]>();
    List<string[]> m_winLineBonus = new List<string[]>();
    List<string[]> m_speLine = new List<string[]>();
    float m_IconBonus;
    int m_Multiply;
    int m_MutliWild;
    int m_MutliHighValue;
    //排行榜
    int m_IfFirstTop;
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
    bool m_InFreeSpin;
    bool m_SpinInFreeSpin;
    bool m_IsEndFreeSpin;
    bool m_IsEndFreeSpin2;
    bool m_Speconce;
    bool m_IsStartFreeSpin;
    int m_FreeEndAllNum;
    float m_FreeEndWin;
    int m_FreeSpinSelectType;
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
        m_NowMission = mission;
        m_SlotPanel = EM_SlotPanelType.FiveToThree;
        foreach (string st in mission.SlotsType)
        {
            if (Enum.IsDefined(typeof(EM_SlotPanelType), st))
            {
                m_SlotPanel = (EM_SlotPanelType)Enum.Parse(typeof(EM_SlotPanelType), st);
            }
        }
        InitSlotsStyle(mission);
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
        m_RowCount = m_IconEachRow.Count;
        m_IconInRowCount = 0;
        foreach (int num in m_IconEachRow)
        {
            m_IconInRowCount = Math.Max(m_IconInRowCount, num);
        }
        m_iconStyle.Clear();
        foreach (string id in mission.icon.Split(','))
        {
            m_iconStyle.Add(int.Parse(id));
        }
        //三三三: 中间三列拼成一张大图(9格连号), 56/59/62为三张大图, show[2]为左下格
        m_CanShowLongIcon.Clear();
        if (m_SlotPanel == EM_SlotPanelType.ThreeThreeThree)
        {
            for (int i = 0; i < 3; i++)
            {
                int first = 56 + i * 9;
                m_CanShowLongIcon.Add(56 + i * 3, new LongIconInfo { show = new string[] { (first + 2).ToString(), (first + 1).ToString(), first.ToString() } });
            }
        }
        m_ruleNum = mission.OpenRule;
        F_SetPlayerBet(mission.LastUseBet);
        InitSlotsLine();
        m_slotsIcon.Clear();
        for (int row = 0; row < m_RowCount; row++)
        {
            for (int pos = 0; pos < m_IconEachRow[row]; pos++)
            {
                m_slotsIcon.Add(RandSlotsIcon2(row, pos));
            }
        }
        m_InFreeSpin = mission.FreeTime > 0;
    }

    /// <summary>
    /// 图标位置所在的列
    /// </summary>
    public int F_GetRowNum(int position)
    {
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
            string[] t = st.Split(new char[] { '_' }, 2);
            m_SlotsStyle[t[0]] = t[t.Length - 1];
        }
        V_BoxAnimType = int.Parse(SlotsStyle("BoxAnimType", "0"));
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
        OnceJackPotBarOpen = (EM_OnceJackPotOpenType)int.Parse(SlotsStyle("OnceJackPotBarOpen", "0"));
        V_SlotIcon.Clear();
        if (SlotsStyle("SlotIcon") != string.Empty)
        {
            V_SlotIcon.AddRange(SlotsStyle("SlotIcon").Split('_'));
        }
        V_ALLjackPotName = mission.AllJackPot.Count > 0 ? "ALLjackPot" : string.Empty;
        V_OneJackPotName = mission.OneJackPotAll > 0 ? "OneJackPot" : string.Empty;
        CollectTitle = (EM_CollectTitle)mission.CollectSprite;
    }

    //st中这个名字的值, 没有时为none
    private string SlotsStyle(string name, string none = "")
    {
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
        m_xmlDoc.XmlResolver = null;
        m_xmlDoc.LoadXml(xml);
        XmlNode root = m_xmlDoc.SelectSingleNode("root/result");
        m_IsMoneyNotCanSpin = root == null;
        if (root != null)
        {
            m_slotsIcon.Clear();
            foreach (string icon in root.Attributes["icons"].Value.Split(','))
            {
                m_slotsIcon.Add(int.Parse(icon));
            }
            for (int i = 0; i < m_slotsIcon.Count; i++)
            {
                CheckAddIcon(i);
            }
            OutTheSlotsIconData();
            AddLines(m_winLine, root.Attributes["line"].Value);
            AddLines(m_speLine, root.Attributes["special"].Value);
            m_lastWin = long.Parse(root.Attributes["win"].Value);
            if (m_winLine.Count > 0)
            {
                m_SlotsResult = m_speLine.Count > 0 ? EM_RewardStyle.goldAndSpecial : (m_winLine.Count > 1 ? EM_RewardStyle.multiGoldReward : EM_RewardStyle.goldReward);
            }
            else
            {
                m_SlotsResult = m_speLine.Count > 0 ? EM_RewardStyle.SpecialReward : EM_RewardStyle.noReward;
            }
            m_NowMission.RewardPool = long.Parse(root.Attributes["plg"].Value);
            //FreeSpin
            m_SpinInFreeSpin = m_NowMission.FreeTime > 0;
            if (root.Attributes["free"] != null)
            {
                m_NowMission.FreeTime = int.Parse(root.Attributes["free"].Value);
            }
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
                m_NowMission.FreeAll += m_FreeNewNum;
            }
            if (m_SpinInFreeSpin)
            {
                m_NowMission.FreeBonusAll += m_lastWin;
            }
            m_IsEndFreeSpin = m_SpinInFreeSpin && m_NowMission.FreeTime == 0;
            if (m_IsEndFreeSpin)
            {
                m_FreeEndAllNum = m_NowMission.FreeAll;
                m_FreeEndWin = m_NowMission.FreeBonusAll;
            }
            m_InFreeSpin = m_NowMission.FreeTime > 0;
            m_IsStartMiniGame = root.Attributes["game"] != null;
            ReadSpinEffect(root);
            SpinExtra_CallBack(root);
            ReadPopupResult(root);
            ReadCommonPopup(root);
            m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPoint(m_lastWin);
        }
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.slotsResultOk, null, null);
    }

    //以|分隔的中奖信息
    private void AddLines(List<string[]> lines, string str)
    {
        foreach (string line in str.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
        {
            lines.Add(line.Split(','));
        }
    }
    #endregion

    #region 老虎机界面用到的数据
    //面板与图标
    public int V_AllIconCount { get { return m_slotsIcon.Count; } }
    public int V_BoxAnimType { get; set; }
    public string V_New256 { get; set; } = string.Empty;
    public void F_SetIconIntByIndex(int index, int icon)
    {
        m_slotsIcon[index] = icon;
    }

    //关卡声音(资源包中的名字, 空为没有)与中奖声音时长
    public string V_BGSound { get; set; } = string.Empty;
    public string V_BGFreeSound { get; set; } = string.Empty;
    public string V_BGAndSpinMusic { get; set; } = string.Empty;
    public string V_NoBonus { get; set; } = string.Empty;
    public string V_NoWin { get; set; } = string.Empty;
    public long V_TinyWinTime { get; set; }
    public long V_SmallWinTime { get; set; }
    public long V_MidWinTime { get; set; }
    //中奖线: 线号,图标,个数,赢钱[,位置_位置]
    public string F_GetLineIdListByIndex(int index)
    {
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
    public string V_ALLTopCollectName { get; set; } = string.Empty;
    public string V_ALLjackPotName { get; set; } = string.Empty;
    public string V_OneJackPotName { get; set; } = string.Empty;
    public bool V_IfOneJackPotCollect { get; set; }
    public bool V_IfOneJackPotBonus { get; set; }
    public EM_CollectTitle CollectTitle { get; set; }
    public EM_OnceJackPotOpenType OnceJackPotBarOpen { get; set; }
    public bool m_hasCollectSprite;
    public bool m_hasOnceJackPotCollect;
    public bool jackPotCollectFlag;
    public string M_RandomActivityType { get; set; } = string.Empty;
    public bool RandomActivityOnce { get; set; } = true;
    public string V_Respin { get; set; } = string.Empty;
    public bool V_IfRespin { get; set; }
    public string V_HotSymbol { get; set; } = string.Empty;
    public bool V_IfHotSymbolOnce { get; set; }
    public string V_CompassWild { get; set; } = string.Empty;
    public bool V_IfCompassWild { get; set; }
    public string V_NtoNWild { get; set; } = string.Empty;
    public bool V_IfNtoNWild { get; set; }
    public string V_MiddleBigIcon { get; set; } = string.Empty;
    public bool V_IfMiddleBigIcon { get; set; }
    public string V_Reveal { get; set; } = string.Empty;
    public bool V_IfReveal { get; set; }
    public string V_PositionBonus { get; set; } = string.Empty;
    public bool V_IfPositionBonusOnce { get; set; }
    public bool V_DragonsValue { get; set; }
    public bool V_IsNeedChangeWild { get; set; }
    public bool V_IsNeedChangeWild2 { get; set; }
    public bool V_IsNeedBigRankWild { get; set; }
    public bool V_PlayCombMovie { get; set; }
    public int V_BigIconVideo { get; set; }
    public EM_BigAdminType V_BigIconAdminType { get; set; }
    public EM_IconBlockType V_IconBlock { get; set; }
    public string V_StandWildPos { get; set; } = string.Empty;
    public string V_StartStandWildPos { get; set; } = string.Empty;
    public string V_FreeSpinAniPos { get; set; } = string.Empty;
    public string V_FreeSpinTurn { get; set; } = string.Empty;
    public bool V_IfTurntableFreeSpin { get; set; }
    public bool V_IfStartAddProp { get; set; }
    //每日任务完成的奖励
    public long V_DailyBarBonusAll
    {
        get { return m_DailyBarBonusAll; }
        set { m_DailyBarBonusAll = (int)value; }
    }

    public string V_SpecShowImg { get; set; } = string.Empty;
    public string V_MiniGameNameEffOnce { get; set; } = string.Empty;
    public string V_Mulitiply { get; set; } = string.Empty;
    public string V_SpinBonus { get; set; } = string.Empty;
    //奖池: 本次Spin中了奖池
    public bool V_JackPotValue { get; set; }
    //道具: Wild道具变成Wild的位置, 金币翻倍
    List<int> m_UseWildResult = new List<int>();
    public List<int> V_UseWildResult { get { return m_UseWildResult; } }
    public bool V_IfWildProp { get; set; }
    public int V_UseDoubleCoinResult { get; set; }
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
        V_JackPotValue = root.Attributes["jp"] != null;
        m_IfDoubleGame = root.Attributes["double"] != null;
        m_UseWildResult.Clear();
        if (root.Attributes["wild"] != null)
        {
            foreach (string pos in root.Attributes["wild"].Value.Split('_'))
            {
                m_UseWildResult.Add(int.Parse(pos));
            }
        }
        V_IfWildProp = m_UseWildResult.Count > 0;
        V_UseDoubleCoinResult = root.Attributes["dc"] != null ? int.Parse(root.Attributes["dc"].Value) : 0;
        //进入排行榜 rank="1,2,3": 大奖, 等级, FreeSpin(AddRank的类型)
        List<string> rank = new List<string>((Attr(root, "rank") ?? string.Empty).Split(','));
        m_IfTopBigWin = rank.Contains("1");
        m_IfTopLevel = rank.Contains("2");
        m_IfTopFreeSpin = rank.Contains("3");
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
        List<string> fx = new List<string>((Attr(root, "fx") ?? string.Empty).Split(','));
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
        string[] t = (Attr(root, "it") ?? "0_0").Split('_');
        V_BigIconAdminType = (EM_BigAdminType)int.Parse(t[0]);
        V_IconBlock = (EM_IconBlockType)int.Parse(t[1]);
        //没有开始画面时全为空
        t = (Attr(root, "fss") ?? "_______").Split('_');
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
    public List<string> V_SlotIcon { get; } = new List<string>();
    public List<int> V_SlotsIconNumLow { get { return m_SlotsIconNumLow; } }
    public List<int> V_SlotsIconNumHigh { get { return m_SlotsIconNumHigh; } }
    public Dictionary<int, int> V_AddIconDList { get { return m_AddIconDList; } }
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
    public int V_BeforeBigWinEff { get; set; } = -1;
    public bool m_BigWinShow;
    //FreeSpin开始画面(关卡资源中的特效与图)
    public string V_FreeSpinResNameEffOnce { get; set; } = string.Empty;
    public string V_FreeSpinResNameEffOnceOld { get; set; } = string.Empty;
    public string V_FreeSpinRetrigger { get; set; } = string.Empty;
    public string V_FreeSpinRetriggerNum { get; set; } = string.Empty;
    public string V_FreeSpinStartBg { get; set; } = string.Empty;
    public string V_FreeSpinStartPosNum { get; set; } = string.Empty;
    public string V_FreeSpinStartPosButton { get; set; } = string.Empty;
    public string V_FreeSpinStartPosLab { get; set; } = string.Empty;
    //FreeSpin选择: 类型(0次数 1金币+次数 2一次性Wild), 特效, 选择后随下次spin发送
    public int V_FreeSpinSelectType { get { return m_FreeSpinSelectType; } }
    public int V_FreeSpinSelectEffType { get; set; }
    public string V_LineMultipe { get; set; } = string.Empty;
    public void SetSellectFreeSpin(int index)
    {
        m_SendFreeSpinSelect = index;
    }

    public void SetSellectBonusAndSpin(int bonus, int index)
    {
        m_SendFreeSpinSelect = index;
    }

    //转盘: 类型, 结果格, 五格奖励
    public string V_TurntableType { get; set; } = string.Empty;
    public int V_TurntableScattarResult { get; set; } = -1;
    public List<int> V_TurntableScattarList { get; set; } = new List<int>();
    public bool V_IfTurntableScattar { get; set; }
    //钻石收集奖励
    public string V_DiamondBarName { get; set; } = string.Empty;
    public string V_DiamondBonusName { get; set; } = string.Empty;
    //双奖池选择
    public List<int> V_DoubleJackPotIconList { get { return m_DoubleJackPotIconList; } }
    public int V_SelectedDoubleJackPot { get { return m_SelectedDoubleJackPot; } set { m_SelectedDoubleJackPot = value; } }
    //高额下注提示不再显示
    public bool HighRollerOnce { get; set; }
    //收集任务: 掉落的图, 掉落, 任务完成
    public string V_DropName { get; set; } = string.Empty;
    public bool V_IfDropCollect { get; set; }
    public bool V_IfCollectMissionBonus { get; set; }
    //TimeBar奖励: 收集, 额外, 合计
    public long V_TimeBarBonusC { get; set; }
    public long V_TimeBarBonusT { get; set; }
    public long V_TimeBarBonusAll { get; set; }
    //Respin剩余次数(关卡没有Respin时为-1)
    public int V_RespinNum { get { return m_NowMission.RespinAll > 0 ? m_NowMission.RespinNum : -1; } set { m_NowMission.RespinNum = value; } }
    public int V_RespinAll { get { return m_NowMission.RespinAll; } }
    public string V_RespinLab { get; set; } = string.Empty;
    //全奖池: 奖励类型(""无 "0"全奖池 "1"单奖池), 中奖时的奖池值
    public string V_AllJackPotBonusType { get; set; } = string.Empty;
    public int V_OneJackPotBonusType { get; set; }
    public long V_OneJackPotBonusValue { get; set; }
    public List<long> V_JackPotOld { get; set; } = new List<long>();
    public bool allJackPotPlaying;
    //移动条: 进度, 奖励, 中奖图标位置, 小游戏倍数, 奖励金币/FreeSpin
    public float AllTopCollectNum { get { return m_NowMission.AllTopCollectNum; } }
    public float NowTopCollectNum { get { return m_NowMission.NowTopCollectNum; } }
    public int RewardTopCollectNum { get { return m_NowMission.RewardTopCollectNum; } }
    public int StartRewardTopCollectNum { get; set; }
    public bool HasTopCollect { get; set; }
    public string[] TopCollectIconPos { get; set; } = new string[0];
    public List<int> TopCollectMinigame { get; set; } = new List<int>();
    public long RewardCoins { get; set; }
    public long OnlyRewardCoins { get; set; }
    public int FreeSpinNum { get; set; }
    public float FreeSpinMult { get; set; }
    public float m_selMultLast;
    //赔率表: 各页背景, 结束页, 左右按钮(关卡资源包中的图名, 以关卡名开头)
    public class PlayerTableInfo
    {
        public string BG;
        public string End;
        public string Left;
        public string Right;
    }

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
        string v;
        V_BeforeBigWinEff = (v = Attr(root, "bbw")) != null ? int.Parse(v) : -1;
        //转盘 turn="类型_结果_奖励,奖励,.."
        if ((v = Attr(root, "turn")) != null)
        {
            string[] t = v.Split('_');
            V_TurntableType = t[0];
            V_TurntableScattarResult = int.Parse(t[1]);
            V_TurntableScattarList = new List<string>(t[2].Split(',')).ConvertAll(int.Parse);
            V_IfTurntableScattar = true;
        }
        //钻石收集满 dia="收集条_收集数_奖励[_奖励名]"
        if ((v = Attr(root, "dia")) != null)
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
        if ((v = Attr(root, "djp")) != null)
        {
            m_DoubleJackPotIconList.AddRange(new List<string>(v.Split(',')).ConvertAll(int.Parse));
        }
        //收集任务 drop="图名" cmb="1"
        if ((v = Attr(root, "drop")) != null)
        {
            V_DropName = v;
            V_IfDropCollect = true;
        }
        V_IfCollectMissionBonus = Attr(root, "cmb") != null;
        //TimeBar tb="收集_额外_合计"
        if ((v = Attr(root, "tb")) != null)
        {
            string[] t = v.Split('_');
            V_TimeBarBonusC = long.Parse(t[0]);
            V_TimeBarBonusT = long.Parse(t[1]);
            V_TimeBarBonusAll = long.Parse(t[2]);
            m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPointOnly(V_TimeBarBonusAll);   //奖励记入金币(动画由弹窗发)
        }
        //Respin respin="剩余次数_总次数"(触发的一次也算在总次数中), 没有时不在Respin中
        V_Respin = Attr(root, "respin") ?? string.Empty;
        V_IfRespin = V_Respin != string.Empty;
        if (V_IfRespin)
        {
            V_RespinNum = int.Parse(V_Respin.Split('_')[0]);
            m_NowMission.RespinAll = int.Parse(V_Respin.Split('_')[1]);
        }
        //全奖池 ajp="类型_奖励_奖励类型_钻石,钻石,..[_单奖池类型_单奖池奖励]"
        if ((v = Attr(root, "ajp")) != null)
        {
            string[] t = v.Split('_');
            V_JackPotOld = new List<long>(m_NowMission.AllJackPot);
            m_NowMission.AllJackPotType = int.Parse(t[0]);
            m_NowMission.AllJackPotBonus = long.Parse(t[1]);
            V_AllJackPotBonusType = t[2];
            m_NowMission.AllJackPotDia = t[3] == string.Empty ? new List<int>() : new List<string>(t[3].Split(',')).ConvertAll(int.Parse);
            V_OneJackPotBonusType = t.Length > 5 ? int.Parse(t[4]) : 0;
            V_OneJackPotBonusValue = t.Length > 5 ? long.Parse(t[5]) : 0;
            allJackPotPlaying = true;
            m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPointOnly(m_NowMission.AllJackPotBonus);   //奖励记入金币(动画由弹窗发)
        }
        //移动条 top="进度_奖励格_奖励类型_位置,位置_金币_FreeSpin_小游戏倍数,..[_FreeSpin的下注]"
        if ((v = Attr(root, "top")) != null)
        {
            string[] t = v.Split('_');
            m_NowMission.NowTopCollectNum = float.Parse(t[0]);
            m_NowMission.RewardTopCollectNum = int.Parse(t[1]);
            StartRewardTopCollectNum = int.Parse(t[2]);
            TopCollectIconPos = t[3].Split(',');
            RewardCoins = OnlyRewardCoins = long.Parse(t[4]);
            FreeSpinNum = int.Parse(t[5]);
            TopCollectMinigame = t[6] == string.Empty ? new List<int>() : new List<string>(t[6].Split(',')).ConvertAll(int.Parse);
            FreeSpinMult = t.Length > 7 ? float.Parse(t[7]) : 0;
            HasTopCollect = true;
        }
        //FreeSpin选择 sel="类型_特效_序号,..._次数,..._金币,..."
        if ((v = Attr(root, "sel")) != null)
        {
            string[] t = v.Split('_');
            m_FreeSpinSelectType = int.Parse(t[0]);
            V_FreeSpinSelectEffType = int.Parse(t[1]);
            m_NowMission.m_SellectFreeSpinIndexOne = new List<string>(t[2].Split(',')).ConvertAll(int.Parse);
            m_NowMission.m_SellectFreeSpinNumOne = new List<string>(t[3].Split(',')).ConvertAll(int.Parse);
            m_NowMission.m_SellectFreeSpinBonusOne = new List<string>(t[4].Split(',')).ConvertAll(long.Parse);
            m_IsSellectFreeSpin = true;
        }
        //升级开放的新关卡 open="关卡名"
        m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission = Attr(root, "open") ?? string.Empty;
    }

    private static string Attr(XmlNode node, string name)
    {
        return node.Attributes[name] == null ? null : node.Attributes[name].Value;
    }
    #endregion

    #region 道具与通用弹窗
    //转动得到的道具(1001=wild 1002=double), 数量, 是否道具引导
    public int V_AddPropType { get; set; }
    public int V_AddPropValue { get; set; }
    public bool V_IfGuidProp { get; set; }
    //spin返回中通用弹窗的数据: 评价金币 rate, 随机活动 ract, 每日任务 task, 升级 lvup(道具 prop="类型_数量[_1为道具引导]")
    private void ReadCommonPopup(XmlNode root)
    {
        string v;
        if ((v = Attr(root, "rate")) != null) m_ControlMgr.m_DBMgr.m_SettingDB.V_RateCoins = int.Parse(v);
        //新的随机活动显示一次
        if ((v = Attr(root, "ract")) != null)
        {
            M_RandomActivityType = v;
            RandomActivityOnce = true;
        }
        //每日任务完成时奖励记入金币(动画由弹窗发)
        if ((v = Attr(root, "task")) != null)
        {
            DailyBar_CallBack(v);
            m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPointOnly(m_DailyBarBonusAll);
        }
        XmlNode lvup = root.SelectSingleNode("../lvup");
        if (lvup == null) return;
        m_ControlMgr.m_DBMgr.m_LvDB.LvUp_CallBack(lvup);
        if ((v = Attr(lvup, "prop")) != null)
        {
            V_AddPropType = int.Parse(v.Split('_')[0]);
            V_AddPropValue = int.Parse(v.Split('_')[1]);
            V_IfGuidProp = v.Split('_').Length > 2 && v.Split('_')[2] == "1";
            V_IfStartAddProp = true;
        }
    }
    #endregion
}
