/*
 * Holds the slot machine's per-spin state and exposes most of it through plain properties, a few
 * of which clear a flag when read. It also adjusts the line count and bet, draws random icon ids
 * for reel cells, and sends spin, double-game and time-bar requests whose XML replies are parsed
 * by callbacks into fields. The panel is one flat list, m_slotsIcon. Its cells are grouped by the
 * per-row counts in m_IconEachRow, and F_GetSlotsRowInfo, GetDepth and CheckAddIcon all find a
 * cell by summing those counts. All callbacks reuse the one m_xmlDoc, and requests read m_lineNum,
 * m_selMult and m_NowMission.Id at send time, so bet and line setters must run before
 * F_RandFromServer.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public partial class SlotsMachineDB : DataBase 
{
    //*********************************Property***********************************
    /// <summary>
    /// 钱不够直接退出游戏
    /// </summary>
    public bool V_MoneyNotEnough
    {
        get
        {
            return this.m_MoneyNotEnough;
        }
        set
        {
            this.m_MoneyNotEnough = value;
        }
    }
    /// <summary>
    /// 免费送玩重开的判断
    /// </summary>
    public bool V_SendCoinWithoutBuy
    {
        get
        {
            return this.m_SendCoinWithoutBuy;
        }
        set
        {
            this.m_SendCoinWithoutBuy = value;
        }
    }
    /// <summary>
    /// 下注金额
    /// </summary>
    public float V_SelMult 
    {
        get 
        {
            return this.m_selMult; 
        } 
    }
    /// <summary>
    /// 获取现在玩的消费金额
    /// </summary>
    public long V_PlayCost
    {
        get
        {
            return this.m_cost;
        }
    }
    /// <summary>
    /// 最近一次赢取得到金额
    /// </summary>
    public long V_LastWin
    {
        get 
        { 
            return this.m_lastWin; 
        }
        set 
        {
            this.m_lastWin = value;
        }
    }
    /// <summary>
    /// 选择线数
    /// </summary>
    public int V_SelectRuleNum
    {
        get
        {
            return this.m_lineNum;
        }
    }
    /// <summary>
    /// 赢取图标的数量
    /// </summary>
    public int V_WinRuleNum
    {
        get
        {
            // Counts the entries in m_winLine, so it reflects whatever the last result left in
            // that list.
            return this.m_winLine.Count;
        }
    }
    /// <summary>
    /// 赢取图标的数量
    /// </summary>
    public int V_WinRuleBonus
    {
        get
        {
            // Counts m_winLineBonus, the list separate from m_winLine, despite the shared summary
            // text above.
            return this.m_winLineBonus.Count;
        }
    }
    /// <summary>
    /// 最近一次Spin的赢钱类型
    /// </summary>
    public EM_RewardStyle V_RewardStyle
    {
        get
        {
            return this.m_SlotsResult;
        }
        set
        {
            this.m_SlotsResult = value;
        }
    }
    /// <summary>
    /// 排行榜第一名排序
    /// </summary>
    public int V_IfFirstTop
    {
        get
        {
            return this.m_IfFirstTop;
        }
        set
        {
            this.m_IfFirstTop = value;
        }
    }
    /// <summary>
    /// 进入FreeSpin荣耀
    /// </summary>
    public bool V_IfTopFreeSpin
    {
        get
        {
            return this.m_IfTopFreeSpin;
        }
        set
        {
            this.m_IfTopFreeSpin = value;
        }
    }
    /// <summary>
    /// 翻倍游戏是否获得奖励
    /// </summary>
    public bool V_DoubleGameResult
    {
        get
        {
            return this.m_DoubleGameResult;
        }
        set
        {
            this.m_DoubleGameResult = value;
        }
    }
    /// <summary>
    /// 翻倍游戏获得的第二个结果
    /// </summary>
    public int V_DoubleGameResult2
    {
        get
        {
            return this.m_DoubleGameResult2;
        }
        set
        {
            this.m_DoubleGameResult2 = value;
        }
    }
    /// <summary>
    /// Top榜FiveKind排名
    /// </summary>
    public bool V_IfTopFiveOfAKind
    {
        get
        {
            return this.m_IfTopFiveOfAKind;
        }
        set
        {
            this.m_IfTopFiveOfAKind = value;
        }
    }
    /// <summary>
    /// Top榜Win排名
    /// </summary>
    public bool V_IfTopBigWin
    {
        get
        {
            return this.m_IfTopBigWin;
        }
        set
        {
            this.m_IfTopBigWin = value;
        }
    }
    /// <summary>
    /// 翻倍游戏开启
    /// </summary>
    public bool V_IfDoubleGame
    {
        get
        {
            return this.m_IfDoubleGame;
        }
        set
        {
            this.m_IfDoubleGame = value;
        }
    }
    /// <summary>
    /// 翻倍游戏历史结果
    /// </summary>
    public List<int> V_DoubleGameOld
    {
        get
        {
            // Hands out the list field itself, not a copy, so a caller that edits it edits this
            // object's list; the setter swaps in a new reference.
            return this.m_DoubleGameOld;
        }
        set
        {
            this.m_DoubleGameOld = value;
        }
    }
    /// <summary>
    /// FreeSpin表情102和103
    /// </summary>
    public bool V_IfFreeSpinTurn
    {
        get
        {
            return this.m_IfFreeSpinTurn;
        }
        set
        {
            this.m_IfFreeSpinTurn = value;
        }
    }
    /// <summary>
    /// FreeSpin表情102和103次数
    /// </summary>
    public int V_FreeSpinTurnTime
    {
        get
        {
            return this.m_FreeSpinTurnTime;
        }
        set
        {
            this.m_FreeSpinTurnTime = value;
        }
    }
    /// <summary>
    /// FreeSpin表情102和103历史结果
    /// </summary>
    public List<int> V_FreeSpinTurnTimes
    {
        get
        {
            return this.m_FreeSpinTurnTimes;
        }
        set
        {
            this.m_FreeSpinTurnTimes = value;
        }
    }
    /// <summary>
    /// FreeSpin表情102和103历盘数
    /// </summary>
    public List<int> V_FreeSpinTurnReSult
    {
        get
        {
            return this.m_FreeSpinTurnReSult;
        }
        set
        {
            this.m_FreeSpinTurnReSult = value;
        }
    }
    /// <summary>
    /// 翻倍游戏获得的钱
    /// </summary>
    public long V_DoubleGameValue
    {
        get
        {
            return this.m_DoubleGameValue;
        }
        set
        {
            this.m_DoubleGameValue = value;
        }
    }
    /// <summary>
    /// Top榜 排名
    /// </summary>
    public bool V_IfTopRace
    {
        get
        {
            return this.m_IfTopRace;
        }
        set
        {
            this.m_IfTopRace = value;
        }
    }
    /// <summary>
    /// Top榜 排名
    /// </summary>
    public bool V_IfTopLevel
    {
        get
        {
            return this.m_IfTopLevel;
        }
        set
        {
            this.m_IfTopLevel = value;
        }
    }
    //**************************FreeSpin
    /// <summary>
    /// FreeSpin 剩余次数
    /// </summary>
    public int V_FreeSpinNum
    {
        get
        {
            // Reads straight through to the current MissionInfo, so the value follows the object
            // m_NowMission refers to; the setters of V_FreeSpinAll and V_FreeSpinBonusAll write
            // into that same object.
            return this.m_NowMission.FreeTime;
        }
    }
    /// <summary>
    /// 总共的FreeSpin
    /// </summary>
    public int V_FreeSpinAll
    {
        get
        {
            return this.m_NowMission.FreeAll;
        }
        set
        {
            this.m_NowMission.FreeAll = value;
        }
    }
    /// <summary>
    /// 总共赢取
    /// </summary>
    public float V_FreeSpinBonusAll
    {
        get
        {
            return this.m_NowMission.FreeBonusAll;
        }
        set
        {
            this.m_NowMission.FreeBonusAll = value;
        }
    }
    /// <summary>
    /// 是否第一次满足Free
    /// </summary>
    public bool V_IsNewFreeSpin
    {
        get
        {
            // A read-once flag: the first read after it is set returns true and clears it, so a
            // second read in the same frame returns false.
            if (this.m_IsNewFreeSpin)
            {
                this.m_IsNewFreeSpin = false;
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    public bool V_IsNewFreeSpin3
    {
        get
        {
            // Reports m_IsNewFreeSpin2 without clearing it, unlike the consuming read in
            // V_IsNewFreeSpin.
            if (this.m_IsNewFreeSpin2)
            {                
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    public bool V_IsNewFreeSpin2
    {
        get
        {
            // Peeks at the flag that V_IsNewFreeSpin consumes and leaves it set, so it can be
            // checked before the consuming read.
            return this.m_IsNewFreeSpin;
        }
    }


    /// <summary>
    /// 是否是选择的一次性奖励的FreeSpin 
    /// </summary>
    public bool V_IsSellectFreeSpin
    {
        get
        {
            return this.m_IsSellectFreeSpin;
        }
        set
        {
            this.m_IsSellectFreeSpin = value;
        }
    }

    /// <summary>
    /// FreeSpin选择中奖类型
    /// </summary>
    public List<int> V_SellectFreeSpinIndex
    {
        get
        {
            return this.m_SellectFreeSpinIndex;
        }
        set
        {
            this.m_SellectFreeSpinIndex = value;
        }
    }
    public List<int> V_SellectFreeSpinBonus
    {
        get
        {
            return this.m_SellectFreeSpinBonus;
        }
        set
        {
            this.m_SellectFreeSpinBonus = value;
        }
    }
    public List<int> V_SellectFreeSpinNum
    {
        get
        {
            return this.m_SellectFreeSpinNum;
        }
        set
        {
            this.m_SellectFreeSpinNum = value;
        }
    }
    /// <summary>
    /// 首次获得的FreeSpin次数
    /// </summary>
    public int V_NewFreeSpin
    {
        get
        {
            return this.m_FreeNewNum;
        }
    }
    /// <summary>
    /// 使用此接口得到，当前是否是处在FreeSpin状态中
    /// </summary>
    public bool V_InFreeSpin
    {
        get
        {
            return this.m_InFreeSpin;
        }
    }
    /// <summary>
    /// 此次spin是在freeSpin中
    /// </summary>
    public bool V_SpinInFreeSpin
    {
        get
        {
            return this.m_SpinInFreeSpin;
        }
        set
        {
            this.m_SpinInFreeSpin = value;
        }
    }
    /// <summary>
    /// 是否freeSpin结束 第一次
    /// </summary>
    public bool V_FirstEndFreeSpin
    {
        get 
        { 
            return this.m_IsEndFreeSpin; 
        }
        set
        {
            this.m_IsEndFreeSpin = value;
        }
    }
    /// <summary>
    /// 是否freeSpin结束 第二次
    /// </summary>
    public bool V_FirstEndFreeSpin2
    {
        get
        {
            return this.m_IsEndFreeSpin2;
        }
        set
        {
            this.m_IsEndFreeSpin2 = value;
        }
    }
    /// <summary>
    ///FreeEnd的时候遍历线路conce
    /// </summary>
    public bool V_Speconce
    {
        get
        {
            return this.m_Speconce;
        }
        set
        {
            this.m_Speconce = value;
        }
    }
    /// <summary>
    /// 是否freeSpin转盘中
    /// </summary>
    public bool V_IsStartFreeSpin
    {
        get
        {
            return this.m_IsStartFreeSpin;
        }
    }
    /// <summary>
    /// 当前玩的等级
    /// </summary>
    public MissionDB.MissionInfo V_NowMission
    {
        get
        {
            return this.m_NowMission;
        }
    }
    /// <summary>
    /// 是否手速开始Minigmae
    /// </summary>
    public bool V_IsLeftMiniGame
    {
        get
        {            
            // Read-once like V_IsNewFreeSpin: a true result clears m_IsStartMiniGame.
            if (this.m_IsStartMiniGame)
            {
                this.m_IsStartMiniGame = false;
                // Resets the mission's MiniGame progress, so V_MiniGameNum reads 0 after a true
                // result here.
                m_NowMission.MiniGame = 0;
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    /// <summary>
    /// 手速控制MiniGame进度
    /// </summary>
    public int V_MiniGameNum
    {
        get
        {
            return this.m_NowMission.MiniGame;
        }
    }
    /// <summary>
    /// 是否Minigmae5个图标出现
    /// </summary>
    public bool V_IsMaxIconShow
    {
        get
        {            
            // Read-once: a true result clears m_IsMaxNumIconShow, so only the first reader sees
            // it.
            if (m_IsMaxNumIconShow)
            {
                m_IsMaxNumIconShow = false;
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    public int V_EndFreeAllNum
    {
        get
        {
            return m_FreeEndAllNum;
        }
    }
    public float V_EndFreeWin
    {
        get
        {
            return m_FreeEndWin;
        }
    }
    /// <summary>
    /// 会打印到预设的线路列表个数
    /// </summary>
    public int V_SpeWinNum
    {
        get
        {
            // Counts m_speLine, the preset line list, separately from the win lines counted by
            // V_WinRuleNum.
            return this.m_speLine.Count;
        }
    }   
    /// <summary>
    /// 钱不够了不能转
    /// </summary>
    public bool V_NotEnoughMoney
    {
        get
        {
            return this.m_IsMoneyNotCanSpin;
        }
    }
    /// <summary>
    /// 宝箱动画
    /// </summary>
    public List<int> V_RewardBoxAnim
    {
        get
        {
            return this.m_RewardBoxAnim;
        }
        set
        {
            m_RewardBoxAnim = value;
        }
    }
    /// <summary>
    /// 横向图标
    /// </summary>
    public List<int> V_RewardIconAnim
    {
        get
        {
            return this.m_RewardIconAnim;
        }
        set
        {
            m_RewardIconAnim = value;
        }
    }
    /// <summary>
    /// 横向图标 父节点
    /// </summary>
    public List<int> V_RewardIconAnimFather
    {
        get
        {
            return this.m_RewardIconAnimFather;
        }
        set
        {
            m_RewardIconAnimFather = value;
        }
    }
    /// <summary>
    /// 连续的列
    /// </summary>
    public List<int> V_RewardLongIconAnim
    {
        get
        {
            return this.m_RewardLongIconAnim;
        }
        set
        {
            m_RewardLongIconAnim = value;
        }
    }
    /// <summary>
    /// 集章的数量
    /// </summary>
    public int V_IconColl
    {
        get
        {
            return m_IconColl;
        }
    }
    /// <summary>
    /// 已获得集章个数
    /// </summary>
    public int V_IconNowNum
    {
        get 
        {
            return m_IconNowNum;
        }
        set
        {
            m_IconNowNum = value;
        }
    }
    /// <summary>
    /// 已获得集章个数满时
    /// </summary>
    public int V_IconFullNum
    {
        get
        {
            return m_IconFullNum;
        }
    }
    /// <summary>
    /// 已获得集章存储器，收集充满前
    /// </summary>
    public int V_IconFullNumOld
    {
        get
        {
            return m_IconFullNumOld;
        }
        set
        {
            m_IconFullNumOld = value;
        }
    }
    /// <summary>
    /// 满足Wallet获得奖励的图标数量
    /// </summary>
    public int V_WalletIcon
    {
        get
        {
            return m_WalletIcon;
        }
    }
    /// <summary>
    /// 收集Wallet图标默认获得
    /// </summary>
    public String V_WalletIconBonus
    {
        get
        {
            return m_WalletIconBonus;
        }
    }
    /// <summary>
    /// 替换神秘JOker的列表
    /// </summary>
    public List<int> V_RevealList
    {
        get
        {
            return this.m_RevealList;
        }
    }
    /// <summary>
    /// 替换神秘JOker的图标坐标总数
    /// </summary>
    public int V_RevealListCount
    {
        get
        {
            // Counts the same list V_RevealList returns.
            return this.m_RevealList.Count;
        }
    }
    /// <summary>
    /// 替换神秘JOker的图标坐标列表
    /// </summary>
    public String V_RevealIconIndex
    {
        get
        {
            return this.m_RevealIconIndex;
        }
    }
    /// <summary>
    /// 中级图标均会变大的列表
    /// </summary>
    public List<String> V_MiddleBigIconList
    {
        get
        {
            return this.m_MiddleBigIconList;
        }
    }
    /// <summary>
    /// 中级图标都会变大数量
    /// </summary>
    public int V_MiddleBigIconListCount
    {
        get
        {
            return this.m_MiddleBigIconList.Count;
        }
    }
    /// <summary>
    /// 中级图标是否变大
    /// </summary>
    public bool V_IfMiddleBigIconEvent
    {
        get
        {
            return this.m_IfMiddleBigIconEvent;
        }
    }
    /// <summary>
    /// 系统送出FreeSpin的列表
    /// </summary>
    public List<int> V_FreeSpinAddList
    {
        get
        {
            return this.m_FreeSpinAddList;
        }
    }
    /// <summary>
    /// 系统送出的FreeSpin数量
    /// </summary>
    public int V_FreeSpinAddNum
    {
        get
        {
            return this.m_FreeSpinAddNum;
        }
    }
    /// <summary>
    /// 系统是否送出FreeSpin
    /// </summary>
    public bool V_IfFreeSpinAdd
    {
        get
        {
            return this.m_IfFreeSpinAdd;
        }
    }
    /// <summary>
    /// Spin获得的钱
    /// </summary>
    public float V_IconBonus
    {
        get
        {
            return m_IconBonus;
        }
    }
    /// <summary>
    /// Wild图标赢钱倍数
    /// </summary>
    public int v_MutilWild
    {
        get
        {
            return m_MutliWild;
        }
    }
    /// <summary>
    /// 最高的多成倍数
    /// </summary>
    public int V_MutliHighValue
    {
        get
        {
            return m_MutliHighValue;
        }
    }
    /// <summary>
    /// 送给的wingBonus个数 和 Bonus的使用信息字段
    /// </summary>
    public Dictionary<long, List<long>> v_SpinBonus
    {
        get
        {
            return this.m_SpinBonus;
        }
        set
        {
            this.m_SpinBonus = value;
        }
    }
    /// <summary>
    /// m_Imgs 各图案列表 key为图案种类 value为数量
    /// </summary>
    public Dictionary<int, List<String>> V_Imgs
    {
        get
        {
            return this.m_Imgs;
        }
        set
        {
            this.m_Imgs = value;
        }
    }
    /// <summary>
    /// 送wingBonus个数
    /// </summary>
    public int v_SpinBonusNum
    {
        get
        {
            return this.m_SpinBonusNum;
        }
        set
        {
            this.m_SpinBonusNum = value;
        }
    }
    /// <summary>
    /// spinCollectGift，已获得集章
    /// </summary>
    public bool V_IfGetDiamond
    {
        get
        {
            return this.m_IfGetDiamond;
        }
        set
        {
            this.m_IfGetDiamond = value;
        }
    }
    /// <summary>
    /// 是否spinCollectGift Bonus
    /// </summary>
    public bool V_IfGetDiamondBonus
    {
        get
        {
            return this.m_IfGetDiamondBonus;
        }
        set
        {
            this.m_IfGetDiamondBonus = value;
        }
    }
    /// <summary>
    /// 是否spinCollectGift Bonus2
    /// </summary>
    public bool V_IfGetDiamondBonus2
    {
        get
        {
            return this.m_IfGetDiamondBonus2;
        }
        set
        {
            this.m_IfGetDiamondBonus2 = value;
        }
    }
    /// <summary>
    /// MiniGame
    /// </summary>
    public bool V_IfGetMiniGame
    {
        get
        {
            return this.m_IfGetMiniGame;
        }
        set
        {
            this.m_IfGetMiniGame = value;
        }
    }
    /// <summary>
    /// 收集到的Diamond图标个数列表
    /// </summary>
    public List<int> V_DiamondList
    {
        get
        {
            return m_DiamondList;
        }
    }
    /// <summary>
    /// 免费下注倍数
    /// </summary>
    public int V_FreeBet
    {
        get
        {
            return m_FreeBet;
        }
        set
        {
            m_FreeBet = value;
        }
    }
    /// <summary>
    /// 随机bonus数量
    /// </summary>
    public int V_Multiply
    {
        get
        {
            return m_Multiply;
        }
    }
    /// <summary>
    /// 替换图标
    /// </summary>
    public Dictionary<int, int> V_ChangeIcon
    {
        get
        {
            return m_ChangeIconList;
        }
    }
    /// <summary>
    /// 自动Spin次数
    /// </summary>
    public int V_AutoSpinNum
    {
        get
        {
            return m_AutoSpinNum;
        }
        set
        {
            m_AutoSpinNum = value;
        }
    }
    //*********************************Method*************************************
    /// <summary>
    /// 获取面板中每一列的信息，传送给老虎机面板
    /// </summary>
    public string F_GetSlotsRowInfo(int rowNum)
    {
        // Valid row indexes run from 0 to m_RowCount - 1. Anything outside that range is logged
        // and answered with a placeholder instead of reading m_slotsIcon.
        if (rowNum < 0 || rowNum >= m_RowCount)
        {
            Debuger.LogError("老虎机列信息超出范围，请检查调用位置");
            string strReC = string.Empty;
            // The placeholder has as many entries as row 0 has cells, each -1, separated by
            // commas; for 3 cells it is "-1,-1,-1".
            for (int j = 0; j < m_IconEachRow[0]; j++)
            {
                if (j < m_IconEachRow[0] - 1)
                {
                    strReC += "-1,";
                }
                else
                {
                    strReC += "-1";
                }
            }
            return strReC;
        }

        // Finds where this row starts in the flat m_slotsIcon list by adding up the cell counts of
        // all earlier rows; with counts {3,3,3,3,3} and rowNum 2 the offset is 6.
        int addNum = 0;
        for (int i = 0; i < rowNum; i++)
        {
            addNum += m_IconEachRow[i];
        }

        String str = String.Empty;
        // Joins the row's icon ids with commas and no trailing comma; continuing the example,
        // cells 6, 7 and 8 give something like "4,1,5". A row with zero cells yields an empty
        // string.
        for (int j = 0; j < m_IconEachRow[rowNum]; j++)
        {
            if (j < m_IconEachRow[rowNum] - 1)
            {
                str = str + m_slotsIcon[addNum + j] + ",";
            }
            else
            {
                str = str + m_slotsIcon[addNum + j];
            }
        }
        return str;
    }
    /// <summary>
    /// 获取一个随机轮盘图标值
    /// </summary>
    /// <param name="RowNum">列号</param>
    /// <param name="Pos">在列中的位置</param>
    /// <returns>返回图标ID</returns>
    public int F_GetRandomSlotsIcon(int RowNum = 0, int Pos = 0)
    {
        int iconId = 0;

        // On the ThreeThreeThree panel, rows 1 to 3 are not drawn independently. Row 1 picks a
        // base id per block and the other rows derive their ids from it.
        if (m_SlotPanel == EM_SlotPanelType.ThreeThreeThree && RowNum >= 1 && RowNum <= 3)
        {
            // changeRow is the cell's offset within its block and clearRow is the block number.
            // With 3 cells per row and Pos 4, changeRow is 1 and clearRow is 1.
            int changeRow = Pos % m_IconEachRow[RowNum];
            int clearRow = Pos / m_IconEachRow[RowNum];
            if (RowNum == 1 && changeRow == 0)
            {
                // Pos 0 starts a new panel, so the base ids kept from the previous draw are
                // discarded first.
                if (Pos == 0)
                {
                    m_OldRandIcon.Clear();
                }
                // Range(0, 3) gives 0, 1 or 2; times 3 plus 56 selects entry 56, 59 or 62 of
                // m_CanShowLongIcon, and the third string of its show array is parsed as the base
                // id.
                int PosChange = UnityEngine.Random.Range(0, 3);
                PosChange *= 3;
	            PosChange += 56;
                m_OldRandIcon.Add(int.Parse(m_CanShowLongIcon[PosChange].show[2]));
                iconId = int.Parse(m_CanShowLongIcon[PosChange].show[2]);
            }
            else
            {
                // Derives the id from the base chosen for this block on row 1, stepping by
                // m_IconInRowCount per row and by one per cell. For base b, m_IconInRowCount 3,
                // RowNum 2 and Pos 4, the id is b + 3 + 1. Row 1's block-start cells must already
                // have run, or m_OldRandIcon has no entry clearRow and the indexer throws.
                iconId = m_OldRandIcon[clearRow] + (RowNum - 1) * m_IconInRowCount + changeRow ;
            }
        }
        else
        {

            // Candidates start as a copy of m_iconStyle, so removing ids below never changes the
            // shared list.
            List<int> changeList = new List<int>(m_iconStyle);
            List<int> iconOut = new List<int>();
            //主遍列有计算
            if (m_NowMission.IconOut.ContainsKey(RowNum))
            {
                iconOut = m_NowMission.IconOut[RowNum];
                for (int i = 0; i < iconOut.Count; i++)
                {
                    // List.Remove drops only the first match, so an id that appears twice in
                    // m_iconStyle keeps one copy and stays drawable.
                    changeList.Remove(iconOut[i]);
                }
            }

            //狂暴List
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpinInFreeSpin)
            {
                // A second exclusion list is applied on top of the per-row one: IconOutFreeSpin
                // while the spin is a free spin, IconOutSpin otherwise.
                iconOut = m_NowMission.IconOutFreeSpin;
                for (int i = 0; i < iconOut.Count; i++)
                {
                    changeList.Remove(iconOut[i]);
                }
            }
            else
            {
                iconOut = m_NowMission.IconOutSpin;
                for (int i = 0; i < iconOut.Count; i++)
                {
                    changeList.Remove(iconOut[i]);
                }
            }

            // When every id has been excluded, the error is logged and id 1 is returned as a
            // fallback.
            if (changeList.Count == 0)
            {
                Debuger.LogError("当前没有可以随机的选择，位置是：" );
                return 1;
            }

            // Picks a candidate by taking a number from 0 to 999 modulo the candidate count; with
            // 7 candidates, 998 maps to index 4.
            int randNum = UnityEngine.Random.Range(0, 1000);
            randNum %= changeList.Count;
            iconId = changeList[randNum];
        }
        return iconId;
    }
    /// <summary>
    /// 根据图标ID获取图标存储路径信息
    /// </summary>
    /// <param name="index">图标ID</param>
    /// <returns></returns>
    public List<string> F_GetImg(int index)
    {
        // Returns null when the id has no entry in m_Imgs, so callers must check before using the
        // list.
        if (m_Imgs.ContainsKey(index))
        {
            return m_Imgs[index];
        }
        return null;
    }
    /// <summary>
    /// 通过改变请求的值设置下注线数
    /// </summary>
    /// <param name="isAdd">true是加false是减</param>
    public void F_SetUseRuleLine(bool isAdd)
    {
        // The line count wraps both ways within 1..m_ruleNum; with m_ruleNum 25, adding at 25
        // gives 1 and subtracting at 1 gives 25.
        if (isAdd)
        {
            m_lineNum++;
            if (m_lineNum > m_ruleNum)
            {
                m_lineNum = 1;
            }
        }
        else
        {
            m_lineNum--;
            if (m_lineNum <= 0)
            {
                m_lineNum = m_ruleNum;
            }
        }
        // Each of the five bet and line setters in this file ends with costNeedUseInfo, so
        // changing lines or bet always goes through it.
        costNeedUseInfo();
    }
    /// <summary>
    /// 设置下注量等级
    /// </summary>
    /// <param name="isAdd">true 是加下注量 false 减</param>
    public void F_SetSlotsMult(bool isAdd)
    {
        // The bet step is decided by the level database, which returns the new bet value; this
        // class only stores it.
        m_selMult = m_ControlMgr.m_DBMgr.m_LvDB.F_ChangeBet(isAdd);
        costNeedUseInfo();
    }
    /// <summary>
    /// 使用最大线设置最大量下注等级
    /// </summary>
    public void F_SetMaxBet()
    {
        // Max bet also forces every line on before asking the level database for the top bet.
        m_lineNum = m_ruleNum;
        m_selMult = m_ControlMgr.m_DBMgr.m_LvDB.F_SetMaxBet();
        costNeedUseInfo();
    }
    /// <summary>
    /// 设置玩家下注等级
    /// </summary>
    public void F_SetPlayerBet(long betRe)
    {
        // Setting an explicit player bet likewise selects all lines, then stores the value and
        // reports it back to the level database.
        m_lineNum = m_ruleNum;
        m_selMult = betRe; 
        m_ControlMgr.m_DBMgr.m_LvDB.F_SetPlayUseBet(m_selMult);
         costNeedUseInfo();
    }
    /// <summary>
    /// 钱不够了从新计算
    /// </summary>
    public void F_SetCanUseBet()
    {
        // Recomputes a bet the player can still afford for the current line count, as chosen by
        // the level database.
        m_selMult = m_ControlMgr.m_DBMgr.m_LvDB.F_FindCanUseBet(m_lineNum);
        costNeedUseInfo();
    }
    /// <summary>
    /// 翻倍游戏请求
    /// </summary>
    /// <param name="index"></param>
    public void F_DoubleGameServer(int index)
    {
        // The chosen index is sent as both "type" and "button", with the mission id as "sid"; the
        // reply is handled by DoubleGame_CallBack.
        NetManager.RequestCallbackStringTable backCall = DoubleGame_CallBack;
        Hashtable hash = new Hashtable();
        hash.Add("type", index.ToString());
        hash.Add("button", index.ToString());
        hash.Add("sid", m_NowMission.Id);
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("wm", hash, backCall, true);
    }

    /// <summary>
    /// 翻倍游戏返回
    /// </summary>
    /// <param name="xml">返回结果</param>
    private void DoubleGame_CallBack(String xml)
    {
        Debuger.Log("DoubleGame:" + xml);
         // Every callback here loads into the one shared m_xmlDoc, with its resolver cleared
         // before parsing so no external resources are fetched. The "wm" attribute is read from
         // the root/result node.
         m_xmlDoc.XmlResolver = null;
         m_xmlDoc.LoadXml(xml);
         XmlNode root = m_xmlDoc.SelectSingleNode("root/result");
         if (root != null)
         {
             if (root.Attributes["wm"] != null)
             {
                 // Only the exact lowercase string "true" counts as a win; any other value, or a
                 // missing attribute, gives false.
                 m_DoubleGameResult = (root.Attributes["wm"].Value == "true");
             }
             else
             {
                 m_DoubleGameResult = false;
             }
             if (root.Attributes["poker"] != null)
             {
                 // int.Parse throws on a non-numeric "poker" value; a missing attribute or missing
                 // result node falls back to 0.
                 m_DoubleGameResult2 = int.Parse(root.Attributes["poker"].Value);
             }
             else
             {
                 m_DoubleGameResult2 = 0;
             }
         }
         else
         {
             m_DoubleGameResult = false;
             m_DoubleGameResult2 = 0;
         }
         // The DoubleGame event is raised on every reply, including one without a result node, so
         // listeners must read V_DoubleGameResult rather than assume a win.
         m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.DoubleGame, null, null);         
    }
    /// <summary>
    /// 开启TimeBar任务
    /// </summary>
    public void F_TimeBarServer()
    {
        // Sends the same parameters as a normal spin to the "spin" endpoint, with "task" set to
        // true in place of "dailyTask".
        NetManager.RequestCallbackStringTable backCall = TimeBar_CallBack;
        Hashtable hash = new Hashtable();
        hash.Add("box", "1");
        hash.Add("line", m_lineNum);
        hash.Add("bet", m_selMult);
        hash.Add("sid", m_NowMission.Id);
        hash.Add("aid", m_ControlMgr.m_DBMgr.m_LvDB.V_FBAccount);
        hash.Add("task", "true");

        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("spin", hash, backCall, true);
    }
    /// <summary>
    /// TimeBar后台返回
    /// </summary>
    private void TimeBar_CallBack(String xml)
    {
        m_xmlDoc.XmlResolver = null;
        m_xmlDoc.LoadXml(xml);
        XmlNode root = m_xmlDoc.SelectSingleNode("root/result");
        // Nothing is updated and no event is sent unless the reply has a result node carrying a
        // "play" attribute.
        if (root != null && root.Attributes["play"] != null)
        {
            // The play value is split on ':' and only the part after the first colon is used, so
            // it must contain at least one colon.
            string[] BResult = root.Attributes["play"].Value.Split(':');
            if (BResult[1] != string.Empty)
            {
                // The part after the colon holds four underscore-separated integers: time, type,
                // progress and total. For example "x:30_2_5_10" gives 30, 2, 5 and 10.
                string[] strChange = BResult[1].Split('_');
                m_TimeBarTime = int.Parse(strChange[0]);
                m_TimeBarType = int.Parse(strChange[1]);
                m_TimeBarGo = int.Parse(strChange[2]);
                m_TimeBarAll = int.Parse(strChange[3]);
            }
            // The TimeBar event fires even when the part after the colon is empty; in that case
            // the previous time-bar values are kept.
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.TimeBar, 1, null);
        }
    }
    /// <summary>
    /// 每日任务开启
    /// </summary>
    public void DailyBarFirst(String xml)
    {
        m_xmlDoc.XmlResolver = null;
        m_xmlDoc.LoadXml(xml);
        // Expects a document whose root is "task" and passes its "result" attribute on; without
        // that node the daily task is cleared through the empty-string path.
        XmlNode root = m_xmlDoc.SelectSingleNode("task");
        if (root != null)
        {
            DailyBar_CallBack(root.Attributes["result"].Value);
        }
        else
        {
            DailyBar_CallBack(string.Empty);
        }
    }   
    /// <summary>
    /// 每日任务开启
    /// </summary>
    public void DailyBar_CallBack(String xml)
    {
        if (xml != string.Empty)
        {
            // Underscore-separated fields, with total before progress: index 2 is the total and
            // index 3 the progress. For example "3_abc_10_4_500" gives type 3, text "abc", total
            // 10, progress 4 and bonus 500.
            string[] BResult = xml.Split('_');
            m_DailyBarType = int.Parse(BResult[0]);
            m_DailyBarScr = BResult[1];
            m_DailyBarGo = int.Parse(BResult[3]);
            m_DailyBarAll = int.Parse(BResult[2]);
            m_DailyBarBonusC = int.Parse(BResult[4]);
            // The sixth field is optional; with only five fields the bonus total is 0.
            if (BResult.Length > 5)
            {
                m_DailyBarBonusAll = int.Parse(BResult[5]);
            }
            else
            {
                m_DailyBarBonusAll = 0;
            }
        }
        else
        {
            // An empty string clears every daily-task field back to 0 or empty.
            m_DailyBarType = 0;
            m_DailyBarScr = string.Empty;
            m_DailyBarGo = 0;
            m_DailyBarAll = 0;
            m_DailyBarBonusC = 0;
            m_DailyBarBonusAll = 0;
        }
    }    
    /// <summary>
    /// 服务器获取随机图标排列
    /// </summary>
    public void F_RandFromServer()
    {
        // Line data is set up before either the offline or the server path runs.
        InitSlotsLine();

        // With novice tips closed, no request is sent. A fixed XML result, whose win equals the
        // current play cost cast to int, goes straight to RandResult_CallBack.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Close)
        {
            string sp = "<root><result  icons=\"5,2,3,4,5,1,5,4,3,4,3,2,5,1,1\"  win=\"" + ((int)m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost).ToString() + "\"  line=\"5,7,2,75|13,7,2,75|15,7,3,625\"  special=\"\"  plg=\"2000\"  exp=\"0\"  cutexp=\"0\"  /> </root>";
            // Set before the direct callback runs, so RandResult_CallBack already sees
            // m_IfSpinOnce as true.
            m_IfSpinOnce = true;
            RandResult_CallBack(sp);
        }
        else
        {
            // The tutorial tracking event is sent at most once per set V_TestSttep5 flag, because
            // the flag is cleared as it is reported. Levels 1 and above differ only in the
            // category label.
            if (m_ControlMgr.m_DBMgr.m_LvDB.V_Level == 1)
            {
                if (m_ControlMgr.m_DBMgr.m_SettingDB.V_TestInfo == "0")
                {
                    if (m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttep5 == true)
                    {
                        m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttep5 = false;
                        m_ControlMgr.m_PhoneHelper.GetEventTrack("4_ClickSpin_N", "TutorialStep", "Tutorial", 1);
                    }
                }
            }
            else if (m_ControlMgr.m_DBMgr.m_LvDB.V_Level > 1)
            {
                if (m_ControlMgr.m_DBMgr.m_SettingDB.V_TestInfo == "0")
                {
                    if (m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttep5 == true)
                    {
                        m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttep5 = false;
                        m_ControlMgr.m_PhoneHelper.GetEventTrack("4_ClickSpin_N", "TutorialStep", "Tutorial_Old", 1);
                    }
                }
            }



            // The spin request carries the line count, bet, mission id and account id as they
            // stand at this call.
            NetManager.RequestCallbackStringTable backCall = RandResult_CallBack;
            Hashtable hash = new Hashtable();
            hash.Add("box", "1");
            hash.Add("line", m_lineNum);
            hash.Add("bet", m_selMult);
            hash.Add("sid", m_NowMission.Id);
            hash.Add("aid", m_ControlMgr.m_DBMgr.m_LvDB.V_FBAccount);
            hash.Add("dailyTask", "true");
            // Only one prop goes with a spin, and Wild wins when both flags are set. Each flag is
            // cleared as it is sent, so a prop applies to a single request.
            if (m_IfUseWild)
            {
                m_IfUseWild = false;
                hash.Add("prop", ((int)EM_PropList.Wild).ToString());
            }
            else if (m_IfUseCoin)
            {
                m_IfUseCoin = false;
                hash.Add("prop", ((int)EM_PropList.Double).ToString());
            }
            // All three select types send the same entry of m_SellectFreeSpinIndexOne and reset
            // the pending selection to -1. Any other type leaves the selection pending.
            if (m_FreeSpinSelectType == 0 && m_SendFreeSpinSelect != -1)
            {
                hash.Add("selFree", m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.m_SellectFreeSpinIndexOne[m_SendFreeSpinSelect].ToString());
                m_SendFreeSpinSelect = -1;
            }
            else if (m_FreeSpinSelectType == 1 && m_SendFreeSpinSelect != -1)
            {
                hash.Add("selFree", m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.m_SellectFreeSpinIndexOne[m_SendFreeSpinSelect].ToString());
                m_SendFreeSpinSelect = -1;
            }
            else if (m_FreeSpinSelectType == 2 && m_SendFreeSpinSelect != -1)
            {
                hash.Add("selFree", m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.m_SellectFreeSpinIndexOne[m_SendFreeSpinSelect].ToString());
                m_SendFreeSpinSelect = -1;
            }
            // A jackpot choice is sent only while double-jackpot icons exist and a choice is
            // pending; it is consumed by this request.
            if (m_DoubleJackPotIconList.Count > 0 && m_SelectedDoubleJackPot != -1)
            {
                hash.Add("selJackpot", m_SelectedDoubleJackPot.ToString());
                m_SelectedDoubleJackPot = -1;
            }

            // The request is only sent here; m_IfSpinOnce is set right after sending, and the
            // result arrives later in RandResult_CallBack.
            m_ControlMgr.m_WebHelper.F_PostInfoGetResult("spin", hash, backCall, true);
            m_IfSpinOnce = true;
           Debuger.LogError("SPIN发送");
        }
    }

    private int GetDepth(int position, int maxrank, int rank)
    {
        // The top rank returns one fixed value below every other depth. With m_RowCount 5,
        // m_IconInRowCount 3 and maxrank 2 it is -31, while the lowest value another rank can
        // reach is -30.
        if (rank == maxrank)
            return -(m_IconInRowCount * m_RowCount * maxrank + 1);

        // Finds the cell's offset within its row by subtracting the cell counts of all earlier
        // rows.
        int row = F_GetRowNum(position);
        int addNum = 0;
        for (int i = 0; i < row; i++)
        {
            addNum += m_IconEachRow[i];
        }
        int pos = position - addNum;

        // Earlier rows get larger depths, each rank adds m_IconInRowCount, and the result is
        // negated. With 5 rows, 3 cells per row and maxrank 2, row 0 cell 0 gives -25 at rank 0
        // and -28 at rank 1, and row 4 cell 2 gives -3 at rank 0.
        int depth = (m_RowCount - 1 - row) * m_IconInRowCount * maxrank + pos + 1 + rank * m_IconInRowCount;
        return -depth;
    }

    /// <summary>
    /// 检查是否是封印图标,并且是否是混合列
    /// </summary>
    /// <param name="i"></param>
    private void CheckAddIcon(int i)
    {
        int depth = 0;
        // Depths are recorded only while at least one of the low or high icon lists has entries;
        // otherwise the method does nothing.
        if (m_SlotsIconNumLow.Count > 0 || m_SlotsIconNumHigh.Count > 0)
        {
            if (m_SlotsIconNumLow.Contains(m_slotsIcon[i]))
            {
                // Low icons use rank 1 and are added only if the cell has no depth recorded yet.
                if (!m_AddIconDList.ContainsKey(i))
                {
                    depth = GetDepth(i, 2, 1);
                    m_AddIconDList.Add(i, depth);
                }
            }
            else if (m_SlotsIconNumHigh.Contains(m_slotsIcon[i]))
            {
                // High icons use rank 0, the shallowest band, so they sort in front of other icons
                // in the same cell area.
                depth = GetDepth(i, 2, 0);
                m_AddIconDList.Add(i, depth);
            }
            else
            {
                // Any other icon gets rank 2, which equals maxrank, so it receives the single
                // deepest value from GetDepth.
                depth = GetDepth(i, 2, 2);
                m_AddIconDList.Add(i, depth);
            }
        }
    }

    /// <summary>
    /// 获取一个随机轮盘图标值，排除面板上已有的高封印图标
    /// </summary>
    private int RandSlotsIcon2(int RowNum, int Pos)
    {
        int iconId = 0;

        // Follows the same rules as F_GetRandomSlotsIcon: derived ids for rows 1 to 3 on the
        // ThreeThreeThree panel, and exclusion lists elsewhere.
        if (m_SlotPanel == EM_SlotPanelType.ThreeThreeThree && RowNum >= 1 && RowNum <= 3)
        {
            int changeRow = Pos % m_IconEachRow[RowNum];
            int clearRow = Pos / m_IconEachRow[RowNum];
            if (RowNum == 1 && changeRow == 0)
            {
                if (Pos == 0)
                {
                    m_OldRandIcon.Clear();
                }
                int posChange = UnityEngine.Random.Range(0, 3);
                posChange *= 3;
                posChange += 56;
                m_OldRandIcon.Add(int.Parse(m_CanShowLongIcon[posChange].show[2]));
                iconId = int.Parse(m_CanShowLongIcon[posChange].show[2]);
            }
            else
            {
                iconId = m_OldRandIcon[clearRow] + (RowNum - 1) * m_IconInRowCount + changeRow;
            }
        }
        else
        {
            List<int> changeList = new List<int>(m_iconStyle);
            List<int> iconOut = new List<int>();
            if (m_NowMission.IconOut.ContainsKey(RowNum))
            {
                iconOut = m_NowMission.IconOut[RowNum];
                for (int i = 0; i < iconOut.Count; i++)
                {
                    changeList.Remove(iconOut[i]);
                }
            }

            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpinInFreeSpin)
            {
                iconOut = m_NowMission.IconOutFreeSpin;
            }
            else
            {
                iconOut = m_NowMission.IconOutSpin;
            }
            // One loop removes whichever of the free-spin or normal exclusion lists was chosen
            // above.
            for (int i = 0; i < iconOut.Count; i++)
            {
                changeList.Remove(iconOut[i]);
            }

            //是否有高封印
            if (HasSameIcon(13))
            {
                // Ids 13, 12 and 11 are also dropped from the candidates when any cell of
                // m_slotsIcon already holds them; that check depends on what the panel holds at
                // this call.
                changeList.Remove(13);
            }
            if (HasSameIcon(12))
            {
                changeList.Remove(12);
            }
            if (HasSameIcon(11))
            {
                changeList.Remove(11);
            }

            if (changeList.Count == 0)
            {
                Debuger.LogError("当前没有可以随机的选择，位置是：");
                return 1;
            }

            // Same draw as F_GetRandomSlotsIcon: 0 to 999 modulo the candidate count.
            int randNum = UnityEngine.Random.Range(0, 1000) % changeList.Count;
            iconId = changeList[randNum];
        }
        return iconId;
    }

    /// <summary>
    /// 打印当前面板的图标
    /// </summary>
    private void OutTheSlotsIconData()
    {
        string str = string.Empty;
        for (int line = 2; line >= 0; line--)
        {
            for (int pos = line; pos < 15; pos += 3)
            {
                str = str + m_slotsIcon[pos] + "\t";
            }
            str += "\n";
        }
        Debuger.Log(str);
    }

    /// <summary>
    /// 面板上是否已有此图标
    /// </summary>
    private bool HasSameIcon(int IconId)
    {
        // Scans the whole panel and stops at the first match.
        for (int i = 0; i < m_slotsIcon.Count; i++)
        {
            if (m_slotsIcon[i] == IconId)
            {
                return true;
            }
        }
        return false;
    }
}
