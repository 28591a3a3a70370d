/*
 * Runs the main lobby screen. Start resets the slot atlas textures, starts a server sync and
 * registers for game events. It also picks a themed background, starts the background music,
 * records tutorial tracking and re-checks the last stored purchase by its type. Update runs
 * several independent timers that resync mission and pay data, the jackpot, race rewards and
 * activity offers, and it queues downloads of the next mission's resource pack. Startup popups are
 * chained through CheckNeedShowOtherWin: most popups are shown with this GameObject and a callback
 * method name, and that callback calls CheckNeedShowOtherWin again so the next pending check runs.
 */
using System;
using System.Collections;

using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Implements EventHandler so that Start can pass this object to RegisterEventHandle, after which
/// HandleEventMsg receives the registered events.
/// </summary>
public class ScenceView : ViewBase, EventHandler
{
	/// <summary>
	/// Start sets the mainTexture of every atlas material in this array to null.
	/// </summary>
	public UIAtlas[] slotsAtlasArr;

    public GameObject SignButton;

    public GameObject SettingPanel;

    public GameObject ControlPanel;

    public UISprite SetNewImg;
    public UILabel vipLvNum;
    public UILabel DoublevipLvNum;

    public GameObject waitAnim;

    public GameObject NoviceTips;

    public GameObject SnowDown;

    public UIAtlas BackGroundAtlas;

    /// <summary>
    /// Sprite names looked up in BackGroundAtlas; each themed name falls back to m_BigBg when the
    /// atlas lacks it.
    /// </summary>
    private string m_BigBg = "big_bg";
    private string m_BigBgSnow = "big_bg_snow";
    private string m_BigBgNewYear = "big_bg_newyear";
    private string m_BigBgLove = "big_bg_Love";

    public UISprite BackGround;

    public GameObject Center;

    /// <summary>
    /// Flipped by OnClickSetting; it is true while SettingPanel is shown.
    /// </summary>
    public bool m_ShowSetting;

    /// <summary>
    /// When true, the next pass of CheckNeedShowOtherWin clears it and shows the day-bonus popup,
    /// but only while novice tips are in the Show state.
    /// </summary>
    public bool m_NeedShowDayBonus;

    /// <summary>
    /// One-shot guards for the bag, Facebook invite and start-game-bag checks; each check flips its
    /// guard before looking at data.
    /// </summary>
    private bool m_checkBagFirst;
    private bool m_checkFBInviteFirst;
    private bool m_checkStartGameBagFirst;

    /// <summary>
    /// Starts 0.2 seconds short of the 60-second period, so Update calls SyncMissionAndPay about
    /// 0.2 s after load (a second sync after the one in Start) and then every 60 s.
    /// </summary>
    private float m_PassTime = 59.8f;
    private float m_ReUpdate = 60f;

    /// <summary>
    /// 35 of 45 means the first jackpot sync fires about 10 seconds after load, then every 45 s.
    /// </summary>
    private float m_JackPotPassTime = 35f;
    private float m_JackPotReUpdate = 45f;

    /// <summary>
    /// Advances only while m_IfCheck is true, so race rewards are polled every 20 s once the popup
    /// chain has passed its card and fund checks.
    /// </summary>
    private float m_RacePassTime = 0f;
    private float m_RaceReUpdate = 20f; 

    /// <summary>
    /// Snapshot of the start-game bag count; CheckStartGameBag stops offering bags once numGoing
    /// reaches it.
    /// </summary>
    private int startGameBagNum;
    /// <summary>
    /// Set by CheckStartGameBag so that a GetBagOK event is acted on only once after that flow has
    /// started.
    /// </summary>
    private bool ifBag = false;

    /// <summary>
    /// Counts start-game bag grant attempts, successful or not.
    /// </summary>
    private int numGoing = 0;

    /// <summary>
    /// Set in Start and consumed once by CheckNeedShowOtherWin to begin the activity popup
    /// sequence.
    /// </summary>
    public bool m_ifCheckActive;

    /// <summary>
    /// Lets CheckFirstBuy run only on the first pass that reaches it.
    /// </summary>
    private bool m_ifCheckFirstBuy = true;

    /// <summary>
    /// 175 of 180 means the first activity sync fires about 5 seconds after load, then every 180 s.
    /// </summary>
    public float m_ActivityPassTime= 175f;
    private float m_ActivityReUpdate = 180f;

    /// <summary>
    /// Per-activity image paths rebuilt on every ActiveOk event.
    /// </summary>
    private string m_BackImg = string.Empty;
    private string m_GoToImg = string.Empty;
    private string m_CloseImg = string.Empty;

    private SettingDB.ActivityInfo m_activityTemp;

    private int m_ActivityNum;

    public GameObject BuyEffect;

    public GameObject VipObjX1;
    public UILabel LabVipObjX2;
    public UILabel ExpLabX2;
    public UILabel DoubleCoinX2;

    /// <summary>
    /// Set by DownLoadNextLevel and read by IsEnoughFreeSpace, so the space check must come after
    /// the mission lookup.
    /// </summary>
    private MissionDB.MissionInfo m_missionInfo;

    private string m_MissionResPackPath;

    /// <summary>
    /// Period and accumulator for the next-level download check; the accumulator starts at the
    /// period, so the first Update with queued missions checks at once (10 + deltaTime &gt; 10).
    /// </summary>
    private float m_CheckDownLoadNextLvlTime = 10;
    private float m_CheckDownLoadNextLvlGo = 10;

    /// <summary>
    /// Each keeps its popup to at most one showing per instance of this view.
    /// </summary>
    private bool CheckOnceCard = false;
    private bool CheckOnceFund = false;

    /// <summary>
    /// False until the first MissionAndPay_CallBack; that first response passes false to
    /// SlotsInfo_CallBack, and later ones pass true.
    /// </summary>
    private bool m_StartCheck = false;

    /// <summary>
    /// Auto-close timer for the settings panel: it runs while m_IfCloseSetting is true and closes
    /// the panel after 6 seconds.
    /// </summary>
    private bool m_IfCloseSetting = false;
    private float m_CloseSetting = 0f;
    private float m_CloseSettingAll = 6f;

    public AudioClip BGSound;

    /// <summary>
    /// The source returned by the sound manager, kept so a later call can stop it.
    /// </summary>
    private AudioSource m_BGSound = null;

    /// <summary>
    /// Turned on by CheckNeedShowOtherWin after its card and fund checks. It enables race polling
    /// in Update and the race-win alert in HandleEventMsg.
    /// </summary>
    private bool m_IfCheck = false;

    //本方法用于初始化。
    private void Start()
    {
        safeUseDB();

        for (int i = 0; i < slotsAtlasArr.Length; i++)
        {
            slotsAtlasArr[i].spriteMaterial.mainTexture = null;
        }
        // First sync; its response reaches MissionAndPay_CallBack while m_StartCheck is still
        // false.
        SyncMissionAndPay();

        // Timing is reported only when a loading start time was recorded.
        if (m_ControlMgr.m_PhoneHelper.m_StartTimeLoading != 0)
        {
            m_ControlMgr.m_PhoneHelper.GetTimingTrackLoading();
        }

        // Each registered event is delivered to HandleEventMsg.
        RegisterEventHandle(EM_GAMEEVENT.CheckDayBonus, this);
        RegisterEventHandle(EM_GAMEEVENT.VipInfoOk, this);
        RegisterEventHandle(EM_GAMEEVENT.GetBagOK, this);
        RegisterEventHandle(EM_GAMEEVENT.GetBagNotOK, this);
        RegisterEventHandle(EM_GAMEEVENT.ActiveOk, this);
        RegisterEventHandle(EM_GAMEEVENT.ClearScence, this);
        RegisterEventHandle(EM_GAMEEVENT.ChangeSound, this);
        RegisterEventHandle(EM_GAMEEVENT.ScenceViewRace, this);
        RegisterEventHandle(EM_GAMEEVENT.FacebookBonusEvent, this);

        if (m_ControlMgr.m_DBMgr.m_LvDB.V_isNew==true)
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.WelcomeNovice, string.Empty, null, string.Empty, true);
        }


        // Read once, so later changes to V_StartGameBagNum do not move the limit used by
        // CheckStartGameBag.
        startGameBagNum = m_ControlMgr.m_DBMgr.m_BagDB.V_StartGameBagNum;
        numGoing = 0;

        ShowSetIsNew();

        m_ifCheckActive = true;

        m_ControlMgr.m_PhoneHelper.F_GetDailyTruetable();

        ShowVipInfo();

        // Picks the background from the theme. The Snow theme turns on SnowDown even when it falls
        // back to the plain background.
        if (m_ControlMgr.m_PhoneHelper.m_Theme == (int)EM_Theme.normal)
        {
            BackGround.spriteName = m_BigBg;
        }
        else if (m_ControlMgr.m_PhoneHelper.m_Theme == (int)EM_Theme.Snow)
        {
            if (BackGroundAtlas.GetListOfSprites().Contains(m_BigBgSnow))
            {
                BackGround.spriteName = m_BigBgSnow;
            }
            else
            {
                BackGround.spriteName = m_BigBg;
            }

            SnowDown.SetActive(true);
        }        
        else if (m_ControlMgr.m_PhoneHelper.m_Theme == (int)EM_Theme.NewYear)
        {
            if (BackGroundAtlas.GetListOfSprites().Contains(m_BigBgNewYear))
            {
                BackGround.spriteName = m_BigBgNewYear;
            }
            else
            {
                BackGround.spriteName = m_BigBg;
            }
        }
        else if (m_ControlMgr.m_PhoneHelper.m_Theme == (int)EM_Theme.Love)
        {
            if (BackGroundAtlas.GetListOfSprites().Contains(m_BigBgLove))
            {
                BackGround.spriteName = m_BigBgLove;
            }
            else
            {
                BackGround.spriteName = m_BigBg;
            }
        }
        else
        {
            BackGround.spriteName = m_BigBg;
        }

        // The flag is stored as a string and compared with "1".
        if (m_ControlMgr.m_DBMgr.m_ShopDB.V_BuyEffect == "1")
        {
            BuyEffect.SetActive(true);
        }

        m_ControlMgr.m_WebHelper.V_IfDisconnect = true;

        PlayBGSound();

        // Levels 1 and above send the same tracking step with different labels. Clearing
        // V_TestSttep3 makes it fire once, and levels below 1 send nothing.
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_Level == 1)
        {
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_TestInfo == "0" && m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttep3)
            {
                m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttep3 = false;
                m_ControlMgr.m_PhoneHelper.GetEventTrack("2_ChooseGame_N", "TutorialStep", "Tutorial", 1);
            }
        }
        else if(m_ControlMgr.m_DBMgr.m_LvDB.V_Level > 1)
        {
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_TestInfo == "0" && m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttep3)
            {
                m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttep3 = false;
                m_ControlMgr.m_PhoneHelper.GetEventTrack("2_ChooseGame_N", "TutorialStep", "Tutorial_Old", 1);
            }
        }

        //引导提示
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Close)
        {
            m_ControlMgr.m_DBMgr.m_SettingDB.SaveNoviceTipsInfo();
        }

        if (m_ControlMgr.m_DBMgr.m_LvDB.F_CtrlsInfo(4) == true) 
        {
        }

        m_ControlMgr.m_DBMgr.m_MissionDB.F_GetMissionDownload(m_ControlMgr.m_DBMgr.m_LvDB.V_Level);
        // Each new-tutorial flag is set to 1 once, and step 7 is tracked at the same moment.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NewNoviceTips == 0 && m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_00 == 0)
        {
            m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_00 = 1;
        }
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NewNoviceTips == 0 && m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_7 == 0)
        {
            m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_7 = 1;
            m_ControlMgr.m_PhoneHelper.GetEventTrack("7_BackHome", "TutorialStepNew", "TutorialNew", 1);
        }

        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NewNoviceTips == 0)
        {
            m_ControlMgr.m_DBMgr.m_SettingDB.SaveNewNoviceTipsInfo();
        }


        m_ControlMgr.m_PhoneHelper.CheckAppNum();

        // Re-runs purchase verification for the stored last purchase. Types 1 to 4 map to
        // different ShopDB checks with different argument orders, and any other type is ignored.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.IfLastPurchase())
        {
            switch (m_ControlMgr.m_DBMgr.m_SettingDB.GetLastPurchase().PurchaseType)
            {
                case 1:
                    m_ControlMgr.m_DBMgr.m_ShopDB.F_CheckBuyIsSuccessPig2(m_ControlMgr.m_DBMgr.m_SettingDB.GetLastPurchase().PurchaseValue3, m_ControlMgr.m_DBMgr.m_SettingDB.GetLastPurchase().PurchaseValue1, m_ControlMgr.m_DBMgr.m_SettingDB.GetLastPurchase().PurchaseValue2);
                    break;
                case 2:
                    m_ControlMgr.m_DBMgr.m_ShopDB.F_CheckBuyIsSuccessWheel2(m_ControlMgr.m_DBMgr.m_SettingDB.GetLastPurchase().PurchaseValue3, m_ControlMgr.m_DBMgr.m_SettingDB.GetLastPurchase().PurchaseValue1, m_ControlMgr.m_DBMgr.m_SettingDB.GetLastPurchase().PurchaseValue2);
                    break;
                case 3:
                    m_ControlMgr.m_DBMgr.m_ShopDB.F_CheckBuyIsSuccess2(m_ControlMgr.m_DBMgr.m_SettingDB.GetLastPurchase().PurchaseValue4, m_ControlMgr.m_DBMgr.m_SettingDB.GetLastPurchase().PurchaseValue1, m_ControlMgr.m_DBMgr.m_SettingDB.GetLastPurchase().PurchaseValue2, m_ControlMgr.m_DBMgr.m_SettingDB.GetLastPurchase().PurchaseValue3);
                    break;
                case 4:
                    m_ControlMgr.m_DBMgr.m_ShopDB.F_CheckBuyIsSuccessRace2(m_ControlMgr.m_DBMgr.m_SettingDB.GetLastPurchase().PurchaseValue3, m_ControlMgr.m_DBMgr.m_SettingDB.GetLastPurchase().PurchaseValue1, m_ControlMgr.m_DBMgr.m_SettingDB.GetLastPurchase().PurchaseValue2, m_ControlMgr.m_DBMgr.m_SettingDB.GetLastPurchase().PurchaseValue4);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Free space equal to FileSize counts as enough. On success the size is stored in ResHelper
    /// before the download starts.
    /// </summary>
    private bool IsEnoughFreeSpace()
    {
        long mFreeSpace = m_ControlMgr.m_PhoneHelper.F_GetCanUseSpace();
        if (mFreeSpace < m_missionInfo.FileSize)
        {
            return false;
        }
        else
        {
            m_ControlMgr.m_ResHelper.V_DownFileSize = m_missionInfo.FileSize;
            return true;
        }
    }

    /// <summary>
    /// The result string is parsed as an int, so a non-numeric value throws. A finished ResPack
    /// download chains to the next queued level, and ResPackStart is ignored.
    /// </summary>
    private void DownLoadFinsh_CallBack(string xml)
    {
        int resId = int.Parse(xml);
        //如果是下载资源包
        switch (resId)
        {
            case (int)ResHelper.DownResType.ResPack:
                DownLoadNextLevel();
                break;
            case (int)ResHelper.DownResType.ResPackStart:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Works on the head of V_NextOpenMission. If the pack file is already on disk, the head is
    /// removed and the method recurses, so the recursion depth is bounded by the list length.
    /// Otherwise a download starts only when none is running and space allows, and its callback
    /// calls this method again.
    /// </summary>
    private void DownLoadNextLevel()
    {
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_NextOpenMission.Count > 0)
        {
            m_missionInfo = m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoByName(m_ControlMgr.m_DBMgr.m_LvDB.V_NextOpenMission[0]);
            // Relative path where the downloaded bundle is saved, built from the mission name.
            m_MissionResPackPath = "ms/" + m_missionInfo.name + ".assetbundle";
            if (!m_ControlMgr.m_ResHelper.F_IsHasMissionRes(m_missionInfo.name))
            {
                if (!m_ControlMgr.m_ResHelper.F_IsExitsResPackFile(m_missionInfo.name))
                {
                    if (!m_ControlMgr.m_ResHelper.V_IsDownFile)
                    {
                        if (IsEnoughFreeSpace())
                        {
                            m_ControlMgr.m_ResHelper.m_IfDownLoadNExtLevel = true;
                            m_ControlMgr.m_ResHelper.F_StartDownLoadResPack(m_missionInfo.DownUrl, m_MissionResPackPath, m_missionInfo.name, DownLoadFinsh_CallBack);
                        }
                    }
                }
                else
                {
                    m_ControlMgr.m_DBMgr.m_LvDB.V_NextOpenMission.RemoveAt(0);
                    DownLoadNextLevel();
                }
            }

        }
    }

    //本方法用于定时更新处理
    private void Update()
    {
        // On Android, Escape and Home are only tracked here; Escape is also handled below on every
        // platform.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            m_ControlMgr.m_PhoneHelper.GetEventTrack("back_home", "QUIT", "QUIT", 1);
        }

        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Home))
        {
            m_ControlMgr.m_PhoneHelper.GetEventTrack("back_home", "QUIT", "QUIT", 1);
        }

        // While missions are queued, the download check is throttled to about once every 10
        // seconds.
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_NextOpenMission.Count > 0)
        {
            m_CheckDownLoadNextLvlGo = m_CheckDownLoadNextLvlGo + Time.deltaTime;
            if (m_CheckDownLoadNextLvlGo > m_CheckDownLoadNextLvlTime)
            {
                m_CheckDownLoadNextLvlGo = 0;
                DownLoadNextLevel();
            }
        }


        // Escape closes the open alert through an event; with no alert open it shows the quit
        // alert and records quit timing.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (m_ControlMgr.m_AlertMgr.F_IsHasAlert())
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EscCloseAlert, null, null);
            }
            else
            {
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.Quit, string.Empty, null, string.Empty, true);
                m_ControlMgr.m_PhoneHelper.GetTimingTrackQuit();
            }
        }

        // After a sync the accumulator resets to 0, below the period, so this branch keeps running
        // and fires every 60 s.
        if (m_PassTime < m_ReUpdate)
        {
            m_PassTime = m_PassTime + Time.deltaTime;
            if (m_PassTime >= m_ReUpdate)
            {
                m_PassTime = 0;
                SyncMissionAndPay();
            }
        }

        if (m_JackPotPassTime < m_JackPotReUpdate)
        {
            m_JackPotPassTime = m_JackPotPassTime + Time.deltaTime;
            if (m_JackPotPassTime >= m_JackPotReUpdate)
            {
                m_JackPotPassTime = 0;
                SyncJackPot();
            }
        }

        if (m_IfCheck)
        {
            m_RacePassTime = m_RacePassTime + Time.deltaTime;
            if (m_RacePassTime >= m_RaceReUpdate)
            {
                m_RacePassTime = 0;
                SyncRaceReward();
            }
        }
        
        // The activity timer has no guard and also refreshes the video info each period.
        m_ActivityPassTime = m_ActivityPassTime + Time.deltaTime;
        if (m_ActivityPassTime >= m_ActivityReUpdate)
        {
            m_ActivityPassTime = 0;
            ActivitySyncMissionAndPay();
            m_ControlMgr.m_DBMgr.m_LvDB.F_GetVideo777Info();
        }

        // Counts down the auto-close started by OnClickSetting. OnClickSetting flips m_ShowSetting
        // back to false, which hides the panel.
        if (m_IfCloseSetting)
        {
            m_CloseSetting = m_CloseSetting + Time.deltaTime;
            if (m_CloseSetting >= m_CloseSettingAll)
            {
                m_CloseSetting = 0;
                m_IfCloseSetting = false;
                this.OnClickSetting();
            }
        }
    }

    /// <summary>
    /// Dispatches on EventId. Parameter1 is unboxed with (int), which throws if it is not a boxed
    /// int.
    /// </summary>
    public void HandleEventMsg(EM_GAMEEVENT EventId, System.Object Parameter1, System.Object Parameter2)
    {       
        if (EventId == EM_GAMEEVENT.CheckDayBonus)
        {     
        }
        else if (EventId == EM_GAMEEVENT.VipInfoOk)
        {
            ShowVipInfo();
        }
        else if (EventId == EM_GAMEEVENT.GetBagOK)
        {
            if (ifBag == true)
            {
                getStartGameBag();
                ifBag = false;
            }
        }
        else if (EventId == EM_GAMEEVENT.GetBagNotOK)
        {
            getRewardNotSuccess();
        }
        else if (EventId == EM_GAMEEVENT.ClearScence)
        {
            Destroy(Center.gameObject);
        }
        else if (EventId == EM_GAMEEVENT.ChangeSound)
        {
            // A value of 0 stops the music and 1 restarts it; other values do nothing.
            if ((int)Parameter1 == 0)
            {
                StopBGSound();
            }
            else if ((int)Parameter1 == 1)
            {
                PlayBGSound();
            }
        }
        else if (EventId == EM_GAMEEVENT.ActiveOk)
        {
            // F_GetActiveEff returns -1 when the effect is not active. The VIP x1 object is hidden
            // while the VIP effect is active, and both branches are gated by F_CtrlsInfo(3).
            int vipVal = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetActiveEff((int)EM_Effect.VIP);
            if (vipVal != -1)
            {
                if(m_ControlMgr.m_DBMgr.m_LvDB.F_CtrlsInfo(3) == true)
                {
                    VipObjX1.SetActive(false);
                }
            }
            else
            {
                if (m_ControlMgr.m_DBMgr.m_LvDB.F_CtrlsInfo(3) == true)
                {
                    VipObjX1.SetActive(true);
                }
            }

            int expVal = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetActiveEff((int)EM_Effect.Exp);
            if (expVal != -1)
            {
                // The "n0" format adds group separators with no decimals; for example, 20000
                // becomes "20,000" under an English culture.
                ExpLabX2.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10144), expVal.ToString("n0"));
            }

            int coinX2Val = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetActiveEff((int)EM_Effect.coinX2);
            if (coinX2Val != -1)
            {
                DoubleCoinX2.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10143), coinX2Val.ToString("n0"));
            }

            m_ControlMgr.m_DBMgr.m_SettingDB.F_GetActiveEff((int)EM_Effect.roulette);

            m_ActivityNum = m_ControlMgr.m_DBMgr.m_SettingDB.V_ActivityInfoNum;
            if (m_ActivityNum > 0)
            {
                for (int i = 0; i < m_ActivityNum; i++)
                {
                    // The three image paths are keyed by the activity Id. All three images are
                    // downloaded only when the back image is missing, so the back image serves as
                    // the marker for the set.
                    m_activityTemp = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetActiveByIndex(i);

                    m_BackImg = "active/" + m_activityTemp.Id + "_back.png";
                    m_GoToImg = "active/" + m_activityTemp.Id + "_goto.png";
                    m_CloseImg = "active/" + m_activityTemp.Id + "_close.png";

                    if (!m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(m_BackImg))
                    {
                        m_ControlMgr.m_ResHelper.F_DownLoadFile(m_activityTemp.ActiveImgAdd, m_BackImg);
                        m_ControlMgr.m_ResHelper.F_DownLoadFile(m_activityTemp.GotoImgAdd, m_GoToImg);
                        m_ControlMgr.m_ResHelper.F_DownLoadFile(m_activityTemp.CloseImgAdd, m_CloseImg);
                    }
                }
            }
        }
        else if (EventId == EM_GAMEEVENT.ScenceViewRace)
        {        
            // The race-win alert is shown only after the popup chain has enabled m_IfCheck.
            if (m_ControlMgr.m_DBMgr.m_RaceDB.V_HasRankBonus() && m_IfCheck == true)
            {
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.RaceEndIsWin, "0", null, string.Empty, true);
            }
        }
        else if (EventId == EM_GAMEEVENT.FacebookBonusEvent)
        {
            // A value of -1 clears the pending Facebook bonus flag and shows its alert, whose
            // close callback resumes the popup chain.
            if ((int)Parameter1 == -1)
            {
                m_ControlMgr.m_PhoneHelper.IfFacebookBonus = false;
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FaceBookBonus, "0", gameObject, "CloseOtherWin", true);
            }
        }
    }

    private void OnClickGetMoreGold()
    {
        // Adds 2000 through F_ChangePlayerPoint.
        m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPoint(2000);
    }
	
	private void OnClickAbout()
	{
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ContactUs, string.Empty, null, string.Empty, true);
    }
	
	private void OnClickSign()
	{
	}
	
	/// <summary>
	/// Opening the panel starts the 6-second auto-close timer and closing it cancels the timer;
	/// Update calls this method to perform the auto-close.
	/// </summary>
	public void OnClickSetting()
	{
        m_ShowSetting = !m_ShowSetting;

        if (m_ShowSetting == true)
        {
            SettingPanel.SetActive(true);
            m_IfCloseSetting = true;
            m_CloseSetting = 0;
        }
        else
        {
            SettingPanel.SetActive(false);
            m_IfCloseSetting = false;
            m_CloseSetting = 0;
        }
        m_ControlMgr.m_PhoneHelper.GetEventTrack("click_setting", "CLICK", "UI", 1);
    }

    private void OnClickRank()
    {
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.topRankInfo, string.Empty, null, string.Empty, true);
        m_ControlMgr.m_PhoneHelper.GetEventTrack("click_rank", "CLICK", "UI", 1);
    }

    private void OnClickQuit()
    {
        m_ControlMgr.m_DBMgr.F_ChangeScence("Quit", false, true, false);
    }

    private void OnClickOpenVip()
    {
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.VipInfo, string.Empty, null, string.Empty, true);
        m_ControlMgr.m_PhoneHelper.GetEventTrack("click_vip", "CLICK", "UI", 1);
    }

    /// <summary>
    /// Returns true only when no activity remains at V_ShowActiveIndex. It rolls a value in [0, 1]
    /// and compares it with RateFirst on the first pass (V_ActivityOne) or with Rate afterwards.
    /// For example, with Rate 0.3, a roll of 0.25 shows the alert and a roll of 0.5 skips to the
    /// next activity. Both outcomes return false, so the caller stops and CloseActive carries the
    /// sequence on.
    /// </summary>
    public bool StartShowActive()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex < m_ControlMgr.m_DBMgr.m_SettingDB.V_ActivityInfoNum)
        {
            float curWeight = UnityEngine.Random.Range(0f, 1f);
            if (m_ControlMgr.m_DBMgr.m_LvDB.V_ActivityOne == true)
            {
                if (curWeight < m_ControlMgr.m_DBMgr.m_SettingDB.F_GetActiveByIndex(m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex).RateFirst)
                {
                    m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ActiveInfo, m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex.ToString(), gameObject, "CloseActive", true);
                    return false;
                }
                else
                {
                    CloseActive();
                    return false;
                }
            }
            else
            {
                if (curWeight < m_ControlMgr.m_DBMgr.m_SettingDB.F_GetActiveByIndex(m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex).Rate)
                {
                    m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ActiveInfo, m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex.ToString(), gameObject, "CloseActive", true);
                    return false;
                }
                else
                {
                    CloseActive();
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Advances to the next activity and tries it. After the last one it calls CloseOtherWin, which
    /// re-enters CheckNeedShowOtherWin with m_ifCheckActive already false.
    /// </summary>
    private void CloseActive()
    {
        m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex = m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex + 1;
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex < m_ControlMgr.m_DBMgr.m_SettingDB.V_ActivityInfoNum)
        {
            StartShowActive();
        }
        else
        {
            CloseOtherWin();
        }      
    }

    /// <summary>
    /// V_NewsTime holds six underscore-separated numbers (year to second), or "0" when no news time
    /// is stored. The "new" badge is shown when that time is earlier than the time of news item 0.
    /// Non-numeric parts make int.Parse throw, and fewer than six parts make the indexing throw.
    /// </summary>
    private void ShowSetIsNew()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NewInfoNum > 0)
        {
            List<int> timeArr = new List<int>();
            string[] timeParts = m_ControlMgr.m_DBMgr.m_SettingDB.V_NewsTime.Split('_');
            
            if (timeParts[0] == "0")
            {
                SetNewImg.enabled = true;
                return;
            }
            else
            {

                foreach (string vStr in timeParts)
                {
                    timeArr.Add(int.Parse(vStr));
                }
                DateTime mineTime = new DateTime(timeArr[0], timeArr[1], timeArr[2], timeArr[3], timeArr[4], timeArr[5]);

                timeParts = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetNewByIndex(0).NewsTime.Split('_');
                timeArr.Clear();
                foreach (string vStr in timeParts)
                {
                    timeArr.Add(int.Parse(vStr));
                }
                DateTime newTime = new DateTime(timeArr[0], timeArr[1], timeArr[2], timeArr[3], timeArr[4], timeArr[5]);

                if (DateTime.Compare(mineTime, newTime) < 0)
                {
                    SetNewImg.enabled = true;
                }
                else
                {
                    SetNewImg.enabled = false;
                }

            }

        }
    }

    /// <summary>
    /// Plays only when the effect setting is not OFF. Any current source is stopped first so two
    /// copies never overlap.
    /// </summary>
    private void PlayBGSound()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != (int)DataBase.EffectType.OFF)
        {
            if (m_BGSound != null && m_BGSound.isPlaying)
            {
                m_BGSound.Stop();
            }
            m_BGSound = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(BGSound, true);
        }
    }

    private void StopBGSound()
    {
        if (m_BGSound != null && m_BGSound.isPlaying)
        {
            m_BGSound.Stop();
        }
    }

    public void SetOff()
    {
        SetNewImg.enabled = false;
    }

    /// <summary>
    /// Shows NoviceTips and halts the popup chain while tips are closed or the third tip is
    /// unfinished; nothing here changes that state.
    /// </summary>
    private bool CheckNoviceTips()
    {
        if(m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Close || m_ControlMgr.m_DBMgr.m_SettingDB.V_IfNoviceTipsThird == 0)
        {
            NoviceTips.SetActive(true);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Shows the first-purchase offer only to players with VIP level -1 while V_IfFirstPurch is
    /// set, after a random roll below RateFirst on the first pass or below Rate otherwise.
    /// </summary>
    private bool CheckFirstBuy()
    {
        float curWeight = UnityEngine.Random.Range(0f, 1f);
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_ActivityOne == true)
        {
            if (curWeight < m_ControlMgr.m_DBMgr.m_SettingDB.V_RateFirst && m_ControlMgr.m_DBMgr.m_SettingDB.V_IfFirstPurch == true && m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.Lv == -1)
            {
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FirstPurch, string.Empty, gameObject, "CloseOtherWin", true);
                return false;
            }
        }
        else
        {
            if (curWeight < m_ControlMgr.m_DBMgr.m_SettingDB.V_Rate && m_ControlMgr.m_DBMgr.m_SettingDB.V_IfFirstPurch == true && m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.Lv == -1)
            {
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FirstPurch, string.Empty, gameObject, "CloseOtherWin", true);
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Clears the flag before showing the alert, so the bonus popup appears once per flag.
    /// </summary>
    private bool CheckFacebookBonus()
    {
        if (m_ControlMgr.m_PhoneHelper.IfFacebookBonus == true)
        {
            m_ControlMgr.m_PhoneHelper.IfFacebookBonus = false;
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FaceBookBonus, "0", gameObject, "CloseOtherWin", true);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Shows the alert while V_IsFBFirstLogin is set; this method does not clear that flag.
    /// </summary>
    private bool CheckFBNewPlayer()
    {
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsFBFirstLogin)
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, "99998", gameObject, "CloseOtherWin", true);
            return false;
        }

        return true;
    }

    /// <summary>
    /// One-shot: the guard is set before checking, so the invite popup is considered at most once.
    /// </summary>
    private bool CheckHasFBInviteBonus()
    {
        if (!m_checkFBInviteFirst)
        {
            m_checkFBInviteFirst = true;
            if (m_ControlMgr.m_DBMgr.m_FriendGiftDB.V_IsFBFriendInvited)
            {
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, "100000", gameObject, "CloseFBInviteBonus", true);
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// One-shot like the invite check; CloseBagBonus empties the list when that alert closes.
    /// </summary>
    private bool CheckHasBagBonus()
    {
        if (!m_checkBagFirst)
        {
            m_checkBagFirst = true;
            if (m_ControlMgr.m_DBMgr.m_BagDB.V_BagBonusList.Count > 0)
            {
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, "99995", gameObject, "CloseBagBonus", true);
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Sets ifBag so that the next GetBagOK is handled. The check is marked done once numGoing
    /// reaches the snapshot, or when no start-game bags remain.
    /// </summary>
    private bool CheckStartGameBag()
    {
        if(numGoing >= startGameBagNum)
        {
            m_checkStartGameBagFirst = true;
        }
        ifBag = true;
        if (!m_checkStartGameBagFirst)
        {
            if (m_ControlMgr.m_DBMgr.m_BagDB.V_StartGameBagNum > 0)
            {
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, "100001", gameObject, "CloseStartGameBag", true);
                return false;
            }
            else
            {
                m_checkStartGameBagFirst = true;

            }
        }
        return true;
    }

    private void ShowPlayerDayBonusNew()
    {
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.DayBouns2, "1", gameObject, "CloseDayBonus", true);
    }

    /// <summary>
    /// Each check that shows something returns, and that popup's close callback calls this method
    /// again. The order is Facebook bonus, novice tips, Facebook first login, card, fund, then race
    /// polling, day bonus, activities and first purchase. Nothing runs while a version check is in
    /// progress.
    /// </summary>
    public void CheckNeedShowOtherWin()
    {
        if (m_ControlMgr.m_PhoneHelper.CheckingVersion)
        {
            return;
        }

        //重设检测连接标识
        m_ControlMgr.m_PhoneHelper.reLoadOK = false;

        if (CheckFacebookBonus() == false)
        {
            return;
        }

        if (CheckNoviceTips() == false)
        {
            return;
        }

        if (CheckFBNewPlayer() == false)
        {
            return;
        }

        m_ControlMgr.m_DBMgr.m_SettingDB.F_GetAllNews();

        if (CheckOnceCard == false && m_ControlMgr.m_DBMgr.m_LvDB.V_IfCanCollectCard == true)
        {
            Debuger.Log("222");
            CheckOnceCard = true;
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.Card, "1", gameObject, "CloseOtherWin", true);
            return;
        }

        if (CheckOnceFund == false && m_ControlMgr.m_DBMgr.m_LvDB.V_BuyFundCollectMax != -1)
        {
            // The fund popup is shown when V_BuyFundCollectMax is not in V_BuyFundCollect, which
            // includes an empty list.
            if (m_ControlMgr.m_DBMgr.m_LvDB.V_BuyFundCollect.Count == 0 || (m_ControlMgr.m_DBMgr.m_LvDB.V_BuyFundCollect.Count > 0 && !m_ControlMgr.m_DBMgr.m_LvDB.V_BuyFundCollect.Contains(m_ControlMgr.m_DBMgr.m_LvDB.V_BuyFundCollectMax)))
            {
                CheckOnceFund = true;
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.Fund, "1", gameObject, "CloseOtherWin", true);
                return;
            }
        }

        // Passing the card and fund checks enables race polling and restarts its timer.
        m_IfCheck = true;
        m_RacePassTime = 0;

        if (m_NeedShowDayBonus)
        {
            m_NeedShowDayBonus = false;
            //引导提示
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Show)
            {
                ShowPlayerDayBonusNew();
            }
        }

        if (m_ifCheckActive)
        {
            m_ifCheckActive = false;
            // Activities are walked from index 0 through StartShowActive and CloseActive.
            m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex = 0;
            if (StartShowActive() == false)
            {
                return;
            }
        }

        if (m_ifCheckFirstBuy)
        {
            CheckFirstBuy();

            m_ifCheckFirstBuy = false;
        }
        // After the first full pass, later random rolls use Rate instead of RateFirst.
        m_ControlMgr.m_DBMgr.m_LvDB.V_ActivityOne = false;
    }

    private void DayBonusAddCoinAnim()
    {
        StartCoroutine(WaitForDayBonus());
    }

    /// <summary>
    /// Waits 2 seconds, then sets the alert's return value to forgo.
    /// </summary>
    private IEnumerator WaitForDayBonus()
    {
        yield return new WaitForSeconds(2);

        m_ControlMgr.m_AlertMgr.F_AfterSetAlertRetVal(EM_AlertRetVal.forgo);
    }

    private void CloseDayBonus()
    {
        CheckNeedShowOtherWin();
    }

    private void CloseOtherWin()
    {
        CheckNeedShowOtherWin();
    }

    private void CloseFBInviteBonus()
    {
        CheckNeedShowOtherWin();
    }

    /// <summary>
    /// Requests the start bonus gift and shows waitAnim until GetBagOK or GetBagNotOK reaches
    /// getStartGameBag or getRewardNotSuccess.
    /// </summary>
    private void CloseStartGameBag()
    {
        m_ControlMgr.m_DBMgr.m_BagDB.F_GetGiftById(m_ControlMgr.m_DBMgr.m_BagDB.V_StartGameBagID, (int)EM_GiftType.StartBonus);
        waitAnim.SetActive(true);
    }

    /// <summary>
    /// Counts the attempt, removes the granted head of V_StartGameBagList and resumes the popup
    /// chain.
    /// </summary>
    private void getStartGameBag()
    {
        numGoing++;
        waitAnim.SetActive(false);
        m_ControlMgr.m_DBMgr.m_BagDB.V_StartGameBagList.RemoveAt(0);
        CheckNeedShowOtherWin();
    }

    /// <summary>
    /// A failed grant still counts toward the numGoing limit, so the flow cannot loop forever on
    /// failures.
    /// </summary>
    private void getRewardNotSuccess()
    {
        numGoing++;
        waitAnim.SetActive(false);
        CheckNeedShowOtherWin();
    }

    private void CloseBagBonus()
    {
        m_ControlMgr.m_DBMgr.m_BagDB.V_BagBonusList.Clear();
        CheckNeedShowOtherWin();
    }

    /// <summary>
    /// Posts getSlotDynamicInfo with box=1; MissionAndPay_CallBack handles the reply.
    /// </summary>
    private void SyncMissionAndPay()
	{	
		Hashtable param = new Hashtable();
		param.Add("box", "1");
		m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getSlotDynamicInfo", param, MissionAndPay_CallBack, false);
	}

    private void ActivitySyncMissionAndPay()
    {
        m_ControlMgr.m_DBMgr.m_SettingDB.F_GetAllPreferential();
    }

    /// <summary>
    /// Hands the same reply to LvDB and then to MissionDB. The flag passed to SlotsInfo_CallBack is
    /// false only for the first reply.
    /// </summary>
    private void MissionAndPay_CallBack(string xml)
	{
        m_ControlMgr.m_DBMgr.m_LvDB.UserCollect_CallBack(xml);
        //紧用于进入游戏前的开始
        if (m_StartCheck == true)
        {
            m_ControlMgr.m_DBMgr.m_MissionDB.SlotsInfo_CallBack(xml, true);
        }
        else
        {
            m_ControlMgr.m_DBMgr.m_MissionDB.SlotsInfo_CallBack(xml, false);
        }
        m_StartCheck = true;
	}

    private void SyncJackPot()
    {
        m_ControlMgr.m_DBMgr.m_MissionDB.F_GetJackPotInfo();
    }
    private void SyncRaceReward()
    {
        m_ControlMgr.m_DBMgr.m_RaceDB.F_GetRaceReward();
    }

    /// <summary>
    /// A negative VIP level (-1 for no VIP) is shown as "0"; both labels are always enabled.
    /// </summary>
    private void ShowVipInfo()
    {
        int curVipLv = m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.Lv;
        if (curVipLv >= 0)
        {
            vipLvNum.enabled = true;
            vipLvNum.text = curVipLv.ToString();

            DoublevipLvNum.enabled = true;
            DoublevipLvNum.text = curVipLv.ToString();
        }
        else
        {
            vipLvNum.text = "0";
            vipLvNum.enabled = true;

            DoublevipLvNum.text = "0";
            DoublevipLvNum.enabled = true;
        }
    }
}
