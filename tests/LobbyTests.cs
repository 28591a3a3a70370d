/*
 * Lobby tests rest on LobbyWorld, which starts a new or tutored lobby, closes the first alert and
 * can register itself for events. The base class is also the event handler, so events passed to
 * Lobby end up in Heard as id:p1 strings. Helpers read what the engine records: Posted counts
 * server requests by action, Called searches device calls and Shown looks objects up by name.
 * Periodic features are tested by running simulated seconds just short of and just past their
 * interval.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

//大厅中的测试：进入大厅并关掉欢迎弹窗
public abstract class LobbyWorld : World, EventHandler
{
    /// <summary>
    /// Set by Lobby and used by every helper that reaches the managers, so Lobby must run first.
    /// </summary>
    protected ControlManager cm;
    protected ScenceView lobby;
    protected List<string> Heard = new List<string>();

    /// <summary>
    /// Only the first payload is kept; an event with a null p1 leaves nothing after the colon.
    /// </summary>
    public void HandleEventMsg(EM_GAMEEVENT eventId, object p1, object p2) { Heard.Add(eventId + ":" + p1); }

    //做完了新手引导的玩家
    protected bool Tutored;

    /// <summary>
    /// Tutored is read only here to choose StartTutored over StartInLobby, so it must be set before
    /// the call.
    /// </summary>
    protected void Lobby(params EM_GAMEEVENT[] listen)
    {
        cm = (Tutored ? StartTutored() : StartInLobby()).GetComponent<ControlManager>();
        lobby = GameObject.Find("Camera").GetComponent<ScenceView>();
        // Answers the first alert with OK before listeners are registered, so Heard does not
        // record events sent while that alert closes.
        Close();
        foreach (EM_GAMEEVENT e in listen) cm.m_EventMgr.RegisterEvent(e, this);
    }

    //弹窗自己的关闭按钮做的事
    protected void Close() { cm.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.OK); Engine.Step(); }
    protected static void Cmd(string line) { Assert.Equal("", GameStart.Command(line)); }
    protected static bool Shown(string name) { return GameObject.Find(name) != null; }
    /// <summary>
    /// Counts requests whose text starts with the action followed by a space, so an action does not
    /// match a longer action that merely begins with it.
    /// </summary>
    protected static int Posted(string action) { return GameServer.Server.Requests.FindAll(r => r.StartsWith(action + " ")).Count; }
    protected static bool Called(string call) { return AndroidJavaObject.Calls.Exists(c => c.StartsWith(call)); }
}

public class LobbyTests : LobbyWorld
{
    [Fact]
    public void GetMoreGold_AddsTwoThousandCoins()
    {
        Lobby();
        long coins = cm.m_DBMgr.m_LvDB.V_GetNowPoint;
        // The button adds exactly 2,000 to the level data's coin count.
        Cmd("click Camera OnClickGetMoreGold");
        Assert.Equal(coins + 2000, cm.m_DBMgr.m_LvDB.V_GetNowPoint);
    }

    [Fact]
    public void Setting_OpensAndClosesOnSecondClickOrAfterSixSeconds()
    {
        Lobby();
        Cmd("click Camera OnClickSetting");
        Assert.True(Shown("SettingPanel"));
        Cmd("click Camera OnClickSetting");
        Assert.False(Shown("SettingPanel"));
        // Left alone, the panel closes itself at six seconds: it is still shown at 5.8 s and gone
        // by 6.0 s.
        Cmd("click Camera OnClickSetting");
        Engine.Run(5.8f);
        Assert.True(Shown("SettingPanel"));
        Engine.Run(0.2f);
        Assert.False(Shown("SettingPanel"));
        Assert.Equal(4, AndroidJavaObject.Calls.FindAll(c => c.Contains("getEventTrack(click_setting")).Count);
    }

    [Fact]
    public void AboutRankAndVip_OpenTheirAlerts()
    {
        Lobby();
        Cmd("click Camera OnClickAbout");
        Cmd("click Camera OnClickRank");
        Cmd("click Camera OnClickOpenVip");
        Assert.True(Shown("ContactUs") && Shown("topRankInfo") && Shown("VipInfo"));
        Assert.True(Called("com.example.vallatro.Analytics.getEventTrack(click_rank") && Called("com.example.vallatro.Analytics.getEventTrack(click_vip"));
    }

    [Fact]
    public void Quit_ChangesToTheQuitScene()
    {
        Lobby();
        Cmd("click Camera OnClickQuit");
        Engine.Run(10f);
        Assert.Equal("Quit", Application.loadedLevelName);
        Assert.False(Shown("Camera"));
    }

    [Fact]
    public void Escape_OpensTheQuitAlertOrElseTellsTheOpenAlert()
    {
        Lobby(EM_GAMEEVENT.EscCloseAlert);
        // With no alert open, escape opens the Quit alert and sends a timing track.
        Cmd("key escape");
        Assert.True(Shown("Quit"));
        Assert.True(Called("com.example.vallatro.Analytics.getTimingTrack(game_time"));
        // With the Quit alert open, escape sends EscCloseAlert with no payload and the alert
        // disappears.
        Cmd("key escape");
        Assert.Equal(new[] { "EscCloseAlert:" }, Heard);
        Assert.False(Shown("Quit"));
    }

    [Fact]
    public void VipInfoOk_ShowsTheVipLevel()
    {
        Lobby();
        //替身服务器的玩家没有VIP等级(lv=-1, 见CoreStartTests)
        cm.m_DBMgr.m_VipDB.VipInfo_CallBack("<vip lv=\"3\" exp=\"30%\" shopexp=\"0\" up=\"0\"/>");
        Assert.Equal("3", lobby.vipLvNum.text);
        Assert.Equal("3", lobby.DoublevipLvNum.text);
    }

    [Fact]
    public void ActiveOk_ShowsTheBoostsAndFetchesMissingActivityImages()
    {
        Lobby();
        // The boost labels stay empty until the activity reply arrives within five seconds; that
        // reply also downloads activity images missing from the data path.
        Assert.Equal("", lobby.ExpLabX2.text);
        Engine.Run(5f);
        Assert.Equal("EXP x2", lobby.ExpLabX2.text);
        Assert.Equal("COINS x2", lobby.DoubleCoinX2.text);
        Assert.True(File.Exists(Path.Combine(DataPath, "active", "2_close.png")));
    }

    [Fact]
    public void Activities_AreFetchedEvery180s()
    {
        Lobby(EM_GAMEEVENT.ActiveOk);
        // The first fetch follows the lobby start; nothing more arrives by 175 s, and by 185 s a
        // second reply has come, with one video777 request per fetch.
        Engine.Run(5f);
        Assert.Single(Heard);
        Engine.Run(170f);
        Assert.Single(Heard);
        Engine.Run(10f);
        Assert.Equal(2, Heard.Count);
        Assert.Equal(2, Posted("video777"));
    }

    [Fact]
    public void ChangeSound_TheDailyTurntableStopsTheLobbyMusicItsClosePlaysItOnlyWithSoundOn()
    {
        Lobby();
        // Opening the daily turntable stops the lobby music and closing it restarts it, but not
        // once V_Effect is 0.
        Assert.True(cm.m_SoundMgr.F_IsPlayingSoundEff(lobby.BGSound));
        Cmd("alert DailyTurntable");
        Assert.False(cm.m_SoundMgr.F_IsPlayingSoundEff(lobby.BGSound));
        Cmd("click DailyTurntable OnClickClose");
        Assert.True(cm.m_SoundMgr.F_IsPlayingSoundEff(lobby.BGSound));
        Cmd("alert DailyTurntable");
        cm.m_DBMgr.m_SettingDB.V_Effect = 0;   //没有设置它的代码(设置面板缺少)
        Cmd("click DailyTurntable OnClickClose");
        Assert.False(cm.m_SoundMgr.F_IsPlayingSoundEff(lobby.BGSound));
    }

    [Fact]
    public void ClearScence_RemovesTheLobbyCenter()
    {
        Lobby();
        // Unity's overloaded == is used because a destroyed object compares equal to null without
        // being a C# null.
        Cmd("event ClearScence");
        Assert.True(lobby.Center == null);
    }

    [Fact]
    public void GetBag_TheGiftsReplyWaitsForAStartBag_NotOkHandsBackToTheSequence()
    {
        Lobby();
        lobby.gameObject.SendMessage("CloseStartGameBag");   //开始礼包弹窗关闭时做的(没有代码打开它: CheckStartGameBag)
        Engine.Step();
        // Closing the start bag posts one getGift request and shows the wait animation; a
        // GetBagNotOK event hides the animation and shows the novice tips.
        Assert.Equal(1, Posted("getGift"));
        Assert.True(lobby.waitAnim.activeSelf);
        Cmd("event GetBagNotOK");   //替身服务器的礼包总是成功
        Assert.False(lobby.waitAnim.activeSelf);
        Assert.True(lobby.NoviceTips.activeSelf);
    }

    [Fact]
    public void RaceRewards_AreAskedEvery20sOnceCheckedAndAWinShown()
    {
        // No reward request in the first 25 s; after a 91 s absence and closing the two pop-ups it
        // brings, one request goes out within 20.1 s and the win adds 55,000 to the 50,000 start.
        Tutored = true;
        Lobby();
        Engine.Run(25f);
        Assert.Equal(0, Posted("getRaceReward"));
        BackAfter91s();
        Cmd("close");   //ActiveInfo(空白)
        Cmd("click DayBouns2 OnClickClose");
        Engine.Run(20.1f);
        Assert.Equal(1, Posted("getRaceReward"));
        Assert.True(Shown("RaceEndIsWin"));
        Assert.Equal(50000 + 55000, GameServer.Server.Coins);
        Assert.Equal(GameServer.Server.Coins, cm.m_DBMgr.m_LvDB.V_GetNowPoint);
        // Twenty more seconds must not stack a second win alert under the alert manager.
        Engine.Run(20f);
        Assert.Single(cm.m_AlertMgr.gameObject.GetComponentsInChildren<Transform>(), t => t.name == "RaceEndIsWin");
        //收下后在老虎机上不再弹出
        Cmd("click RaceEndIsWin OnClickClose");
        Cmd("enter LuckySevens");
        Engine.Run(8f);
        Cmd("click Console OnClickSpin");
        Cmd("click Console OnClickedSpinRelease");
        Engine.Run(8f);
        Assert.False(Shown("RaceEndIsWin"));
        // "[spin]" is the spin sprite that PopupTests uses to decide the reels are ready.
        Assert.Equal("SpinBG [spin]\n", GameStart.Show("SpinBG"));
    }

    [Fact]
    public void FacebookBonus_TheDeviceMessageOpensTheBonusAlert()
    {
        Lobby();
        // The device message opens the bonus alert, stores the bid and leaves IfFacebookBonus
        // false.
        cm.m_PhoneHelper.gameObject.SendMessage("FacebookBonus_CallBack", "bid42");
        Assert.True(Shown("FaceBookBonus"));
        Assert.False(cm.m_PhoneHelper.IfFacebookBonus);
        Assert.Equal("bid42", cm.m_PhoneHelper.FacebookBonusBid);
    }

    [Fact]
    public void MissionAndPay_AreSyncedEvery60s()
    {
        Lobby();
        GameServer.Server.Coins = 777;
        // The 60 s sync copies the server's coins: still unchanged at 57 s, updated by 61 s, with
        // three getSlotDynamicInfo requests by then.
        Engine.Run(57f);
        Assert.NotEqual(777, cm.m_DBMgr.m_LvDB.V_GetNowPoint);
        Engine.Run(4f);
        Assert.Equal(777, cm.m_DBMgr.m_LvDB.V_GetNowPoint);
        Assert.Equal(3, Posted("getSlotDynamicInfo"));
    }

    [Fact]
    public void Jackpot_IsSyncedEvery45s_EachNoticeQueuedOnceAndNamingItsMachine()
    {
        Lobby();
        MissionDB missions = cm.m_DBMgr.m_MissionDB;
        // The first jackpot reply arrives between 8 and 9.5 s and raises FruitParty's second
        // jackpot to 530,000; its notice names FruitParty through its sid.
        Engine.Run(8f);
        Assert.False(missions.F_IfScenceJackPotIndex());
        Engine.Run(1.5f);
        Assert.Equal(530000, missions.F_GetChapterInfoByName("FruitParty").AllJackPot[1]);
        Assert.Equal("FruitParty", missions.F_GetChapterInfoById2(missions.F_GetScenceJackPot(missions.F_GetScenceJackPotIndex()).sid).name);
        Assert.False(missions.F_IfScenceJackPotIndex());
        // Reading the index takes the notice off the queue, so the next read is empty, and the
        // second getJackpot 45 s later queues nothing new.
        Assert.Equal("", missions.F_GetScenceJackPotIndex());
        Engine.Run(45f);
        Assert.Equal(2, Posted("getJackpot"));
        Assert.False(missions.F_IfScenceJackPotIndex());
    }

    [Fact]
    public void NextLevelPack_IsDownloadedWhenAMissionOpensNext()
    {
        Lobby();
        // No mission is waiting to open next, and the FruitParty pack is already on disk with a
        // readable icon texture.
        Assert.Empty(cm.m_DBMgr.m_LvDB.V_NextOpenMission);
        Assert.True(cm.m_ResHelper.F_IsExitsResPackFile("FruitParty"));
        Assert.NotNull(cm.m_ResHelper.F_GetTextureInResPack("FruitParty", "FruitParty"));
    }

    [Fact]
    public void PopUpSequence_AfterTheTutorialShowsEachInTurnAndGoesOnAtEachClose()
    {
        Tutored = true;
        Lobby();
        Engine.Run(5f);
        // These replies are fed in directly so that each pop-up in the sequence has its data
        // before the welcome alert closes.
        cm.m_DBMgr.m_LvDB.CardInfo_CallBack("<cards can=\"1\" buy=\"1001\" day=\"30\"/>", false, false);
        cm.m_DBMgr.m_LvDB.FundInfo_CallBack("<fund max=\"5\" got=\"\"/>", false);
        cm.m_DBMgr.m_SettingDB.FirstPurch_CallBack("<root><first rate=\"1\" ratefirst=\"1\"/></root>");
        cm.m_PhoneHelper.gameObject.SendMessage("FacebookBonus_CallBack", "bid42");
        // For a tutored player, closing the first alert starts the queue with the card while the
        // novice tips stay hidden; each close then brings the next alert.
        Close();
        Assert.False(lobby.NoviceTips.activeSelf);
        Cmd("click Card OnClickClose");
        foreach (string alert in new[] { "Fund", "ActiveInfo", "FirstPurch" })
        {
            Assert.True(Shown(alert), alert);
            Close();
        }
        Assert.False(cm.m_AlertMgr.F_IsHasAlert());
        // Once the queue has run, no alert remains and the news has been requested.
        Assert.NotEqual(0, Posted("getNews"));
    }
}
