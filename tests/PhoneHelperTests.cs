/*
 * Tests the lobby's device and server paths: analytics and billing calls recorded in
 * AndroidJavaObject.Calls, version checks against moved, closed and unreachable addresses, ad and
 * purchase callbacks sent as console clicks on DataMgr, and the daily sign-in window reached after
 * a long absence. The server's answer is chosen by the URL path, where prefixes such as moved/,
 * closed/, refused/ and nowhere/ give a redirect, maintenance, a refusal or no connection.
 */
using System;
using UnityEngine;
using Xunit;

public class PhoneHelperTests : LobbyWorld
{
    /// <summary>
    /// Prefix of each analytics call; the assertions match call text from its start, so argument
    /// order and spacing matter.
    /// </summary>
    const string Analytics = "com.example.vallatro.Analytics.";

    [Fact]
    public void Tracking_EventTimingSocialAndExceptionReachTheAnalyticsDevice()
    {
        Lobby();
        Assert.True(Called(Analytics + "getEventTrack(launch, launch23, launch, 1)"));
        Cmd("click Camera OnClickSetting");
        Cmd("key escape");
        cm.m_PhoneHelper.GetSocialTrack("fb", "share", "socil_share_lvlup");
        // A reply that is not JSON makes the buy callback send an exception track.
        Cmd("click DataMgr BuyItemInfo_CallBack not-json");
        Assert.True(Called(Analytics + "getEventTrack(click_setting, CLICK23, UI, 1)"));
        Assert.True(Called(Analytics + "getTimingTrack(game_time, "));
        Assert.True(Called(Analytics + "getSocialTrack(fb, share, socil_share_lvlup)"));
        Assert.True(Called(Analytics + "getExceptionTrack(error_buy_callBack, False)"));
    }

    [Fact]
    public void Reload_After90sAwayRechecksTheVersionAndTheDailyTurntableWhoseSignInSignsTodayCollectsAndSendsNonVipToVip()
    {
        Tutored = true;
        Lobby();
        // Coming back after more than 90 s rechecks the version once and asks for the daily spin
        // again, and both flags are clear afterwards.
        BackAfter91s();
        Assert.Equal(1, Posted("getVersion"));
        Assert.Equal(2, Posted("dailyMegaSpin"));
        Assert.False(cm.m_PhoneHelper.CheckingVersion || cm.m_PhoneHelper.reLoadOK);
        Assert.True(Shown("DayBouns2") && Shown("ActiveInfo"));
        Engine.Run(1f);
        Assert.Equal(1, Posted("getVersion"));
        //关上上面的活动(空白), 每日签到: 今天签到, 领取, 非VIP去VIP
        Cmd("close");
        // Sign-in labels are read after the blank activity closes, gathered into one array so that
        // their order is checked too.
        Assert.Equal(new[] { "12/3", "2,000", "7/7", "BET 10 DAYS IN A ROW" }, Array.ConvertAll(new[] { "Btn2/DayLab", "DayLeftCoin", "DayRightDay", "DayBetDay1" }, n => GameObject.Find(n).GetComponent<UILabel>().text));
        long coins = cm.m_DBMgr.m_LvDB.V_GetNowPoint;
        // Signing in today sets the slider to 10/30 (to three decimal places) and adds 2,000
        // coins.
        Cmd("click Btn2 OnClick");
        Engine.Run(0.2f);
        Assert.True(Shown("Btn2/YesObj"));
        Assert.Equal(10 / 30f, GameObject.Find("SpriteLoading").GetComponent<UISlider>().sliderValue, 3);
        Assert.Equal(coins + 2000, cm.m_DBMgr.m_LvDB.V_GetNowPoint);
        Cmd("click RightCoin OnClick");
        Engine.Run(0.2f);
        // The right reward posts exactly one dayBonusGet with type=3 and then turns its collider
        // off, so a second click is refused; the 50,000 matches the server.
        Assert.Single(GameServer.Server.Requests.FindAll(r => r.StartsWith("dayBonusGet ") && r.Contains(" type=3")));
        Assert.Equal("collider off RightCoin\n", GameStart.Command("click RightCoin OnClick"));
        Assert.Equal(coins + 2000 + 50000, cm.m_DBMgr.m_LvDB.V_GetNowPoint);
        Assert.Equal(GameServer.Server.Coins, cm.m_DBMgr.m_LvDB.V_GetNowPoint);
        // For a non-VIP player the VIP button replaces the sign-in window with VipInfo.
        Cmd("click LeftVip OnClick");
        Assert.True(Shown("VipInfo"));
        Assert.False(Shown("DayBouns2"));
    }

    [Fact]
    public void SignIn_ARefusedClaimGivesNothingAndGivesTheWindowBackItsClose()
    {
        Lobby();
        cm.m_AlertMgr.F_ShowAlert(EM_AlertStyle.DayBouns2, "0");   //签到窗口自己取签到信息
        Engine.Run(0.2f);
        long coins = cm.m_DBMgr.m_LvDB.V_GetNowPoint;
        cm.m_WebHelper.V_WebUrl = GameStart.ServerUrl + "refused/slot/";   //没有回复文件的路径: 领取被拒(<root/>)
        Cmd("click RightCoin OnClick");
        Engine.Run(0.2f);
        // After a refused claim the close button comes back, and coins are unchanged on both
        // sides.
        Assert.True(Shown("DayBouns2/AlertObj/CloseObj"));
        Assert.Equal(coins, cm.m_DBMgr.m_LvDB.V_GetNowPoint);
        Assert.Equal(GameServer.Server.Coins, coins);
    }

    [Fact]
    public void VersionCheck_FollowsTheRedirectAndShowsMaintenance()
    {
        Lobby();
        PhoneHelper phone = cm.m_PhoneHelper;
        // A moved reply rewrites m_CheckVerAdd to the new address, and the check posts loading2
        // again there.
        phone.m_CheckVerAdd = GameStart.ServerUrl + "moved/slot/loading2";
        phone.F_CheckNewVersion();
        Engine.Run(0.3f);
        Assert.Equal(GameStart.ServerUrl + "slot/loading2", phone.m_CheckVerAdd);
        Assert.Equal("21346", phone.V_GameId);
        Assert.Equal(2, Posted("loading2"));
        // A closed server shows errInfo with the maintenance text, and closing that alert retries,
        // posting closed/loading2 a second time.
        phone.m_CheckVerAdd = GameStart.ServerUrl + "closed/slot/loading2";
        phone.F_CheckNewVersion();
        Engine.Run(0.15f);
        Assert.True(Shown("errInfo"));
        Assert.Equal("Down for maintenance, back soon.", phone.V_MaintainText);
        Close();
        Engine.Run(0.15f);
        Assert.Equal(2, Posted("closed/loading2"));
        Assert.True(Shown("errInfo"));
        // Device calls are cleared first so that the network exception track checked below can
        // only come from this retry to an unreachable path.
        phone.m_CheckVerAdd = GameStart.ServerUrl + "nowhere/slot/loading2";
        AndroidJavaObject.Calls.Clear();
        Close();
        Engine.Run(0.15f);
        Assert.True(Shown("errInfo"));
        Assert.True(Called(Analytics + "getExceptionTrack(error_network_start, False)"));
    }

    [Fact]
    public void VersionCheck_AnUnreachableServerGivesTheRetryThatReachesTheLobbyOnceItIsUp()
    {
        // Starting and stopping the server gives an address that refuses connections; once the
        // server is up again on the same port, the error's retry reaches the lobby within 400
        // steps.
        string url = GameServer.Server.Start();
        GameServer.Server.Stop();
        cm = GameStart.Setup(DataPath, url).GetComponent<ControlManager>();
        Engine.Run(0.15f);
        Assert.True(Shown("errInfo"));
        GameServer.Server.Start(new Uri(url).Port);
        Close();
        for (int i = 0; i < 400 && !Shown("Camera"); i++) Engine.Step();
        GameServer.Server.Stop();
        Assert.True(Shown("Camera"));
    }

    [Fact]
    public void NewPlayLike_OpensTheVersionsNewUrl()
    {
        Lobby();
        Cmd("click DataMgr F_GotoNewPlayLike");
        // Opens the new-game address taken from the version reply.
        Assert.Equal(new[] { GameStart.ServerUrl + "download" }, Application.OpenedUrls);
    }

    [Fact]
    public void Purchase_TheStoreAnswersDataMgrUnpaidAndTheUnpaidScreenShows()
    {
        Lobby();
        Cmd("enter GoldRush");
        Engine.Run(8f);
        Cmd("click Console OnClickSpin");
        Cmd("click Console OnClickedSpinRelease");
        Engine.Run(8f);
        long coins = cm.m_DBMgr.m_LvDB.V_GetNowPoint;
        Cmd("click RandomActiveInfo OnClickGoto");
        // The store answers cancelled: a payTrack with ret false is posted, the failure screen
        // shows, coins stay put and no last purchase is recorded.
        Assert.True(Called("com.example.vallatro.Billing.purchase(act_pack_1, 10001, "));
        Assert.Contains("payTrack msg={\"ret\":\"false\",\"desc\":\"\",\"sign\":\"\",\"msg\":\"cancelled\"}", GameServer.Server.Requests);
        Engine.Step();
        Assert.True(Shown("FailsObj"));
        Assert.Equal(coins, cm.m_DBMgr.m_LvDB.V_GetNowPoint);
        Assert.Equal(GameServer.Server.Coins, coins);
        Assert.False(cm.m_DBMgr.m_SettingDB.IfLastPurchase());
    }

    [Fact]
    public void Ads_NoAdAvailableGivesEachPathItsCode()
    {
        Lobby(EM_GAMEEVENT.MoneyNotEnoughAd);
        // With no ad available, each path sends MoneyNotEnoughAd with a code: 7, 7, 4 and 3 for
        // these four calls, then 40 for the aborted result.
        foreach (string m in new[] { "F_MoneyNotEnoughVideoRequest", "F_MoneyNotEnoughVideoFisrtRequest", "F_MoneyNotEnoughVideo", "onAdEnd_CallBack true" })
            Cmd("click DataMgr " + m);
        Cmd("click ControlManager OnMBEResultReceived CLOSE_ABORTED");
        // On Amazon, both requests then report 7 within 16 s.
        cm.PlatformType = EM_PlatformType.Amazon;
        Cmd("click DataMgr F_MoneyNotEnoughVideoFisrtRequest");
        Cmd("click DataMgr F_MoneyNotEnoughVideoRequest");
        Engine.Run(16f);
        Assert.Equal(new[] { "MoneyNotEnoughAd:7", "MoneyNotEnoughAd:7", "MoneyNotEnoughAd:4", "MoneyNotEnoughAd:3", "MoneyNotEnoughAd:40", "MoneyNotEnoughAd:7", "MoneyNotEnoughAd:7" }, Heard);
    }
}
