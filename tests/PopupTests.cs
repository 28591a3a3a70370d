// The common pop-ups, each opened as its opener opens it (or with the start's alert command).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts with Lobby, Slots or Returning, which set Cm; only Lobby and Slots call Listen,
/// so Op and the event registrations exist only in tests started those ways.
/// </summary>
public class PopupTests : World
{
    //打开者: 记下收到的回调
    class Opener : MonoBehaviour
    {
        public List<string> Got = new List<string>();
        /// <summary>
        /// Found by name, namely the method string passed to Open, so renaming it breaks
        /// LevelUpOld.
        /// </summary>
        void CloseLvUp() { Got.Add("CloseLvUp"); }
    }

    //记下收到的消息
    class Ear : EventHandler
    {
        public List<string> Got = new List<string>();
        /// <summary>
        /// Entries are the id, a space and the first payload; a null payload leaves a trailing
        /// space.
        /// </summary>
        public void HandleEventMsg(EM_GAMEEVENT id, object p1, object p2) { Got.Add(id + " " + p1); }
    }

    ControlManager Cm;
    Opener Op;
    /// <summary>
    /// One recorder per test instance, registered by Listen for the ids given to Lobby or Slots.
    /// </summary>
    Ear Events = new Ear();
    LevelDB Lv { get { return Cm.m_DBMgr.m_LvDB; } }

    void Lobby(params EM_GAMEEVENT[] listen)
    {
        Cm = StartInLobby().GetComponent<ControlManager>();
        Listen(listen);
    }

    void Listen(EM_GAMEEVENT[] listen)
    {
        // A new Opener is made on each call, after the scene has loaded.
        Op = new GameObject("Opener").AddComponent<Opener>();
        foreach (EM_GAMEEVENT id in listen) Cm.m_EventMgr.RegisterEvent(id, Events);
    }

    //命令点到不在或关掉的对象时测试失败
    static void C(string line) { Assert.Equal("", GameStart.Command(line)); }
    /// <summary>
    /// Throws when the object is absent, so reading a hidden label fails the test instead of
    /// returning null.
    /// </summary>
    static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
    static string Text(string name) { return Get<UILabel>(name).text; }
    static bool Shown(string name) { return GameObject.Find(name) != null; }

    void Open(EM_AlertStyle style, string param, string method)
    {
        // The opener and method name let the alert report its close back to Op; one step lets the
        // alert build.
        Cm.m_AlertMgr.F_ShowAlert(style, param, Op.gameObject, method);
        Engine.Step();
    }

    //进入关卡, 等到可以Spin
    void Slots(string machine, params EM_GAMEEVENT[] listen)
    {
        Cm = StartInLobby().GetComponent<ControlManager>();
        // Closes the lobby's first alert and enters, then steps at most 600 frames until Ready;
        // listeners are added afterwards, so loading events are not recorded.
        C("close");
        C("enter " + machine);
        for (int i = 0; i < 600 && !Ready; i++) Engine.Step();
        Listen(listen);
    }
    /// <summary>
    /// True only when SpinBG exists and shows the spin sprite, which is how tests see that a pop-up
    /// has handed control back to the reels.
    /// </summary>
    static bool Ready { get { return Shown("SpinBG") && Get<UISprite>("SpinBG").spriteName == "spin"; } }
    long ServerCoins { get { return GameServer.Server.Coins; } }

    void Spin()
    {
        C("click Console OnClickSpin");
        C("click Console OnClickedSpinRelease");
        // Press and release make one spin; eight seconds is the wait these tests allow for the
        // reels and any pop-up that follows.
        Engine.Run(8f);
    }

    //老玩家: 做完了新手引导
    void Returning()
    {
        // Makes no Listen call, so Op and Events registrations are absent in tests started this
        // way.
        Cm = StartTutored().GetComponent<ControlManager>();
    }

    [Fact]
    public void Quit_FromEscapeOldOrAdvertisedGame()
    {
        Lobby();
        C("close");
        // After the first alert closes, escape shows the OldQuit variant, and Yes sends an exit
        // call to the device.
        C("key escape");
        Engine.Step();
        Assert.True(Shown("OldQuit"));
        C("click Quit OnClickYes");
        Assert.Contains(AndroidJavaObject.Calls, c => c.EndsWith(".exit()"));
        C("key escape");
        Assert.False(Shown("Quit"));
        // Five seconds later escape shows the advertised variant, with back image Quit/2_back.png
        // and a download button that opens download/game2.
        Engine.Run(5f);
        C("key escape");
        Engine.Step();
        Assert.Equal("Quit/2_back.png", Get<UISprite>("QuitBackImg").spriteName);
        C("click Quit OnClickDownLoad");
        Assert.Contains(GameStart.ServerUrl + "download/game2", Application.OpenedUrls);
    }

    [Fact]
    public void AboutUs_VersionAndItsThreeButtons()
    {
        Lobby();
        C("alert AboutUs");
        // The copy label starts with the version; like and support open URLs in that order, while
        // email goes to the device as a call carrying name, level, id and platform.
        Assert.StartsWith("Version 2.3", Text("CopyInfo"));
        C("click AboutUs OnClickFBLike");
        C("click AboutUs OnClickSupport");
        C("click AboutUs OnClickEmail");
        Assert.Equal(new[] { GameStart.ServerUrl + "fb/fans", "http://support.example" }, Application.OpenedUrls);
        Assert.Contains("com.example.vallatro.SlotUtils.SendEmail(support@example.com, Please describe your problem:\n\n\nName: Guest10001\nLevel: 1\nID: 10001\nPlatform: Google\nGame: Vallatro Slots 2.3 (23), Support request )", AndroidJavaObject.Calls);
        C("key escape");
        Assert.False(Shown("AboutUs"));
    }

    [Fact]
    public void ContactUs_FromTheLobbyEmailAndLike()
    {
        Lobby();
        C("click Camera OnClickAbout");
        C("click ContactUs OnClickEmail");
        C("click ContactUs OnClickFB");
        Assert.Contains(AndroidJavaObject.Calls, c => c.Contains("SendEmail(support@example.com"));
        // Only one URL is opened, because the email goes to the device as a call.
        Assert.Single(Application.OpenedUrls);
        C("key escape");
        Assert.False(Shown("ContactUs"));
    }

    [Fact]
    public void BackToLobby_TheBackClickAsksCloseStaysYesGoesToTheLobbyWithTheCoins()
    {
        Slots("LuckySevens");
        Spin();
        // Closing the back-to-lobby alert returns to spin-ready reels; Yes loads the lobby with
        // coins equal to the server's.
        C("click BackLobby OnClick");
        C("click BackToLobby OnClickClose");
        Assert.True(Ready);
        C("click BackLobby OnClick");
        C("click BackToLobby OnClickYes");
        Engine.Run(8f);
        Assert.NotNull(Get<ScenceView>("Camera"));
        Assert.Equal(ServerCoins, Lv.V_GetNowPoint);
        //老虎机上停下的大厅音乐只放一次
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(GameStart.Show("ControlManager"), "<playing BGSound>"));
    }

    [Fact]
    public void Escape_OnTheSlotsScreenAsksBackToLobbyThenClosesThatAlert()
    {
        Slots("LuckySevens");
        // On the slots screen, the first escape opens BackToLobby and the second closes it instead
        // of leaving.
        C("key escape");
        Assert.True(Shown("BackToLobby"));
        C("key escape");
        Assert.False(Shown("BackToLobby"));
        Assert.True(Ready);
    }

    [Fact]
    public void PharaohGoldsSpins_RateThenRandomActivityThenDailyBarBonusThenTheDayBonusWheel()
    {
        // Each spin here brings the next pop-up in a fixed order: the rate gift, a random
        // activity, the daily bar bonus, then the day bonus wheel.
        Slots("PharaohGold", EM_GAMEEVENT.DailyBar, EM_GAMEEVENT.OnlyAddCoinAdmin);
        //评分: 金币, 去商店, 领取后回到转轴
        Spin();
        // The rate reward shows 5,000; OK opens the rate URL and Collect adds the coins before the
        // window closes.
        Assert.Equal("5,000", Text("MoneyLab"));
        C("click GoToRate OnClickOk");
        Assert.Contains(GameStart.ServerUrl + "rate", Application.OpenedUrls);
        Engine.Run(1.5f);
        C("click GoToRate OnClickCollect");
        Engine.Run(3.2f);
        Assert.False(Shown("GoToRate"));
        Assert.True(Ready);
        // One spin at 200 plus the 5,000 gift: 50,000 - 200 + 5,000 = 54,800.
        Assert.Equal(50000 - 200 + 5000, Lv.V_GetNowPoint);
        Assert.Equal(ServerCoins, Lv.V_GetNowPoint);
        //随机活动: 服务器的图片, 领取getRb的奖励
        Spin();
        Assert.True(File.Exists(Path.Combine(DataPath, "active/2_back.png")));
        Assert.Equal("active/2_goto.png", Get<UISprite>("Btn").spriteName);
        Assert.Equal("30,000", Text("Coins"));
        C("click RandomActiveInfo OnClickGoto");
        Engine.Run(1f);
        Assert.False(Shown("RandomActiveInfo"));
        Assert.True(Ready);
        // Two spins at 200 each, plus the 5,000 gift and the 30,000 activity, come to 84,600.
        Assert.Equal(50000 - 400 + 5000 + 30000, Lv.V_GetNowPoint);
        Assert.Equal(ServerCoins, Lv.V_GetNowPoint);
        //每日任务完成: 总奖金, 飞金币, 回到转轴
        Events.Got.Clear();
        Spin();
        Assert.Equal("$20,000", Text("TimeBarT"));
        C("click DailyBarBonus OnClickClose");
        C("key escape");   //关闭中再按返回键: 奖励只加一次
        Engine.Run(3.2f);
        // The bar is switched off while the coins fly and on again afterwards, and the reward
        // event fires once with 20,000.
        Assert.Equal(new[] { "DailyBar Off", "OnlyAddCoinAdmin 20000", "DailyBar On" }, Events.Got);
        Assert.False(Shown("DailyBarBonus"));
        Assert.True(Ready);
        Assert.Equal(ServerCoins, Lv.V_GetNowPoint);
        //每日转盘的随机活动: 转到奖品, 领取, 再推荐付费转盘
        Spin();
        C("click RandomActiveInfo OnClickGoto");
        Assert.Equal("50,000", Text("TurntableList14"));
        Assert.Equal("X1.50", Text("VipValueList1"));
        // The wheel stops on 5,000 after 15.2 s at a non-zero angle; collecting adds exactly that
        // on both sides, and about 3 s later the paid wheel offer appears.
        C("click First/Spin OnClick");
        Engine.Run(15.2f);
        Assert.Equal("5,000", Text("AllBonusText"));
        Assert.NotEqual(0f, GameObject.Find("Wheel").transform.localEulerAngles.z);
        long coins = Lv.V_GetNowPoint;
        C("click DayBouns OnClickCollect");
        Assert.Equal(coins + 5000, Lv.V_GetNowPoint);
        Assert.Equal(ServerCoins, Lv.V_GetNowPoint);
        Engine.Run(3.1f);
        Assert.Equal("ONLY $2.99", Text("Price"));
        C("click DayBouns OnClick299");
        Assert.Contains(AndroidJavaObject.Calls, c => c.Contains("purchase(wheel_pay_1"));
        // Turning down the paid wheel shows a third offer; forgoing that one closes the window,
        // and the reels are ready a second later.
        C("click DayBouns OnClickCloseSecond");
        Assert.Equal("WIN UP TO 5,000,000,000 COINS", Text("ThirdLab1"));
        C("click DayBouns OnClickCloseForgo");
        Assert.False(Shown("DayBouns"));
        Engine.Run(1f);
        Assert.True(Ready);
    }

    [Fact]
    public void InBox_ListsTheNewsTheLobbyFetchedAndScrollsWhenLong()
    {
        Returning();
        BackAfter91s();   //回来时大厅检查要弹的窗, 取公告
        C("close");   //ActiveInfo(空白)
        C("click DayBouns2 OnClickClose");
        C("alert InBoxInfo");
        // new_2 sits at y -170 in the list, and the list can be dragged because the news is long
        // enough to scroll.
        Assert.Equal("Double coins this weekend.", GameObject.Find("new_2").GetComponent<InBoxListBox_pre>().InfoLab.text);
        Assert.Equal(-170f, GameObject.Find("new_2").transform.localPosition.y);
        Assert.True(Get<UIDraggablePanel>("List").enabled);
        C("key escape");
        Assert.False(Shown("InBoxInfo"));
    }

    [Fact]
    public void RateUsGift_CollectAddsFiveThousand()
    {
        Lobby();
        long coins = Lv.V_GetNowPoint;
        C("alert RateUsGift");
        C("click RateUsGift OnClickCollect");
        // Collect adds exactly 5,000 and closes the gift window.
        Assert.Equal(coins + 5000, Lv.V_GetNowPoint);
        Assert.False(Shown("RateUsGift"));
    }

    [Fact]
    public void Card_FromTheLobbyCollectAndBuyWithDiamonds()
    {
        Returning();
        C("alert Card");
        Engine.Run(0.2f);
        Assert.Equal(0, Lv.V_BuyCardId);   //还没有买卡
        C("click Buy1003 OnClick");
        // Buy1003 without enough diamonds opens NotEnoughDiam; Buy1002 spends every diamond,
        // leaving 0 locally and on the server.
        Assert.True(Shown("NotEnoughDiam"));
        C("click Card OnclickCloseBuyDiam");
        C("click Buy1002 OnClick");
        Engine.Run(0.2f);
        Assert.Equal(0, Lv.V_GetNowDaim);
        Assert.Equal(0, GameServer.Server.Diamonds);
        C("click Card OnClickClose");
        BackAfter91s();   //大厅再检查要弹的窗
        Assert.Equal("1002", Get<UISprite>("CollectCard").spriteName);
        Assert.Equal("30 DAYS LEFT", Text("CollectDay"));
        long coins = Lv.V_GetNowPoint;
        // The bought card shows 30 days left; its collect adds 60,000, matches the server and
        // closes the window.
        C("click AfterBuy/Collect OnClick");
        Engine.Run(0.2f);
        Assert.Equal(coins + 60000, Lv.V_GetNowPoint);
        Assert.Equal(ServerCoins, Lv.V_GetNowPoint);
        Assert.False(Shown("Card"));
    }

    [Fact]
    public void ShopPayEnd_PaidWithVipLevelUp()
    {
        Lobby();
        //商店(测试自己)回复付了钱, 服务器验证通过
        GameServer.Server.Paid = "<root><pay ok=\"1\" get=\"72000\" nor=\"60000\" first=\"0\" vip=\"12000\"/><collect point=\"{credit:72000}\" diam=\"{diamonds}\"/></root>";
        // The store answer goes to DataMgr's callback as JSON text; the server's pay reply then
        // fills the end screen: 60,000 normal plus 12,000 VIP makes 72,000.
        C("click DataMgr BuyItemInfo_CallBack {\"ret\":\"true\",\"desc\":\"d\",\"sign\":\"s\"}");
        Engine.Step();
        Assert.Equal(new[] { "60,000", "VIP BONUS", "12,000", "72,000", "500" },
            new[] { "BuyCoins", "FirstBuyStr", "FirstBuyNum", "TotalNum", "VipExp" }.Select(Text));
        Assert.Equal(GameServer.Server.Coins, Lv.V_GetNowPoint);
        // Closing the pay end screen with escape opens VipInfo.
        C("key escape");
        Assert.False(Shown("ShopPayEnd"));
        Assert.True(Shown("VipInfo"));
    }

    [Fact]
    public void AddProp_OnAmazonTheLevelUpsWildPropsShownThenAdded()
    {
        Slots("LuckySevens", EM_GAMEEVENT.GetBuyPropResult);
        // Switched to Amazon once the reels are ready; the max-bet spin's level-up then plays the
        // wild effect, shows +3 and reports GetBuyPropResult 0.
        Cm.PlatformType = EM_PlatformType.Amazon;
        C("click Console OnClickMaxBet");
        Spin();
        C("click PlayerLvUp OnClickclose");
        Engine.Run(2f);
        Assert.True(Shown("WildEff"));
        Engine.Run(2.1f);
        Assert.Equal("+3", Text("WildAddLab"));
        Engine.Run(1.2f);
        Assert.Equal(new[] { "GetBuyPropResult 0" }, Events.Got);
        Assert.True(Ready);
        //Wild道具: 用掉一个, 三个图标变成Wild
        C("click PropPanel OnClickWild");
        C("click PropPanel OnClickWild");
        Spin();
        Assert.Equal(3, GameObject.Find("RewardFather").GetComponentsInChildren<UISprite>().Length);
        C("click PlayerLvUp OnClickclose");
        Engine.Run(4.5f);
        Assert.Equal(3 - 1 + 3, Lv.F_GetPropNum((int)EM_PropList.Wild));
        Assert.Equal(3 - 1 + 3, GameServer.Server.Props["1001"]);
    }

    [Fact]
    public void LevelUpNew_FromASpinThatLevelsUpBonusShareVideoCoinsNoSpinMeanwhile_ThenTheShopsVideoCoins()
    {
        Slots("LuckySevens", EM_GAMEEVENT.LevelUpAddCoinAinm);
        C("click Console OnClickMaxBet");
        Spin();
        // A max-bet spin that levels up shows level 2, a 2,000 bonus, a new max bet of 100 and a
        // 1,000 share reward.
        Assert.Equal(new[] { "2", "2,000 COINS", "MAX BET 100", "SHARE AND GET 1,000 COINS" },
            new[] { "Main/LvNum", "BonusNum", "BetNUm", "ShareLab" }.Select(Text));
        // With the level-up window open no spin is sent, so only the first spin request exists.
        C("click Console OnClickSpin");
        C("click Console OnClickedSpinRelease");
        Assert.Single(GameServer.Server.Requests, r => r.StartsWith("spin "));
        C("click PlayerLvUp OnClickShare");
        // Share and video each send LevelUpAddCoinAinm 1, the video sets V_AdCoins to 2,000, and
        // three seconds later the not-enough-coins ad pop-up is shown.
        C("click VideoCoins OnClick");
        Assert.Equal("2000", Lv.V_AdCoins);
        Assert.Equal(new[] { "LevelUpAddCoinAinm 1", "LevelUpAddCoinAinm 1" }, Events.Got);
        Engine.Run(3f);
        Assert.True(Shown("NotEnoughCoinsAd"));
        //关卡中的商店: 视频金币是升级的广告金币, 请求关卡的广告
        C("click Console OnClickBuy");
        Assert.Equal("2,000", Text("CollectLable"));
        C("click VideoCoins OnClick");
        Assert.Equal("1", Cm.m_PhoneHelper.ClickAdType);
        //商店关了, 广告弹窗留着
        Assert.False(Shown("Shop"));
        Assert.True(Shown("NotEnoughCoinsAd"));
    }

    [Fact]
    public void LevelUpOld_TheSpinsLevelUpShareUntickedThenItsItemsToCollect()
    {
        Slots("LuckySevens");
        C("click Console OnClickMaxBet");
        Spin();
        C("click PlayerLvUp OnClickclose");
        Engine.Run(1f);
        // Opened by hand with Op as the opener, so its close reports CloseLvUp back to Op a few
        // seconds later.
        Open(EM_AlertStyle.PlayerLevelUp, "", "CloseLvUp");
        Assert.Equal("UNLOCKS AT LEVEL 3", Text("UnLockLab"));
        Assert.Equal("FruitParty", Get<UISprite>("MissionIcon").spriteName);
        // The bonus details show, then hide after the share click; three seconds later the items
        // for this level are listed.
        C("click PlayerLevelUp OnClickShowBonus");
        Assert.True(Shown("LevelUpObj"));
        C("click PlayerLevelUp OnClickShare");
        C("click PlayerLevelUp OnClickShowBonus");
        Assert.False(Shown("LevelUpObj"));
        Engine.Run(3.1f);
        Assert.Equal(new[] { "TITLE: Lucky", "5", "2" }, new[] { "NowTitle0", "NowDiam0", "NowWild0" }.Select(Text));
        C("click PlayerLevelUp OnClickclose");
        // Closing collects the items: diamonds become 55 and wild props 2.
        Assert.Equal(55, Lv.V_GetNowDaim);
        Assert.Equal(2, Lv.F_GetPropNum((int)EM_PropList.Wild));
        Engine.Run(4.1f);
        Assert.Equal(new[] { "CloseLvUp" }, Op.Got);
    }

    [Fact]
    public void DailyTurntable_SpinsToThePrizeCannotCloseMeanwhileCollects()
    {
        Lobby();
        C("alert DailyTurntable");
        Assert.Equal("5,000,000,000", Text("TurntableList27"));
        // An escape 0.2 s into the spin leaves the window open; after 15 s it shows 20,000 and the
        // turntable list is empty.
        C("click Start/SpinBox OnClick");
        Engine.Run(0.2f);
        C("key escape");
        Assert.True(Shown("DailyTurntable"));
        Engine.Run(15f);
        Assert.Equal("20,000", Text("AllBonusText"));
        Assert.Empty(Lv.V_DailyTurntable);
        long coins = Lv.V_GetNowPoint;
        C("click DailyTurntable OnClickCollect");
        Assert.Equal(coins + 20000, Lv.V_GetNowPoint);
        Assert.Equal(ServerCoins, Lv.V_GetNowPoint);
        Assert.False(Shown("DailyTurntable"));
    }

    [Fact]
    public void ShopVideoCoins_OutsideTheSlotsScreenTheClickShowsNoAdAndAsksNoVideoCoins()
    {
        Lobby();
        // Outside the slots screen the video button has no visible effect: the shop stays, no ad
        // pop-up appears within 3 s and no video777 request is made.
        C("alert Shop 0");
        Engine.Step();
        C("click VideoCoins OnClick");
        Engine.Run(3f);
        Assert.True(Shown("Shop"));
        Assert.False(Shown("NotEnoughCoinsAd"));
        Assert.DoesNotContain(GameServer.Server.Requests, r => r.StartsWith("video777"));
    }
}
