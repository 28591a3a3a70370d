// The slots screen (issue 5): each job run from the lobby through the start's commands.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests drive the slots screen through GameStart commands, then check labels, reel sprites and the
/// server's coins and requests.
/// </summary>
public class SlotsScreenTests : World
{
    ControlManager m_Cm;

    //从大厅进入关卡, 等到画面可以Spin
    void Enter(string machine, float lobbyTime = 0f)
    {
        // Starts a fresh lobby and keeps its ControlManager. Optional lobby time runs before
        // entering, then it waits up to 400 steps for the spin sprite without asserting.
        m_Cm = StartInLobby().GetComponent<ControlManager>();
        Engine.Run(lobbyTime);
        Assert.Equal(string.Empty, GameStart.Command("enter " + machine));
        for (int i = 0; i < 400 && Sprite("SpinBG") != "spin"; i++) Engine.Step();
    }

    static string Text(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }
    /// <summary>
    /// Returns null when the object is missing, so polls can run while the screen is still loading.
    /// </summary>
    static string Sprite(string name) { GameObject o = GameObject.Find(name); return o == null ? null : o.GetComponent<UISprite>().spriteName; }
    /// <summary>
    /// Every click goes to Console, and an empty reply means it was delivered.
    /// </summary>
    static void Click(string message) { Assert.Equal(string.Empty, GameStart.Command("click Console " + message)); }
    static void Spin() { Click("OnClickSpin"); Click("OnClickedSpinRelease"); }
    //等到可以再Spin
    static int Spins() { return GameServer.Server.Requests.FindAll(r => r.StartsWith("spin ")).Count; }
    /// <summary>
    /// Polls up to 600 steps and never asserts; callers check what follows.
    /// </summary>
    static void WaitCanSpin() { for (int i = 0; i < 600 && Sprite("SpinBG") != "spin"; i++) Engine.Step(); }
    static string Icons(string panel)
    {
        Slots_5_3Pre reels = GameObject.Find(panel).GetComponent<Slots_5_3Pre>();
        // Joins the panel's sprite names in Icons order, so a whole board compares as one string.
        return string.Join(",", System.Array.ConvertAll(reels.Icons, s => s.spriteName));
    }
    //等弹窗打开, 按它的按钮
    static void ClickAlert(string alert, string message)
    {
        // Waits up to 2000 steps for the pop-up, then the click must be accepted.
        for (int i = 0; i < 2000 && GameObject.Find(alert) == null; i++) Engine.Step();
        Assert.Equal(string.Empty, GameStart.Command("click " + alert + " " + message));
    }

    [Fact]
    public void Enter_LoadsWithTheMachineIconAndShowsCoinsBetLinesAndLevel()
    {
        m_Cm = StartInLobby().GetComponent<ControlManager>();
        GameStart.Command("enter DragonPearl");
        Engine.Run(1f);
        Assert.NotNull(GameObject.Find("Img_MissionIcon"));
        for (int i = 0; i < 400 && Sprite("SpinBG") != "spin"; i++) Engine.Step();
        // With bet 5 on 50 lines, TotalBet is 5 × 50 = 250.
        Assert.Equal("$50,000", Text("GoldNum"));
        Assert.Equal("5", Text("Bet"));
        Assert.Equal("250", Text("TotalBet"));
        Assert.Equal("50 LINES", Text("PlayLine"));
        Assert.Equal("1", Text("LvNum"));
        // This machine uses the 5x4 panel: there is no 5x3 panel, and the reels hold 20 sprites.
        Assert.Null(GameObject.Find("Slots5x3"));
        Assert.Equal(20, Icons("Slots5x4").Split(',').Length);
        // The range [0..4] takes indices 0 to 3, the first four names, which must equal row 0 from
        // the slots data.
        Assert.Equal(m_Cm.m_DBMgr.m_slotsDB.F_GetSlotsRowInfo(0), string.Join(",", Icons("Slots5x4").Split(',')[0..4]));
    }

    [Fact]
    public void Tutorial_ANewPlayersFirstSpinIsTheTutorialsBoardWonOnTheClientOnly()
    {
        Tutorial();
        // The tutorial's fixed board is shown and the label gains 100. The server still holds
        // 50000, so that win exists only on the client.
        Assert.Equal("5,2,3,4,5,1,5,4,3,4,3,2,5,1,1", Icons("Slots5x3"));
        Assert.Equal("$50,100", Text("GoldNum"));
        Assert.Equal(50000, GameServer.Server.Coins);
    }

    [Fact]
    public void Bet_AddMinusMaxWithinTheLevelsBetsAndGreyWhileSpinning()
    {
        Enter("LuckySevens");
        Click("OnClickAdd");
        // One step up from 5 gives 10, and TotalBet is 10 × 20 lines = 200. Two steps down go 10
        // to 5 to 2.
        Assert.Equal("10", Text("Bet"));
        Assert.Equal("200", Text("TotalBet"));
        Click("OnClickMinus");
        Click("OnClickMinus");
        Assert.Equal("2", Text("Bet"));
        Click("OnClickMaxBet");
        Assert.Equal("100", Text("Bet"));
        Assert.Equal(m_Cm.m_DBMgr.F_GetStrById(60060), Text("BetTitle"));
        Assert.True(GameObject.Find("MaxClick").GetComponent<UISprite>().enabled);
        //超过最大下注: 回到最小, 再减回到最大
        Click("OnClickAdd");
        Assert.Equal("1", Text("Bet"));
        // The bet wraps from 100 to 1, and TotalBet is 1 × 20 = 20.
        Assert.Equal("20", Text("TotalBet"));
        Assert.False(GameObject.Find("MaxClick").GetComponent<UISprite>().enabled);
        Click("OnClickMinus");
        Assert.Equal("100", Text("Bet"));
        Click("OnClickAdd");
        // During the spin, Add is greyed and its collider is off. The click still replies empty,
        // but the bet stays 1.
        Spin();
        Assert.Equal("addNot", Sprite("AddBG"));
        Assert.False(GameObject.Find("AddBox").GetComponent<BoxCollider>().enabled);
        Click("OnClickAdd");
        Assert.Equal("1", Text("Bet"));
        WaitCanSpin();
        Assert.Equal("add", Sprite("AddBG"));
    }

    [Fact]
    public void Spin_TakesCoinsStopsOnTheReplyShowsLinesCountsTheWinStopsEarlyAndRefusesWithoutCoins()
    {
        Enter("LuckySevens");
        Spin();
        Engine.Run(0.5f);
        // Half a second in, the reels do not yet show the reply's board.
        Assert.NotEqual("1,2,3,4,5,6,7,8,1,2,3,4,5,6,7", Icons("Slots5x3"));
        Engine.Run(0.7f);
        // By 1.2 seconds the bet of 5 × 20 = 100 is off the label.
        Assert.Equal("$49,900", Text("GoldNum"));
        WaitCanSpin();
        Assert.Equal("1,2,3,4,5,6,7,8,1,2,3,4,5,6,7", Icons("Slots5x3"));
        //第二次: 两条线 25 + 100, 按停止键提前停
        Spin();
        // The second press stops the reels early.
        Spin();
        Engine.Run(1.2f);
        Assert.Equal("5,3,2,5,3,8,5,3,1,5,6,4,7,2,6", Icons("Slots5x3"));
        bool lineShown = false;
        // Engine.Step sits in the loop's increment, and the line label is sampled over 200 steps
        // because it changes while lines are shown.
        for (int i = 0; i < 200; i++, Engine.Step()) lineShown |= Text("SlotLineIdLab") == "LINE 1 PAYS 25";
        Assert.True(lineShown);
        // 25 + 100 = 125, and 50000 - 100 - 100 + 125 = 49,925 on both sides.
        Assert.Equal("$125", Text("WinNum"));
        Assert.Equal("$49,925", Text("GoldNum"));
        Assert.Equal(49925, GameServer.Server.Coins);
        //钱不够: 服务器不转, 退回下注, 打开商店
        GameServer.Server.Coins = 1000;
        // Max bet is 100 × 20 = 2000, more than the 1000 coins.
        Click("OnClickMaxBet");
        Spin();
        Engine.Run(2f);
        Assert.Equal("spin", Sprite("SpinBG"));
        Assert.Equal("5,3,2,5,3,8,5,3,1,5,6,4,7,2,6", Icons("Slots5x3"));
        // The client's points still read 49,925.
        Assert.Equal(49925, m_Cm.m_DBMgr.m_LvDB.V_GetNowPoint);
        Assert.NotNull(GameObject.Find("Shop"));
    }

    [Fact]
    public void AutoSpin_FromTheLongPressMenuSpinsByItselfUntilStoppedAndAcrossTheFreeSpinPopup()
    {
        Enter("LuckySevens");
        Click("OnClickFast");
        Assert.True(GameObject.Find("FastClick").GetComponent<UISprite>().enabled);
        // Holding the press with no release for 1.1 seconds opens the auto-spin menu.
        Click("OnClickSpin");
        Engine.Run(1.1f);
        Assert.NotNull(GameObject.Find("AutoSpinPlane"));
        // Choosing 5 closes the menu, shows 5 left and turns the button to AutoStop.
        Click("OnClick5");
        Assert.Null(GameObject.Find("AutoSpinPlane"));
        Assert.Equal("5", Text("AutoSpinNum"));
        Assert.Equal("AutoStop", Sprite("SpinBG"));
        Engine.Run(1.8f);
        Assert.Equal("1,2,3,4,5,6,7,8,1,2,3,4,5,6,7", Icons("Slots5x3"));
        for (int i = 0; i < 200 && Text("AutoSpinNum") != "4"; i++) Engine.Step();
        // A press during auto-spin stops it. The button shows AutoSpinNot until the running spin
        // ends, then the count label is disabled.
        Spin();
        Assert.Equal("AutoSpinNot", Sprite("SpinBG"));
        WaitCanSpin();
        Assert.False(GameObject.Find("AutoSpinNum").GetComponent<UILabel>().enabled);
        //再自动10次: 第二次中FreeSpin, 开始弹窗自己关掉, FreeSpin接着转
        Click("OnClickSpin");
        Engine.Run(1.1f);
        Click("OnClick10");
        for (int i = 0; i < 600 && GameObject.Find("FreeSpinStart") == null; i++) Engine.Step();
        // Coins are the same at the start pop-up and at the second free spin, so free spins take
        // no bet.
        Assert.Equal(49825, GameServer.Server.Coins);
        for (int i = 0; i < 600 && Text("FreeNumLab") != "2"; i++) Engine.Step();
        Assert.Null(GameObject.Find("FreeSpinStart"));
        // One of the ten auto-spins is used, and the count stays 9 through the free spins.
        Assert.Equal(9, m_Cm.m_DBMgr.m_slotsDB.V_AutoSpinNum);
        Assert.Equal(49825, GameServer.Server.Coins);
    }

    [Fact]
    public void FreeSpins_StartCountSpinWithoutCostAndShowTheirTotalAtTheEnd()
    {
        Enter("LuckySevens");
        // Three paid spins give no win, a 125 win, then the free spin trigger: 50000 - 300 + 125 =
        // 49,825.
        for (int n = 0; n < 3; n++)
        {
            WaitCanSpin();
            Spin();
        }
        for (int i = 0; i < 2000 && GameObject.Find("FreeSpinStart") == null; i++) Engine.Step();
        Assert.Equal("10", Text("FreeMoreNum"));
        ClickAlert("FreeSpinStart", "OnClickStart");
        Engine.Run(1f);
        Assert.Equal("10", Text("FreeNumAllLab"));
        Assert.Equal("1", Text("FreeNumLab"));
        Assert.Equal(49825, GameServer.Server.Coins);
        for (int i = 0; i < 2000 && GameObject.Find("FreeSpinEnd") == null; i++) Engine.Step();
        // The end pop-up totals 625, already paid: 49,825 + 625 = 50,450.
        Assert.Equal("625", Text("FreeSpinEnd/FreeWinNum"));
        Assert.Equal(50450, GameServer.Server.Coins);
        ClickAlert("FreeSpinEnd", "OnClickClose");
        WaitCanSpin();
        Engine.Run(3f);
        Assert.Equal("0", Text("FreeNumLab"));
        Assert.Equal("$50,450", Text("GoldNum"));
        Spin();
        WaitCanSpin();
        // The next paid spin costs 100 again: 50,350.
        Assert.Equal(50350, GameServer.Server.Coins);
    }

    [Fact]
    public void AfterSpin_OpensBigWinLevelUpJackpotAndTheBonusGameThenLetsSpinAgain()
    {
        Enter("FruitParty");
        Click("OnClickMaxBet");
        Spin();
        // The jackpot appears before the big win pop-up.
        for (int i = 0; i < 200 && GameObject.Find("JackPot") == null; i++) Engine.Step();
        Assert.NotNull(GameObject.Find("JackPot"));
        //按一下数完, 再按一下收下
        ClickAlert("BigWinEff", "OnClickClose");
        Assert.Equal("150,000", Text("BigWinEff/Main/WinNum"));
        // A press while the pop-up is open is refused, and the button shows spinNot.
        Spin();
        Assert.Equal("spinNot", Sprite("SpinBG"));
        ClickAlert("BigWinEff", "OnClickClose");
        ClickAlert("PlayerLvUp", "OnClickclose");
        WaitCanSpin();
        Engine.Run(3f);
        // 50000 - 2500 + 150000 + 2000 = 199,500 on the label and the server; the flying coin
        // object is gone.
        Assert.Equal("$199,500", Text("GoldNum"));
        Assert.Null(GameObject.Find("GoleNumFather"));
        Assert.Equal("2", Text("LvNum"));
        Assert.Equal(50000 - 2500 + 150000 + 2000, GameServer.Server.Coins);
        Spin();
        ClickAlert("BigWinEff", "OnClickClose");
        ClickAlert("BigWinEff", "OnClickClose");
        ClickAlert("PlayerLvUp", "OnClickclose");
        WaitCanSpin();
        Assert.Equal("3", Text("LvNum"));
        Spin();
        ClickAlert("PlayerLvUp", "OnClickclose");
        // The third spin's level-up leads off the slot screen: Console is removed and the
        // mini-game flag is set.
        for (int i = 0; i < 400 && GameObject.Find("Console") != null; i++) Engine.Step();
        Assert.Null(GameObject.Find("Console"));
        Assert.True(m_Cm.m_DBMgr.m_RedoubleDB.V_IsPlayedMiniGame);
    }

    [Fact]
    public void ScreenWidgets_ExpBarJackpotNoticeMissionAnimRankBadgesAndWildProp()
    {
        //大厅10秒后取得奖池公告
        Enter("LuckySevens", 10f);
        Assert.Equal("1", Text("LvNum"));
        // The notice text holds the rank name.
        Assert.Contains("Lucky Player", Text("JackPotStr"));
        Assert.NotNull(GameObject.Find("RaceDouble/Father"));
        Assert.Equal(string.Empty, GameStart.Command("click RaceDouble OnClick"));
        Assert.NotNull(GameObject.Find("ActiveInfo"));
        GameStart.Command("close");
        Assert.Equal(string.Empty, GameStart.Command("click TruBo/Info OnClickFirst"));
        Assert.Null(GameObject.Find("TruBo/Info/FirstObj"));
        // OnClickFirst hides FirstObj and turns off the race box collider; FirstObj is back about
        // 8 seconds later.
        Assert.False(GameObject.Find("TruBo/Info/RaceBox").GetComponent<BoxCollider>().enabled);
        //徽章飞到终点, 再从(600,300)按下一个缓动飞
        TestMove_pre move = GameObject.Find("TruBo/Move").GetComponent<TestMove_pre>();
        int leg = move.index;
        Holoville.HOTween.EaseType ease = move.m_ease;
        Vector3 before = move.transform.localPosition;
        // before keeps the last position of the leg that was flying, and the loop ends when index
        // moves on.
        for (int i = 0; i < 400 && move.index == leg; i++, Engine.Step()) before = move.transform.localPosition;
        // The old leg ended within 30 units of m_end, and the new one starts within 30 of
        // (600,300) with a different ease.
        Assert.True((move.m_end - before).magnitude < 30f);
        Assert.True((new Vector3(600, 300, 0) - move.transform.localPosition).magnitude < 30f);
        Assert.NotEqual(ease, move.m_ease);
        Engine.Run(8f);
        Assert.NotNull(GameObject.Find("TruBo/Info/FirstObj"));
        MissionAnim_pre anim = GameObject.Find("MissionAnim").GetComponent<MissionAnim_pre>();
        // The mission animation's sprite shows while playing and is off 2 seconds later.
        anim.F_StartPlay();
        Assert.True(anim.AnimSprite.enabled);
        Engine.Run(2f);
        Assert.False(anim.AnimSprite.enabled);
        //没有Wild道具时用不了
        Assert.Equal(string.Empty, GameStart.Command("click PropPanel OnClickWild"));
        Spin();
        WaitCanSpin();
        // With no wild prop, the next spin request carries no prop= parameter.
        Assert.DoesNotContain("prop=", GameServer.Server.Requests.FindLast(r => r.StartsWith("spin ")));
        // One spin gives 10% experience.
        Assert.Equal("10%", Text("ExpNum"));
    }

    [Fact]
    public void LevelBar_TheClickShowsTheRankLog_ARefusedLogStillAnswersWithTheLastOne()
    {
        Enter("LuckySevens");
        Assert.Equal(string.Empty, GameStart.Command("click LvExp OnClick"));
        Engine.Run(0.2f);
        // The rank log shows, and a second click closes it.
        Assert.Contains("LeftName \"Lucky Player\"", GameStart.Show("CountLevel"));
        Assert.Equal(string.Empty, GameStart.Command("click LvExp OnClick"));
        Assert.Null(GameObject.Find("CountLevel"));
        m_Cm.m_WebHelper.V_WebUrl = GameStart.ServerUrl + "refused/slot/";   //没有回复文件的路径: 回复都是<root/>
        Assert.Equal(string.Empty, GameStart.Command("click LvExp OnClick"));
        Engine.Run(0.2f);
        // A refused reply still opens the log with the last names.
        Assert.Contains("LeftName \"Lucky Player\"", GameStart.Show("CountLevel"));
    }

    [Fact]
    public void DoubleGame_AWinDoublesTheStakeAndShowsTheCard_ALossTakesTheWinAway()
    {
        Enter("LuckySevens");
        Spin();
        WaitCanSpin();
        Spin();
        WaitCanSpin();
        // A win enables the double button.
        Assert.NotNull(GameObject.Find("BtnDouble"));
        Click("OnClickDouble");
        Assert.Equal(string.Empty, GameStart.Command("click Pick1 OnClick"));
        // Pick1 wins: the card shows 3 and the 125 win doubles to 250, so 50000 - 200 + 250.
        Assert.Equal("3", Sprite("DoubleGame/Pai(Clone)/PaiSprite"));
        Assert.Equal("250", Text("DoubleValue"));
        Assert.Equal(50000 - 200 + 250, GameServer.Server.Coins);
        // Pick2 loses: the value drops to 0, Pick1 is gone, and closing leaves 50000 - 200.
        Assert.Equal(string.Empty, GameStart.Command("click Pick2 OnClick"));
        Assert.Equal("0", Text("DoubleValue"));
        Assert.Equal("no active object Pick1\n", GameStart.Command("click Pick1 OnClick"));
        Assert.Equal(string.Empty, GameStart.Command("click DoubleGame OnClickClose"));
        Assert.Equal(50000 - 200, GameServer.Server.Coins);
        Assert.Equal(GameServer.Server.Coins, m_Cm.m_DBMgr.m_LvDB.V_GetNowPoint);
    }

    //正在放的声音
    static string Music() { return GameStart.Show("ControlManager").Split('\n')[0]; }

    [Fact]
    public void MachineMusic_BackgroundSpinAndFreeSpinMusicPlayAndStopAsTheScreenSays_TheFreeSpinStartIsTheMachines()
    {
        Enter("JungleBeat");
        // 4.5 seconds after entering, the machine's background music is playing.
        Engine.Run(4.5f);
        Assert.Contains("<playing JungleBG>", Music());
        Spin();
        Assert.Contains("<playing Spin>", Music());
        WaitCanSpin();
        Engine.Run(6f);   //没中奖: 5秒后停
        Assert.DoesNotContain("<playing Spin>", Music());
        //FreeSpin的开始画面是这台机器的; FreeSpin中换成FreeSpin的背景与转动音乐, 结束时停下
        Spin();
        for (int i = 0; i < 600 && GameObject.Find("FreeSpinStart") == null; i++) Engine.Step();
        Engine.Run(0.5f);
        // The start pop-up is this machine's own: its background sprite, count, and the positions
        // of the count and start box.
        Assert.Equal("FreeSpinStartBG", Sprite("StartBG"));
        Assert.Equal("2", Text("FreeSpinNum2"));
        Assert.Equal(new Vector3(0, -40, -1), GameObject.Find("FreeSpinNum2").transform.localPosition);
        Assert.Equal(new Vector3(0, -170, -1), GameObject.Find("StartBox").transform.localPosition);
        ClickAlert("FreeSpinStart", "OnClickStart");
        Engine.Run(1f);
        // During free spins, the free spin background and spin music replace the machine's
        // background; closing the end pop-up stops both.
        Assert.Contains("<playing JungleFreeBG>", Music());
        Assert.Contains("<playing FreeSpin>", Music());
        Assert.DoesNotContain("<playing JungleBG>", Music());
        ClickAlert("FreeSpinEnd", "OnClickClose");
        Assert.DoesNotContain("<playing JungleFreeBG>", Music());
        Assert.DoesNotContain("<playing FreeSpin>", Music());
        WaitCanSpin();
        Spin();
        // The next paid spin brings back the machine's background and spin music.
        Assert.Contains("<playing JungleBG>", Music());
        Assert.Contains("<playing Spin>", Music());
    }

    //等到done, 记下其间Reward中显示过的特效
    static void Played(List<string> played, System.Func<bool> done)
    {
        // Collects the names of Reward's active children at each step, in first-seen order, until
        // done or 2000 steps.
        for (int i = 0; i < 2000 && !done(); i++)
        {
            Engine.Step();
            GameObject reward = GameObject.Find("Reward");
            if (reward == null) continue;
            foreach (Transform eff in reward.transform)
                if (eff.gameObject.activeSelf && !played.Contains(eff.name)) played.Add(eff.name);
        }
    }

    [Fact]
    public void AfterSpinEffects_EachPlaysInTurnOnTheSpinThatCarriesItThenSpinComesBack()
    {
        m_Cm = StartInLobby().GetComponent<ControlManager>();
        GameStart.Command("enter MagicReels");
        List<string> played = new List<string>();
        Played(played, () => Sprite("SpinBG") == "spin");   //进关卡时立着的Wild
        Spin();
        // Stops once the last effect has shown and the screen can spin.
        Played(played, () => played.Contains("BlockIcon1") && Sprite("SpinBG") == "spin");
        // The lists are compared in order, so this checks the order the effects played as well as
        // which ones did.
        Assert.Equal(new[] { "StandWild", "HotSymbol", "CompassWild", "NtoNWild", "MiddleBigIcon", "Reveal", "ChangeWild", "BigRankWild",
            "Movie", "BigIcon1", "IconWild", "PositionBonus", "BlockIcon1" }, played);
        Engine.Run(8f);
        // 50000 - 100 + 125 = 50,025.
        Assert.Equal("$50,025", Text("GoldNum"));
        Assert.Equal(50025, GameServer.Server.Coins);
    }

    [Fact]
    public void WaysMachine_ThreeFourFiveReelsShowTheWinAtTheReplysPositions()
    {
        Enter("WildWest");
        // The panel holds 19 sprites.
        Assert.Equal(19, Icons("Slots345").Split(',').Length);
        Spin();
        WaitCanSpin();
        Spin();
        ClickAlert("PlayerLvUp", "OnClickclose");
        Engine.Run(3f);
        Assert.Equal("2,6,1,5,6,3,8,6,4,1,7,2,3,6,5,8,4,1,7", Icons("Slots345"));
        // The win boxes animate at reply positions 1, 4, 7 and 13.
        Assert.Equal(new[] { 1, 4, 7, 13 }, m_Cm.m_DBMgr.m_slotsDB.V_RewardBoxAnim.ToArray());
        Assert.Equal("$40", Text("WinNum"));
    }

    [Fact]
    public void Respin_ATriggeringSpinRunsItsRespinsByItselfWithoutBetThenSpinsNormallyAgain()
    {
        Enter("RespinRiches");
        Spin();
        // Waits for the respin counter to reach 1, up to 400 steps.
        for (int i = 0; i < 400 && m_Cm.m_DBMgr.m_slotsDB.V_RespinNum != 1; i++) Engine.Step();
        // The triggering spin and the first respin make two requests.
        Assert.Equal(2, Spins());   //触发之后第一次Respin自己转
        Assert.NotNull(GameObject.Find("Reward/Respin"));   //Respin特效留到全部Respin结束
        Spin();   //Respin中按Spin只是停下, 不多转
        for (int i = 0; i < 1000 && (m_Cm.m_DBMgr.m_slotsDB.V_RespinNum != -1 || Sprite("SpinBG") != "spin"); i++) Engine.Step();
        // The trigger plus two respins make three; the extra press sent no request.
        Assert.Equal(3, Spins());
        Assert.Null(GameObject.Find("Reward/Respin"));
        Engine.Run(8f);
        Assert.Equal("$50,025", Text("GoldNum"));   //只付触发的一次, 最后一次赢125
        Assert.Equal(50025, GameServer.Server.Coins);
        Spin();
        WaitCanSpin();
        Assert.Equal(4, Spins());
        // 50025 - 100, since the next spin is paid again.
        Assert.Equal("$49,925", Text("GoldNum"));
    }
}
