// The slot pop-ups and bonus games: each opened as its opener does, after the spins that call for it.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test enters one machine from the lobby and runs the spins whose replies open a pop-up. It
/// then clicks through the pop-up and checks the alert manager, the client's points and the
/// server's coins.
/// </summary>
public class SlotPopupTests : World
{
    //数收到的消息
    class Ear : EventHandler
    {
        /// <summary>
        /// Counts every event delivered to HandleEventMsg, whatever its id or parameters, so a test
        /// can check that an event fired exactly once.
        /// </summary>
        public int Heard;
        public void HandleEventMsg(EM_GAMEEVENT id, object p1, object p2) { Heard++; }
    }

    /// <summary>
    /// Set by Enter. Every helper that reads the managers, Db included, needs Enter to have run
    /// first.
    /// </summary>
    ControlManager cm;
    /// <summary>
    /// Looked up through cm on each access, so it throws until Enter has set cm.
    /// </summary>
    SlotsMachineDB Db { get { return cm.m_DBMgr.m_slotsDB; } }

    //进入关卡
    void Enter(string machine)
    {
        // Starts a fresh lobby and keeps its ControlManager, because the entered machine's data is
        // read from it afterwards.
        cm = StartInLobby().GetComponent<ControlManager>();
        GameStart.Command("close");   //大厅的欢迎窗(没有脚本)
        GameStart.Command("enter " + machine);
        // The 8 seconds of engine time run before returning, so the first Spin finds the machine
        // loaded.
        Engine.Run(8f);
    }

    //在画面上Spin, 等到弹窗打开
    string Spin(string style)
    {
        // Waiting for the spin sprite first means a press is never sent while the last spin or
        // pop-up is still running.
        CanSpinAgain();
        // Sending the release right after the press makes a short tap. A press held for about a
        // second opens the auto-spin menu instead.
        Click("Console", "OnClickSpin");
        Click("Console", "OnClickedSpinRelease");
        // Returns the pop-up's shown text so tests can check its labels.
        return WaitFor(style);
    }

    static string WaitFor(string style)
    {
        // Polls at most 600 engine steps without asserting. If the pop-up never appears, the
        // failure shows in the returned text or in later asserts.
        for (int i = 0; i < 600 && GameObject.Find(style) == null; i++) Engine.Step();
        Engine.Run(0.5f);
        return GameStart.Show(style);
    }

    //弹窗关闭后画面可以再Spin
    static void CanSpinAgain()
    {
        // Polls the spin button's sprite until it reads spin, at most 600 steps. Unlike WaitFor it
        // then asserts, so a screen stuck mid-spin fails here.
        for (int i = 0; i < 600 && GameObject.Find("SpinBG").GetComponent<UISprite>().spriteName != "spin"; i++) Engine.Step();
        Assert.Equal("spin", GameObject.Find("SpinBG").GetComponent<UISprite>().spriteName);
    }

    /// <summary>
    /// Opens a pop-up straight through the alert command. The param goes after the style, so an
    /// empty param leaves a trailing space in the command.
    /// </summary>
    string Open(string style, string param = "", float seconds = 0.5f)
    {
        GameStart.Command("alert " + style + " " + param);
        Engine.Run(seconds);
        return GameStart.Show(style);
    }

    /// <summary>
    /// An empty reply means the object was found and the message sent. Error text such as "no
    /// active object" fails the assert.
    /// </summary>
    static void Click(string obj, string message) { Assert.Equal("", GameStart.Command("click " + obj + " " + message)); }

    /// <summary>
    /// Checks both that no alert is left open and which return value the last one closed with, so
    /// each close path can be told apart.
    /// </summary>
    void Closed(EM_AlertRetVal ret)
    {
        Assert.False(cm.m_AlertMgr.F_IsHasAlert());
        Assert.Equal(ret, cm.m_AlertMgr.V_getLastAlertRetVal);
    }

    [Fact]
    public void DiamondBonusAndBigWin_TheBarsCountAndBonus_ThenTheBigWinsEffectCountUpAndCollect_GenieBarsGoToTheMiniGame()
    {
        Enter("DiamondMine");
        // On this machine the first reply opens nothing and the second opens the diamond bonus.
        Spin("Nothing");
        string shown = Spin("DiamondBonus");
        Assert.Contains("DiamondLab \"10\"", shown);
        Assert.Contains("BonusLab \"25,000\"", shown);
        Click("DiamondBonus", "OnClickClose");
        Closed(EM_AlertRetVal.Cancel);
        CanSpinAgain();
        // Two paid spins plus the 25,000 bonus give 50000 - 2 × PlayCost + 25000, and the client's
        // points must match the server's coins.
        Assert.Equal(50000 - 2 * Db.V_PlayCost + 25000, GameServer.Server.Coins);
        Assert.Equal(GameServer.Server.Coins, cm.m_DBMgr.m_LvDB.V_GetNowPoint);
        //大奖: 先是Spin的特效, 再数钱, 收下
        Assert.Contains("Eff0", Spin("BeforeBigWinEff"));
        WaitFor("BigWinEff");
        // Two seconds later the counted-up line bonus reads 2,500.
        Engine.Run(2f);
        shown = GameStart.Show("BigWinEff");
        Assert.Contains("LineBonus \"2,500\"", shown);
        Assert.Contains("Icon2 [5]", shown);
        // Icon2 must be drawn from the IconAtlas4 atlas, not just carry sprite 5.
        Assert.Equal("IconAtlas4", GameObject.Find("Icon2").GetComponent<UISprite>().atlas.name);
        // The first close shows WinNum with the collect object; the second close collects.
        Click("BigWinEff", "OnClickClose");
        Assert.Contains("WinNum \"2,500\"", GameStart.Show("BigWinEff"));
        Assert.NotNull(GameObject.Find("WinCollect"));
        //第一次大奖进了排行榜
        Click("BigWinEff", "OnClickClose");
        // Collecting this first big win opens the rank pop-up, and its effect is gone once it
        // closes.
        Assert.NotNull(GameObject.Find("AddRank/Eff0"));
        Click("AddRank", "OnClickClose");
        Assert.Null(GameObject.Find("AddRank/Eff0"));
        Engine.Run(0.7f);
        // After the big win and rank pop-ups close, forgo is the last return value.
        Closed(EM_AlertRetVal.forgo);
        CanSpinAgain();
        //精灵收集栏(替身服务器没有这样的盘面): 进入小游戏
        Db.V_DiamondBarName = "GeniesBar";
        cm.m_DBMgr.m_RedoubleDB.V_GetScoreNumTemp = 7;
        Open("DiamondBonus", "", 8f);
        Assert.Equal("MiniGame", Application.loadedLevelName);
        Assert.Equal(0, cm.m_DBMgr.m_RedoubleDB.V_GetScoreNumTemp);
    }

    [Fact]
    public void DoubleJackpot_OpensOnReenteringAfterTheSpinAndThePickGoesWithTheNextSpin()
    {
        // Spinning and then entering the same machine again is what opens the double jackpot
        // pop-up.
        Enter("TwinJackpots");
        Spin("Nothing");
        GameStart.Command("enter TwinJackpots");
        Assert.Contains("[OneJackPotDouble]", WaitFor("DoubleJackPot"));
        Click("DoubleJackPot", "OnClick2");
        Closed(EM_AlertRetVal.forgo);
        // OnClick2 stores 2 as the selection. After the next spin it is back to -1 and the icon
        // list is empty.
        Assert.Equal(2, Db.V_SelectedDoubleJackPot);
        CanSpinAgain();
        Spin("Nothing");
        Assert.Equal(-1, Db.V_SelectedDoubleJackPot);
        Assert.Empty(Db.V_DoubleJackPotIconList);
    }

    [Fact]
    public void CollectMission_TheDroppedPieceThenTheListCollectsAFinishedOne()
    {
        Enter("MissionHunt");
        // The drop pop-up shows the collected Gem piece.
        Assert.Contains("MySprite1 [Gem]", Spin("DropCollectMis"));
        Click("DropCollectMis", "OnStartCollect");
        // 3.1 seconds covers the collect before the pop-up is checked as closed with forgo.
        Click("DropCollectMis", "OnClickCollect");
        Engine.Run(3.1f);
        Closed(EM_AlertRetVal.forgo);
        CanSpinAgain();
        string shown = Spin("CollectMission");
        // The mission shows 10/10, yet RankBox_1 has no collect button; the clickable one sits
        // under RankBox_0.
        Assert.Contains("NumLab \"10/10\"", shown);
        Assert.Null(GameObject.Find("RankBox_1/CollectBtn"));
        long coins = cm.m_DBMgr.m_LvDB.V_GetNowPoint;
        Click("RankBox_1", "OnClickCollect");
        Click("RankBox_0/CollectBtn", "OnClick");
        Engine.Run(0.5f);
        // The reward adds 30000 to the points read just before the clicks.
        Assert.Equal(coins + 30000, cm.m_DBMgr.m_LvDB.V_GetNowPoint);
        Click("CollectMission", "OnClickClose");
        Closed(EM_AlertRetVal.forgo);
        //收过的任务从0开始, 不再领
        Spin("DropCollectMis");
        Click("DropCollectMis", "OnClickCollect");
        Engine.Run(3.1f);
        Assert.Contains("NumLab \"0/10\"", Spin("CollectMission"));
        Assert.Null(GameObject.Find("RankBox_0/CollectBtn"));
        // Four spins at 100 plus the one 30000 reward: 50000 - 400 + 30000 = 79,600, and the
        // client agrees.
        Assert.Equal(50000 - 4 * 100 + 30000, GameServer.Server.Coins);
        Assert.Equal(GameServer.Server.Coins, cm.m_DBMgr.m_LvDB.V_GetNowPoint);
    }

    [Fact]
    public void HighRoller_ShowsTheBetItNeedsAndTheTickSetsTheOnceFlag()
    {
        Enter("HighStakes");
        // Entering this machine opens the high roller pop-up by itself, showing the bet text.
        Assert.Contains("BET 2,000 OR MORE", WaitFor("HighRoller"));
        Click("HighRoller", "OnClickShow");
        Click("HighRoller", "OnClickClose");
        Closed(EM_AlertRetVal.Cancel);
        // Clicking OnClickShow before closing sets the once flag on the slots data.
        Assert.True(Db.HighRollerOnce);
        CanSpinAgain();
        Click("Console", "OnClickSpin");
        Click("Console", "OnClickedSpinRelease");
        Engine.Run(1f);
        CanSpinAgain();   //关闭后的第一次Spin也会结束
    }

    [Fact]
    public void ReSpinStart_ShowsTheRespinsLeftAndStartsByItself()
    {
        Enter("RespinRiches");
        Click("Console", "OnClickSpin");
        Click("Console", "OnClickedSpinRelease");
        for (int i = 0; i < 400 && Db.V_RespinNum != 1; i++) Engine.Step();   //没有打开者: 触发和第一次Respin之后用alert
        // With param 1 the start pop-up shows 2/2 and closes by itself with OK within 3.1 seconds,
        // with no click.
        Assert.Contains("FreeSpinNum2 \"2/2\"", Open("ReSpinStart", "1"));
        Engine.Run(3.1f);
        Closed(EM_AlertRetVal.OK);
        // Without a param it shows the count 2 and closes with OK within 2.5 seconds.
        Assert.Contains("FreeSpinNum \"2\"", Open("ReSpinStart"));
        Engine.Run(2.5f);
        Closed(EM_AlertRetVal.OK);
    }

    [Fact]
    public void TimeBarBonus_ShowsTheBonusesAndCollectsThem()
    {
        Enter("LemonTime");
        string shown = Spin("TimeBarBonus");
        // The C and T bars show 15,000 and 20,000; the coins below gain 20000.
        Assert.Contains("TimeBarC \"$15,000\"", shown);
        Assert.Contains("TimeBarT \"$20,000\"", shown);
        // Ear counts OnlyAddCoinAdmin events, so a second payout caused by the escape key would
        // show as 2.
        Ear added = new Ear();
        cm.m_EventMgr.RegisterEvent(EM_GAMEEVENT.OnlyAddCoinAdmin, added);
        Click("TimeBarBonus", "OnClickClose");
        GameStart.Command("key escape");   //关闭中再按返回键: 奖励只加一次
        Engine.Run(3.1f);
        Assert.Equal(1, added.Heard);
        Closed(EM_AlertRetVal.forgo);
        // The slots data's bonus total is cleared after the payout.
        Assert.Equal(0, Db.V_TimeBarBonusAll);
        CanSpinAgain();
        // One paid spin plus 20000: 50000 - PlayCost + 20000.
        Assert.Equal(50000 - Db.V_PlayCost + 20000, GameServer.Server.Coins);
        Assert.Equal(GameServer.Server.Coins, cm.m_DBMgr.m_LvDB.V_GetNowPoint);
        Spin("Nothing");
        Spin("TimeBarBonus");   //第二次: 同名的图集不挡住弹窗
        Click("TimeBarBonus", "OnClickClose");
        Engine.Run(3.1f);
        Closed(EM_AlertRetVal.forgo);
    }

    [Fact]
    public void TurntableScattar_ShowsThePrizesSpinsToTheServersPrizeAndGoes()
    {
        Enter("WheelOfRa");
        Spin("TurntableScattar");
        // Six seconds pass before StartObj is clicked and the prizes are read.
        Engine.Run(6f);
        Assert.Contains("Prize4 \"50,000\"", GameStart.Show("TurntableScattar"));
        Click("StartObj", "OnClick");
        // The first click hides StartObj, so a second click is refused with this reply and cannot
        // start the wheel again.
        Assert.Equal("no active object StartObj\n", GameStart.Command("click StartObj OnClick"));
        Engine.Run(15f);
        //第2格: 3600 + 180 - 2 * 36 度
        Assert.InRange(GameObject.Find("Spin").transform.localEulerAngles.z, 251f, 254f);
        WaitFor("BigWinEff");
        Click("BigWinEff", "OnClickClose");
        Assert.Contains("WinNum \"5,000\"", GameStart.Show("BigWinEff"));   //第2格的5000是大奖
        Click("BigWinEff", "OnClickClose");
        Closed(EM_AlertRetVal.forgo);
        CanSpinAgain();
        Assert.Equal(50000 - Db.V_PlayCost + 5000, GameServer.Server.Coins);   //第2格的5000
        Assert.Equal(GameServer.Server.Coins, cm.m_DBMgr.m_LvDB.V_GetNowPoint);
    }

    [Fact]
    public void UnlockNewMission_AfterTheLevelUpOfASpinPlayGoesToTheLobbyAtItsGroup()
    {
        Enter("PayTables");
        // Max bet is set first. The spin then opens the level-up, and closing that opens the new
        // mission pop-up.
        Click("Console", "OnClickMaxBet");
        Spin("PlayerLvUp");
        Click("PlayerLvUp", "OnClickclose");
        WaitFor("OpenNewMission");
        Click("OpenNewMission", "OnClickToPlay");
        Closed(EM_AlertRetVal.forgo);
        // Playing loads the scene named Scence with mission group index 4.
        Engine.Run(6f);
        Assert.Equal("Scence", Application.loadedLevelName);
        Assert.Equal(4, cm.m_DBMgr.m_MissionDB.V_GroupScoreIndex);
    }

    [Fact]
    public void FreeSpinChoice_TheChosenOptionGoesWithTheNextSpin()
    {
        Enter("FreeChoice");
        Spin("SelectFreeSpin");
        // One engine step after OnClickEnd, the third option shows 20.
        Click("SelectFreeSpin", "OnClickEnd");
        Engine.Step();
        Assert.Contains("FreeSpinWildLab3 \"20\"", GameStart.Show("SelectFreeSpin"));
        // Option 3 closes with OK. The next spin request leaves 20 free spins under 7011 on the
        // server, and the count drops as they run.
        Click("SelectFreeSpin", "OnClickStart3");
        Closed(EM_AlertRetVal.OK);
        CanSpinAgain();
        Click("Console", "OnClickSpin");
        Click("Console", "OnClickedSpinRelease");
        Engine.Run(1f);
        Assert.Equal(20, GameServer.Server.FreeSpins["7011"]);
        Engine.Run(10f);   //选到的FreeSpin自己接着转
        Assert.True(GameServer.Server.FreeSpins["7011"] < 20);
    }

    [Fact]
    public void MoveBar_FillsFromTheCollectedSymbolsThenTheMiniGameAndItsWinSteps()
    {
        Enter("CandyBar");
        // The move bar is on screen as soon as the machine loads.
        Assert.NotNull(GameObject.Find("SlotsAndReward/MoveBarObj"));
        Assert.Contains("label2 \"10\"", Spin("MoveBarWinStep"));
        Click("MoveBarWinStep", "OnClickClose");
        Assert.Null(GameObject.Find("MoveBarWinStep"));
        Engine.Run(45f);   //10次FreeSpin自己转, 不扣钱
        // Only the triggering spin cost coins: 50000 - PlayCost.
        Assert.Equal(50000 - Db.V_PlayCost, GameServer.Server.Coins);
        Click("FreeSpinEnd", "OnClickClose");
        Assert.Contains("WinNumLab \"$20,000\"", Spin("MoveBarMinigame"));
        long coins = cm.m_DBMgr.m_LvDB.V_GetNowPoint;
        for (int i = 9; i >= 3; i--) Click("Icon" + i, "OnClick");   //从右往左翻: 2,3,5,2,3,5,2
        // Three x2s among the seven flips light the third x2 title.
        Assert.True(GameObject.Find("Titlex2/3").activeSelf);
        GameObject[] values = GameObject.Find("MoveBarMinigame").GetComponent<MoveBarMniGame_pre>().Multiple;
        Assert.Equal(new[] { "x3", "x5" }, new[] { values[0].GetComponent<UISprite>().spriteName, values[1].GetComponent<UISprite>().spriteName });   //没翻的是剩下的倍数
        Engine.Run(2.3f);
        Assert.Contains("label2 \"20,000\"", GameStart.Show("MoveBarWinStep"));
        Engine.Run(10f);
        // 20000 is added to the points read when the mini-game opened, and the server matches.
        Assert.Equal(coins + 20000, cm.m_DBMgr.m_LvDB.V_GetNowPoint);
        Assert.Equal(GameServer.Server.Coins, cm.m_DBMgr.m_LvDB.V_GetNowPoint);
        CanSpinAgain();
    }

    [Fact]
    public void AllJackPot_CountsUpTheJackpotAndThePickGameEndsOnThreeAlike()
    {
        Enter("IndiaGold");
        Spin("AllJackPotReward");
        // A picked diamond's collider goes off, so clicking it again is refused with this reply.
        Click("Dias/DiaSon#1", "OnClickDiamond");
        Assert.Equal("collider off Dias/DiaSon#1\n", GameStart.Command("click Dias/DiaSon#1 OnClickDiamond"));
        // Picking the other eight ends the pick game, and the second Values child shows its end
        // content.
        for (int i = 2; i <= 9; i++) Click("Dias/DiaSon#" + i, "OnClickDiamond");
        Assert.True(GameObject.Find("Values").transform.GetChild(1).Find("ContentEnd").gameObject.activeSelf);
        Engine.Run(4.1f);
        // The diamonds are gone about 4 seconds later; after 16 more seconds the win reads
        // 100,000.
        Assert.Null(GameObject.Find("Dias"));
        Engine.Run(16f);
        Assert.Contains("WinBouns_Lab \"100,000\"", GameStart.Show("AllJackPotReward"));
        Click("AllJackPotReward", "OnClickClose");
        Engine.Run(4.1f);
        Closed(EM_AlertRetVal.forgo);
        CanSpinAgain();
        // 50000 - PlayCost + 100000, matched by the client.
        Assert.Equal(50000 - Db.V_PlayCost + 100000, GameServer.Server.Coins);
        Assert.Equal(GameServer.Server.Coins, cm.m_DBMgr.m_LvDB.V_GetNowPoint);
    }

    [Fact]
    public void PayTable_TheClickFadesInTheMachinesPagesThatPageThroughAndGoesBackToTheGame()
    {
        Enter("PayTables");
        // The console's pay table sprite greys while the pages open over about a second.
        Click("PlayTableBox", "OnClick");
        Assert.Equal("PlayTableGray", GameObject.Find("Console/PlayTableBG").GetComponent<UISprite>().spriteName);
        Engine.Run(1.1f);
        // The second page shows this machine's second table image.
        Assert.Equal("PayTablesPlayTable2", GameObject.Find("MissionGroup_1/BGImg").GetComponent<UISprite>().spriteName);
        // Paging right moves EndObj from page 0 to page 1, and paging left moves it back.
        Click("MissionGroup_0", "OnClickRight");
        Assert.Null(GameObject.Find("MissionGroup_0/EndObj"));
        Assert.NotNull(GameObject.Find("MissionGroup_1/EndObj"));
        Click("MissionGroup_1", "OnClickLeft");
        Assert.NotNull(GameObject.Find("MissionGroup_0/EndObj"));
        // Back to game removes the pages within 1.1 seconds and restores the console sprite.
        Click("MissionGroup_0", "OnClickBackToGame");
        Engine.Run(1.1f);
        Assert.Null(GameObject.Find("MissionGroup_0"));
        Assert.Equal("PlayTable", GameObject.Find("Console/PlayTableBG").GetComponent<UISprite>().spriteName);
        CanSpinAgain();
    }
}
