using System;
using System.Collections.Generic;
using System.Linq;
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
    float m_selMult;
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
        m_IconInRowCount = m_IconEachRow.Max();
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

    #region 下注
    /// <summary>
    /// 计算本次消费: 每线下注*线数
    /// </summary>
    public void costNeedUseInfo()
    {
        m_cost = (long)(m_selMult * m_lineNum);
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
                m_NowMission.FreeAll = 0;
                m_NowMission.FreeBonusAll = 0;
            }
            m_InFreeSpin = m_NowMission.FreeTime > 0;
            m_IsStartMiniGame = root.Attributes["game"] != null;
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

    #region Common pop-ups list
    //随机活动: 类型, 每局只显示一次
    public string M_RandomActivityType = string.Empty;
    public bool RandomActivityOnce = true;
    //每日累计奖励
    public long V_DailyBarBonusAll { get; set; }
    //转动得到的道具(1001=wild 1002=double), 数量, 是否道具引导
    public int V_AddPropType { get; set; }
    public int V_AddPropValue { get; set; }
    public bool V_IfGuidProp { get; set; }
    #endregion
}
