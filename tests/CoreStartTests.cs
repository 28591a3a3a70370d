/*
 * Starts the game with GameStart.Setup, or StartInLobby in the last test, moves the engine clock
 * with Engine.Step or Engine.Run, and checks what start-up leaves: the built data and the version
 * reply, the cover and progress while the lobby loads, the lobby's server sync, and decimal
 * reading under a culture that writes commas.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class CoreStartTests : World
{
    [Fact]
    public void Launch_BuildsTheDataReadsSettingsAndLandsTheVersionReply()
    {
        ControlManager cm = GameStart.Setup(DataPath).GetComponent<ControlManager>();
        // These are checked before any step, so Setup itself builds them; the rest waits for the
        // step below.
        Assert.NotNull(cm.m_DBMgr.m_ShopDB);
        Assert.NotNull(cm.m_DBMgr.m_StringConfig);
        Engine.Step();
        Assert.Equal(cm.m_DBMgr.F_GetStrById(50000), cm.m_PhoneHelper.m_CheckVerId);
        Assert.Equal("10001", cm.m_DBMgr.m_LvDB.V_UserId);
        Assert.Equal(50000, cm.m_DBMgr.m_LvDB.V_GetNowPoint);
        Assert.Equal(1001, cm.m_DBMgr.m_MissionDB.F_GetChapterInfoByName("LuckySevens").Id);
        Assert.Equal(cm.m_WebHelper.V_WebUrl, GameStart.ServerUrl + "slot/");
        Assert.True(cm.m_DBMgr.V_IfChangeing);
    }

    [Fact]
    public void ChangeToLobby_CoversLoadsWithProgressThenLiftsTheCover()
    {
        ControlManager cm = GameStart.Setup(DataPath).GetComponent<ControlManager>();
        GameObject cover = cm.m_AlertMgr.ChangeCover.gameObject;
        Engine.Run(0.2f);
        Assert.True(cover.activeSelf);
        Engine.Run(0.5f);
        Assert.True(cm.m_DBMgr.LoadingObj.activeSelf);
        Engine.Run(1f);
        // A label such as "42%" gives 42, which must lie in 1..99 while the slider holds 0.42 to
        // three decimals.
        int shown = int.Parse(cm.m_DBMgr.LoadingValue.text.TrimEnd('%'));
        Assert.InRange(shown, 1, 99);
        Assert.Equal(shown / 100f, cm.m_DBMgr.prog_Load.sliderValue, 3);
        // After 1.7 seconds of run time the lobby is not loaded yet; 5 more seconds must finish it
        // and lift the cover.
        Assert.Null(GameObject.Find("Camera"));
        Engine.Run(5f);
        Assert.NotNull(GameObject.Find("Camera").GetComponent<ScenceView>());
        Assert.False(cover.activeSelf);
        Assert.False(cm.m_DBMgr.V_IfChangeing);
    }

    [Fact]
    public void LobbyStart_SyncsWithTheServerShowsVipAndThemeWelcomesAndLeavesPurchaseUnpaid()
    {
        ControlManager cm = GameStart.Setup(DataPath).GetComponent<ControlManager>();
        // Both are set before the first step, so the lobby must take 43210 coins from the server
        // over the 50000 that launch reads.
        cm.m_DBMgr.m_SettingDB.F_SaveLastPurchase(3, "coins_1", "token", "sig", "order");
        GameServer.Server.Coins = 43210;
        while (GameObject.Find("Camera") == null) Engine.Step();
        Engine.Run(1f);
        ScenceView lobby = GameObject.Find("Camera").GetComponent<ScenceView>();
        Assert.Equal(43210, cm.m_DBMgr.m_LvDB.V_GetNowPoint);
        Assert.NotEmpty(cm.m_DBMgr.m_LvDB.V_DailyTurntable);
        Assert.Equal("big_bg", lobby.BackGround.spriteName);
        Assert.Equal("0", lobby.vipLvNum.text);
        Assert.NotNull(GameObject.Find("WelcomeNovice"));
        Assert.Contains("NewIfNoviceTips_7", File.ReadAllText(Path.Combine(DataPath, "PlayerPrefs.json")));
        Assert.True(cm.m_DBMgr.m_SettingDB.IfLastPurchase());
    }

    [Fact]
    public void Launch_OnADeviceWritingDecimalCommas_ReadsTheServersDecimalPoints()
    {
        CultureInfo device = CultureInfo.CurrentCulture;
        // fr-FR writes decimal commas, so a culture-dependent parse would misread values like
        // "2.3"; finally restores the thread's culture for later tests.
        CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
        try
        {
            ControlManager cm = StartInLobby().GetComponent<ControlManager>();
            Assert.Equal(2.3f, cm.m_PhoneHelper.V_gameVerSetting);
            Assert.Equal(1f, cm.m_DBMgr.m_MissionDB.F_GetChapterInfoByName("LuckySevens").NeedVer);
            Assert.Equal(0.2f, cm.m_DBMgr.m_SettingDB.V_Rate);
        }
        finally
        {
            CultureInfo.CurrentCulture = device;
        }
    }
}
