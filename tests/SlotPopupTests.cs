// The slot pop-ups and bonus games: each opened as its opener does, after the spins that call for it.
using UnityEngine;
using Xunit;

public class SlotPopupTests : World
{
    ControlManager cm;
    SlotsMachineDB Db { get { return cm.m_DBMgr.m_slotsDB; } }

    //进入关卡并按服务器的顺序spin几次
    void Enter(string machine, int spins)
    {
        cm = StartInLobby().GetComponent<ControlManager>();
        cm.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo);   //大厅的欢迎窗(没有脚本)
        GameStart.Command("enter " + machine);
        Engine.Run(8f);
        for (int i = 0; i < spins; i++) { Db.F_RandFromServer(); Engine.Run(0.5f); }
    }

    string Open(string style, string param = "", float seconds = 0.5f)
    {
        GameStart.Command("alert " + style + " " + param);
        Engine.Run(seconds);
        return GameStart.Show(style);
    }

    static void Click(string obj, string message) { Assert.Equal("", GameStart.Command("click " + obj + " " + message)); }

    void Closed(EM_AlertRetVal ret)
    {
        Assert.False(cm.m_AlertMgr.F_IsHasAlert());
        Assert.Equal(ret, cm.m_AlertMgr.V_getLastAlertRetVal);
    }

    [Fact]
    public void BeforeBigWin_PlaysTheMachinesEffectFourSecondsThenHandsBack()
    {
        Enter("DiamondMine", 3);
        Assert.Contains("Eff0", Open("BeforeBigWinEff"));
        Engine.Run(3f);
        Assert.NotNull(GameObject.Find("BeforeBigWinEff"));
        Engine.Run(1f);
        Closed(EM_AlertRetVal.Cancel);
    }

    [Fact]
    public void BigWin_CountsUpShowsTheWinningLineAndCollects()
    {
        Enter("DiamondMine", 3);
        string shown = Open("BigWinEff", "0", 3f);
        Assert.Contains("LineBonus \"2,500\"", shown);
        Assert.Contains("Icon0 [5]", shown);
        Assert.Contains("Big", shown);
        Engine.Run(9f);
        Assert.Contains("WinNum \"2,500\"", GameStart.Show("BigWinEff"));
        Assert.NotNull(GameObject.Find("WinCollect"));
        Click("BigWinEff", "OnClickClose");
        Closed(EM_AlertRetVal.forgo);
    }

    [Fact]
    public void DoubleJackpot_ThePickIsSentWithTheNextSpin()
    {
        Enter("TwinJackpots", 1);
        Assert.Contains("[OneJackPotDouble]", Open("DoubleJackPot"));
        Click("DoubleJackPot", "OnClick2");
        Closed(EM_AlertRetVal.forgo);
        Assert.Equal(2, Db.V_SelectedDoubleJackPot);
        Db.F_RandFromServer();
        Assert.Equal(-1, Db.V_SelectedDoubleJackPot);
    }

    [Fact]
    public void DiamondBonus_ShowsTheBarsCountAndBonusAndGenieBarsGoToTheMiniGame()
    {
        Enter("DiamondMine", 2);
        string shown = Open("DiamondBonus");
        Assert.Contains("DiamondLab \"10\"", shown);
        Assert.Contains("BonusLab \"25,000\"", shown);
        Assert.Contains("BonusTex \"Diamonds collected:\"", shown);
        Click("DiamondBonus", "OnClickClose");
        Closed(EM_AlertRetVal.Cancel);
        Db.V_DiamondBarName = "GeniesBar";
        cm.m_DBMgr.m_RedoubleDB.V_GetScoreNumTemp = 7;
        Open("DiamondBonus", "", 8f);
        Assert.Equal("MiniGame", Application.loadedLevelName);
        Assert.Equal(0, cm.m_DBMgr.m_RedoubleDB.V_GetScoreNumTemp);
    }

    [Fact]
    public void DropCollectMission_ShowsThePieceCollectsAndClosesThreeSecondsLater()
    {
        Enter("MissionHunt", 1);
        Assert.Contains("MySprite1 [Gem]", Open("DropCollectMis"));
        Click("DropCollectMis", "OnStartCollect");
        Click("DropCollectMis", "OnClickCollect");
        Assert.Contains("MySprite3 [Gem]", GameStart.Show("DropCollectMis"));
        Engine.Run(3.1f);
        Closed(EM_AlertRetVal.forgo);
    }

    [Fact]
    public void CollectMission_ListsTheServersMissionsAndCollectsAFinishedOne()
    {
        Enter("MissionHunt", 2);
        Assert.True(Db.V_IfCollectMissionBonus);
        string shown = Open("CollectMission", "", 1f);
        Assert.Contains("NumLab \"10/10\"", shown);
        Assert.Contains("NumLab \"4/10\"", shown);
        Assert.NotNull(GameObject.Find("RankBox_0/CollectBtn"));
        Assert.Null(GameObject.Find("RankBox_1/CollectBtn"));
        long coins = cm.m_DBMgr.m_LvDB.V_GetNowPoint;
        Click("RankBox_0", "OnClickCollect");
        Engine.Run(0.5f);
        Assert.Equal(coins + 30000, cm.m_DBMgr.m_LvDB.V_GetNowPoint);
        Engine.Run(3.1f);
        Assert.NotNull(GameObject.Find("RankBox_0"));
        Click("CollectMission", "OnClickClose");
        Closed(EM_AlertRetVal.forgo);
    }

    [Fact]
    public void HighRoller_ShowsTheBetItNeedsAndTheTickSetsTheOnceFlag()
    {
        Enter("HighStakes", 0);
        Assert.Contains("BET 2,000 OR MORE", GameStart.Show("HighRoller"));
        Click("HighRoller", "OnClickShow");
        Click("HighRoller", "OnClickClose");
        Closed(EM_AlertRetVal.Cancel);
        Assert.True(Db.HighRollerOnce);
    }

    [Fact]
    public void ReSpinStart_ShowsTheRespinsLeftAndStartsByItself()
    {
        Enter("RespinRiches", 1);
        Assert.Contains("FreeSpinNum \"2\"", Open("ReSpinStart"));
        Engine.Run(2.5f);
        Closed(EM_AlertRetVal.OK);
        Assert.Contains("FreeSpinNum2 \"2/2\"", Open("ReSpinStart", "1"));
        Engine.Run(3.1f);
        Closed(EM_AlertRetVal.OK);
    }

    [Fact]
    public void TimeBarBonus_ShowsTheBonusesAndCollectsThem()
    {
        Enter("LemonTime", 1);
        string shown = Open("TimeBarBonus");
        Assert.Contains("TimeBarC \"$15,000\"", shown);
        Assert.Contains("TimeBarI \"$5,000\"", shown);
        Assert.Contains("TimeBarT \"$20,000\"", shown);
        Click("TimeBarBonus", "OnClickClose");
        Engine.Run(3.1f);
        Closed(EM_AlertRetVal.forgo);
        Assert.Equal(0, Db.V_TimeBarBonusAll);
    }

    [Fact]
    public void TurntableScattar_ShowsThePrizesSpinsToTheServersPrizeAndGoes()
    {
        Enter("WheelOfRa", 1);
        Open("TurntableScattar", "", 6f);
        string shown = GameStart.Show("TurntableScattar");
        Assert.Contains("Prize4 \"50,000\"", shown);
        Assert.NotNull(GameObject.Find("StartObj"));
        Click("TurntableScattar", "OnClickSpin");
        Engine.Run(15f);
        //第2格: 3600 + 180 - 2 * 36 度
        Assert.InRange(GameObject.Find("Spin").transform.localEulerAngles.z, 251f, 254f);
        Engine.Run(3.1f);
        Closed(EM_AlertRetVal.Cancel);
    }

    [Fact]
    public void UnlockNewMission_ClosesByItselfAndPlayGoesToTheLobbyAtItsGroup()
    {
        Enter("PayTables", 1);
        Assert.Equal("WheelOfRa", cm.m_DBMgr.m_LvDB.V_LvUpOpenMission);
        Open("OpenNewMission", "", 4.1f);
        Closed(EM_AlertRetVal.forgo);
        Open("OpenNewMission");
        Click("OpenNewMission", "OnClickToPlay");
        Closed(EM_AlertRetVal.forgo);
        Engine.Run(6f);
        Assert.Equal("Scence", Application.loadedLevelName);
        Assert.Equal(4, cm.m_DBMgr.m_MissionDB.V_GroupScoreIndex);
    }

    [Fact]
    public void NewFreeSpin_ShowsTheFreeSpinsWonAndStarts()
    {
        Enter("LuckySevens", 3);
        Assert.Equal(10, Db.V_NewFreeSpin);
        Open("NewFreeSpin");
        Assert.Contains("FreeMoreNum \"10\"", GameStart.Show("FreeSpinStart"));
        Click("FreeSpinStart", "OnClickStart");
        Closed(EM_AlertRetVal.OK);
    }

    [Fact]
    public void FreeSpinChoice_TheChosenOptionGoesWithTheNextSpin()
    {
        Enter("FreeChoice", 1);
        Assert.True(Db.V_IsSellectFreeSpin);
        Assert.Equal(new[] { 5, 10, 20 }, Db.V_NowMission.m_SellectFreeSpinNumOne);
        Db.SetSellectFreeSpin(2);   //FreeSpinSelect_pre的第三个选项
        Db.F_RandFromServer();
        Engine.Run(0.5f);
        Assert.Equal(20, Db.V_NewFreeSpin);
        Assert.Equal(20, GameServer.Server.FreeSpins["7011"]);
    }

    [Fact]
    public void MoveBar_FillsFromTheCollectedSymbolsThenTheMiniGameAndItsWinSteps()
    {
        Enter("CandyBar", 0);
        new GameObject("SlotsAndReward").AddComponent<SlotsAndRewardMgr>();
        MoveBar_pre bar = Engine.LoadView("MoveBar").GetComponent<MoveBar_pre>();
        bar.InitScr(null);
        Engine.Step();
        Db.F_RandFromServer();
        Engine.Run(0.5f);
        cm.m_EventMgr.SendEvent(EM_GAMEEVENT.CollectMoveIcon, null, null);
        Engine.Run(1.5f);
        Assert.Null(GameObject.Find("CollectMoveIcon"));
        Engine.Run(6f);
        Assert.Contains("label2 \"10\"", GameStart.Show("MoveBarWinStep"));
        Click("MoveBarWinStep", "OnClickClose");
        Assert.Null(GameObject.Find("MoveBarWinStep"));
        long coins = cm.m_DBMgr.m_LvDB.V_GetNowPoint;
        Assert.Contains("WinNumLab \"$20,000\"", Open("MoveBarMinigame", "5"));
        for (int i = 1; i <= 7; i++) Click("Icon" + i, "OnClick");
        Assert.True(GameObject.Find("Titlex2/3").activeSelf);
        Engine.Run(2.3f);
        Assert.Contains("label2 \"20,000\"", GameStart.Show("MoveBarWinStep"));
        Engine.Run(10f);
        Assert.Equal(coins + 20000, cm.m_DBMgr.m_LvDB.V_GetNowPoint);
    }

    [Fact]
    public void AllJackPot_CountsUpTheJackpotAndThePickGameEndsOnThreeAlike()
    {
        Enter("IndiaGold", 1);
        Open("AllJackPotReward", "", 16f);
        Assert.Contains("WinBouns_Lab \"100,000\"", GameStart.Show("AllJackPotReward"));
        Assert.Contains("[AllJackpot1]", GameStart.Show("AllJackPotReward"));
        Click("AllJackPotReward", "OnClickClose");
        Engine.Run(4.1f);
        Closed(EM_AlertRetVal.forgo);
        Open("AllJackPotReward", "0");
        Transform dias = GameObject.Find("Dias").transform;
        for (int i = 0; i < 9; i++) dias.GetChild(i).gameObject.SendMessage("OnClickDiamond");
        Assert.True(GameObject.Find("Values").transform.GetChild(1).Find("ContentEnd").gameObject.activeSelf);
        Engine.Run(4.1f);
        Closed(EM_AlertRetVal.forgo);
    }

    [Fact]
    public void ASpinWithoutTheFeature_ClearsWhatTheLastOneOpened()
    {
        Enter("TwinJackpots", 1);
        Assert.Equal(new[] { 1, 7, 13 }, Db.V_DoubleJackPotIconList);
        Db.F_RandFromServer();
        Engine.Run(0.5f);
        Assert.Empty(Db.V_DoubleJackPotIconList);
        Assert.Equal(-1, Db.V_BeforeBigWinEff);
        Assert.False(Db.V_IfCollectMissionBonus);
        Assert.Equal("", cm.m_DBMgr.m_LvDB.V_LvUpOpenMission);
    }

    [Fact]
    public void PayTable_FadesInShowsItsPagesAndGoesBackToTheGame()
    {
        Enter("PayTables", 0);
        PlayTablePanel_pre panel = Engine.LoadView("PlayTable").GetComponent<PlayTablePanel_pre>();
        GameObject bg = Engine.LoadView("PlayTableBG");
        bg.GetComponent<PlayTableSonBG_pre>().F_InitPlayTableFather(panel.gameObject);
        panel.F_InitPlayTable(bg, "PlayTable");
        Engine.Run(1.1f);
        Assert.NotNull(GameObject.Find("MissionGroup_2/EndObj"));
        Click("MissionGroup_0", "OnClickBackToGame");
        Engine.Run(1.1f);
        Assert.Null(GameObject.Find("MissionGroup_0"));
        Assert.True(bg == null);
    }
}
