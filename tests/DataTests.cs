/*
 * Exercises DBManager and its MissionDB and SlotsMachineDB in a lobby started through World. Each
 * test advances simulated time with Engine.Run or Engine.Step, then reads the outcome from the
 * scene, the data objects or GameServer.Server. Event replies are caught by a Seen recorder
 * registered on the event manager, so Listen has to be called before the request that triggers the
 * event. Enter starts the lobby, enters a machine by console command and waits seven seconds, so
 * slot data is read only after the machine screen has loaded.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class DataTests : World
{
    /// <summary>
    /// Stores the first payload of each event it receives, or the event id when that payload is
    /// null, so a whole delivery list can be checked with one assertion.
    /// </summary>
    class Seen : EventHandler
    {
        public List<object> Got = new List<object>();
        public void HandleEventMsg(EM_GAMEEVENT eventId, object p1, object p2) { Got.Add(p1 ?? eventId); }
    }

    /// <summary>
    /// Reached through the static control manager on ViewBase, and every test here calls
    /// StartInLobby or Enter before touching it.
    /// </summary>
    DBManager Db { get { return ViewBase.m_ControlMgr.m_DBMgr; } }

    /// <summary>
    /// Registers a new recorder for one event; it only records deliveries sent after registration.
    /// </summary>
    Seen Listen(EM_GAMEEVENT ev)
    {
        Seen s = new Seen();
        ViewBase.m_ControlMgr.m_EventMgr.RegisterEvent(ev, s);
        return s;
    }

    //进入关卡并等到加载完
    void Enter(string machine)
    {
        StartInLobby();
        // An empty reply means the console accepted the command; an error text such as "no machine
        // Nope" fails the assertion here.
        Assert.Equal("", GameStart.Command("enter " + machine));
        // The tests here wait seven simulated seconds for the machine screen to finish loading.
        Engine.Run(7f);
    }

    [Fact]
    public void StrRowNum_CountsBreaks_SkipsColourTags_WideCharsCountTwice()
    {
        StartInLobby();
        // The C# literal holds a backslash followed by n, not a newline; the expected two rows
        // show that this two-character sequence is counted as a break.
        Assert.Equal(2, Db.F_GetStrRowNum(5, "abc\\nabc"));
        Assert.Equal(1, Db.F_GetStrRowNum(2, "[ff0000]abcd[-]"));
        Assert.Equal(2, Db.F_GetStrRowNum(2, "中文字"));
        // An empty string still reports one row, not zero.
        Assert.Equal(1, Db.F_GetStrRowNum(2, ""));
    }

    [Fact]
    public void EnterMachine_ShowsItsAtlasIcon_InitsTheSlots_RefusesASecondChange()
    {
        StartInLobby();
        // An unknown machine, a missing argument or a click without a message each return an error
        // line instead of an empty reply.
        Assert.Equal("no machine Nope\n", GameStart.Command("enter Nope"));
        Assert.Equal("no machine \n", GameStart.Command("enter"));
        Assert.Equal("no alert style \n", GameStart.Command("alert"));
        Assert.Equal("no seconds \n", GameStart.Command("run"));
        Assert.Equal("click needs OBJECT MESSAGE\n", GameStart.Command("click Camera"));
        // A second enter while the first scene change is still running is refused with "changing
        // scene", so the machine loaded below is GoldRush.
        GameStart.Command("enter GoldRush");
        Assert.Equal("changing scene\n", GameStart.Command("enter LuckySevens"));
        Engine.Run(1f);
        // One second in, the loading screen is up and its mission icon already names the machine
        // being entered; the icon's atlas also holds sprites of other machines.
        UISprite icon = GameObject.Find("Img_MissionIcon").GetComponent<Img_MissionIcon_pre>().MissionIcon;
        Assert.Equal("GoldRush", icon.spriteName);
        Assert.Contains("PharaohGold", icon.atlas.GetListOfSprites());
        Assert.NotNull(GameObject.Find("LoadingTip"));
        // The slot data is switched to the entered mission before loading finishes.
        Assert.Equal(2001, Db.m_slotsDB.V_NowMission.Id);
        // A change requested during loading does not replace the running one: the wanted scene
        // stays "Game", and once loading completes the lobby view and the icon are gone and the
        // changing flag is cleared.
        Db.F_ChangeScence("Scence", false, false);
        Assert.Equal("Game", Db.V_GetWantScenceName);
        Engine.Run(6f);
        Assert.Null(GameObject.Find("Camera").GetComponent<ScenceView>());
        Assert.Null(GameObject.Find("Img_MissionIcon"));
        Assert.False(Db.V_IfChangeing);
    }

    [Fact]
    public void MachineIcon_NotInTheAtlases_ComesFromItsResourceFile()
    {
        StartInLobby();
        // A machine with no sprite in the atlases takes its icon from icon/<name>.png under the
        // data path; only the presence of a texture is checked, not its content.
        Directory.CreateDirectory(Path.Combine(DataPath, "icon"));
        File.WriteAllBytes(Path.Combine(DataPath, "icon", "MagicBox.png"), new byte[] { 1, 2, 3 });
        GameStart.Command("enter MagicBox");
        Engine.Run(1f);
        UISprite icon = GameObject.Find("Img_MissionIcon").GetComponent<Img_MissionIcon_pre>().MissionIcon;
        Assert.Equal("icon/MagicBox.png", icon.spriteName);
        Assert.NotNull(icon.atlas.spriteMaterial.mainTexture);
    }

    [Fact]
    public void ChangeScence_NoticeWaitsForItsEnd_HiddenHidesTheLoading_IconOnlyShowsTheIcon()
    {
        StartInLobby();
        // PackNameRes chooses the icon shown by the loading screen for a change that is not a
        // machine entry.
        Db.PackNameRes = "WildWest";
        // With the fourth argument true, the loading label object is shown together with the
        // WildWest icon.
        Db.F_ChangeScence("MiniGame", false, false, true);
        Engine.Run(1f);
        Assert.True(Db.LoadingObjLab.activeSelf);
        Assert.Equal("WildWest", GameObject.Find("Img_MissionIcon").GetComponent<Img_MissionIcon_pre>().MissionIcon.spriteName);
        Engine.Run(7f);
        Assert.Null(GameObject.Find("Camera"));
        // With the second argument true, the change stops at 100% with V_IfChangeing still set,
        // and the flag clears only after F_ChangeScenceEnd plus a short step.
        Db.F_ChangeScence("Quit", true);
        Engine.Run(7f);
        Assert.Equal("100%", Db.LoadingValue.text);
        Assert.True(Db.V_IfChangeing);
        Db.F_ChangeScenceEnd();
        Engine.Run(0.2f);
        Assert.False(Db.V_IfChangeing);
        // With only a scene name given, the loading panel's parent stays hidden during the load,
        // and the lobby still appears after the remaining time.
        Db.F_ChangeScence("Scence");
        Engine.Run(1f);
        Assert.False(Db.LoadingObjFather.activeSelf);
        Engine.Run(6f);
        Assert.NotNull(GameObject.Find("Camera"));
        Db.F_ChangeScence("Game", false, false);
        Assert.Equal("test", Db.V_GetWantScenceName);
    }

    [Fact]
    public void SlotList_GivesChaptersByIdAndName_OpensByLevel_KeepsComingSoon()
    {
        StartInLobby();
        // The recorder is registered before the request so that the missionInfoOk reply, with
        // payload 0, is captured on the next step.
        Seen ok = Listen(EM_GAMEEVENT.missionInfoOk);
        MissionDB missions = Db.m_MissionDB;
        GameServer.Server.FreeSpins["1002"] = 4;   //服务器上还剩的FreeSpin
        missions.F_GetAllSlotsInfo();
        Engine.Step();
        Assert.Equal(new List<object> { 0 }, ok.Got);
        Assert.Equal(24, missions.V_MissionNum);
        // The same chapter is found by F_GetChapterInfoById with 1002 and by F_GetChapterInfoById2
        // with 2; an unknown id or name gives null.
        Assert.Equal("FruitParty", missions.F_GetChapterInfoById(1002).name);
        Assert.Equal("FruitParty", missions.F_GetChapterInfoById2(2).name);
        Assert.Null(missions.F_GetChapterInfoById(999));
        Assert.Null(missions.F_GetChapterInfoByName("Nope"));
        MissionDB.MissionInfo fruit = missions.F_GetChapterInfoByName("FruitParty");
        Assert.Equal(new List<int> { 10, 11 }, fruit.IconOut[0]);
        Assert.Equal(new List<long> { 100000, 500000, 1000000 }, fruit.AllJackPot);
        // islcok starts true, stays true after CheckIsMissionIsOpen(2) and clears only with 3.
        Assert.True(fruit.islcok);
        missions.CheckIsMissionIsOpen(2);
        Assert.True(fruit.islcok);
        missions.CheckIsMissionIsOpen(3);
        Assert.False(fruit.islcok);
        // Adding 5 free spins at index 2 adds to the 4 already on the server, giving 9; index 99
        // leaves this chapter unchanged.
        missions.F_ChangeMissionFreeSpin(2, true, 5);
        missions.F_ChangeMissionFreeSpin(99, true, 5);
        Assert.Equal(4 + 5, fruit.FreeTime);
        // After AddComingSoon, removing VampireCash and a name that is not listed leaves only
        // TellersMagic.
        Assert.True(missions.F_GetChapterInfoByName("VampireCash").IsCome);
        missions.AddComingSoon();
        missions.DelComingSoon("VampireCash");
        missions.DelComingSoon("Nope");
        Assert.Equal(new List<string> { "TellersMagic" }, missions.V_ComingSoon);
    }

    [Fact]
    public void TournamentNotices_NameTheirMachine()
    {
        StartInLobby();
        MissionDB missions = Db.m_MissionDB;
        // The race reply fills the tournament notices; the current notice's sid resolves to
        // LuckySevens, and an unknown key gives null.
        missions.F_GetRaceInfo();
        Engine.Step();
        Assert.Equal("LuckySevens", missions.F_GetChapterInfoById2(missions.F_GetScenceTournament(missions.F_GetScenceTournamentIndex()).sid).name);
        Assert.Null(missions.F_GetScenceTournament("nope"));
    }

    [Fact]
    public void Machine_InitialisedFromItsMission_ReelIconsAndRandomIconsRespectExclusions()
    {
        Enter("FruitParty");
        SlotsMachineDB slots = Db.m_slotsDB;
        // FruitParty starts with 25 lines at a bet of 5 per line, so the play cost is 25 × 5 =
        // 125.
        Assert.Equal(25, slots.V_SelectRuleNum);
        Assert.Equal(5, slots.V_SelMult);
        Assert.Equal(125, slots.V_PlayCost);
        // Row info is a comma list with three entries; index 5 gives three -1 entries.
        Assert.Equal(3, slots.F_GetSlotsRowInfo(4).Split(',').Length);
        Assert.Equal("-1,-1,-1", slots.F_GetSlotsRowInfo(5));
        // Fifty draws per case: icons 9, 10 and 11 must never come up for first argument 0, and 9
        // must never come up for 2.
        for (int i = 0; i < 50; i++)
        {
            Assert.DoesNotContain(slots.F_GetRandomSlotsIcon(0, 0), new[] { 9, 10, 11 });
            Assert.NotEqual(9, slots.F_GetRandomSlotsIcon(2, 0));
        }
    }

    [Fact]
    public void LinesAndMoneyLimitedBet_OneLineOrAll_AndTheBetThatTheMoneyAllows()
    {
        Enter("LuckySevens");
        SlotsMachineDB slots = Db.m_slotsDB;
        // One-line mode selects a single line, and turning it off restores LuckySevens' 20 lines.
        slots.F_SetUseRuleLine(true);
        Assert.Equal(1, slots.V_SelectRuleNum);
        slots.F_SetUseRuleLine(false);
        Assert.Equal(20, slots.V_SelectRuleNum);
        // From the 50,000 start, 1,000 left keeps a bet of 50 per line (50 × 20 lines = 1,000),
        // and 0 left drops the bet to 1.
        Db.m_LvDB.F_ChangePlayerPoint(-49000);
        slots.F_SetCanUseBet();
        Assert.Equal(50, slots.V_SelMult);
        Db.m_LvDB.F_ChangePlayerPoint(-1000);
        slots.F_SetCanUseBet();
        Assert.Equal(1, slots.V_SelMult);
    }

    [Fact]
    public void TimeBar_StartsWithoutPaying_NotWithoutCoins()
    {
        Enter("LuckySevens");
        SlotsMachineDB slots = Db.m_slotsDB;
        Seen bar = Listen(EM_GAMEEVENT.TimeBar);
        // The time bar starts without charging: the reply carries payload 1 and the server still
        // holds 50,000.
        slots.F_TimeBarServer();
        Engine.Step();
        Assert.Equal(new List<object> { 1 }, bar.Got);
        Assert.Equal(50000, GameServer.Server.Coins);
        GameServer.Server.Coins = 0;
        // With the server's coins at 0, a second request brings no further event.
        slots.F_TimeBarServer();
        Engine.Step();
        Assert.Single(bar.Got);
    }
}
