/*
 * Bridges the Unity game to Android and to outside services: Google Play billing, analytics,
 * notifications, email, Facebook requests and rewarded-video networks (Unity Ads, Vungle,
 * AppLovin). Start reads its settings from string entries in m_DBMgr, and every Java call then
 * goes through lazily created AndroidJavaClass or AndroidJavaObject handles built from those class
 * names, so Start must run before any native call. Server XML replies are parsed here and passed
 * section by section to the various DB objects. Update runs a timer that reloads daily data after
 * a long gap between frames unless a Google purchase is in progress. Native plugins report results
 * back through the private *_CallBack methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Facebook;
using Facebook.MiniJSON;
using LitJson;
using UnityEngine;
using UnityEngine.Advertisements;

public class PhoneHelper : ViewBase
{
    /// <summary>
    /// Fallback only; Start replaces it by parsing string entry 50009, and it is compared with
    /// server versions and appended to every analytics action.
    /// </summary>
    private float m_gameVer = 1.2f;
    private float m_gameVerSetting = 1.2f;
    private string m_gamePlatform = "Google";
    /// <summary>
    /// Stays empty until NewVersion_CallBack builds it from the server attribute; F_InitGcm sends
    /// whatever value it holds at that moment.
    /// </summary>
    private string m_serverUrl = string.Empty;
    /// <summary>
    /// Cache for F_GetUUID; once filled, the same value is returned for the rest of the session.
    /// </summary>
    private string m_UUID = string.Empty;
    public string m_FeedAdd = string.Empty;
    public string m_GooglePlayAdd = string.Empty;
    public string m_FBHomeAdd = string.Empty;
    public string m_FBLikeAdd = string.Empty;
    public string m_GameName = string.Empty;
    public string m_UpdateMsg = string.Empty;
    public string m_UpdateUrl = string.Empty;
    public string m_Desc = string.Empty;
    /// <summary>
    /// Selects the Vungle placement in StartADPlay: "0" and "3" and "1" map to placements 1, 0 and
    /// 0, "2" maps to placement 2, and any other value plays nothing.
    /// </summary>
    public string ClickAdType = "0";
    public string gameId = "YOUR_UNITY_ADS_GAME_ID";
    public string zoneId = "rewardedVideo";
    private AndroidJavaClass m_javaGoogleAnaly;
    private AndroidJavaClass m_javaC;
    private AndroidJavaObject m_PayJaveObj;
    private AndroidJavaClass m_NewJaveObj;
    private string m_EmailAdd = "support@mail.example";
    /// <summary>
    /// When true, F_CheckNewVersion skips the server request and only raises CheckVerOk; Update
    /// sets it on each timed reload.
    /// </summary>
    public bool m_IsCheckVer;
    /// <summary>
    /// Start tests this against a fixed address to switch on debug mode, and a redirect reply in
    /// NewVersion_CallBack rewrites it.
    /// </summary>
    public string m_CheckVerAdd = "http://203.0.113.10/slot/loading2";
    public string m_CheckVerId = "21345";
    private string m_PublicKey = string.Empty;
    private string m_maintainText = string.Empty;
    private string m_manitainBtn = string.Empty;
    private string AndroidSlotUitlsClass = string.Empty;
    private string AndroidBillingClass = string.Empty;
    private string AndroidGoogleAnalyClass = string.Empty;
    private string AndroidGNewClass = string.Empty;
    public int m_Theme;
    private bool m_enableTestMode;
    /// <summary>
    /// Product id of the purchase now in progress; BuyItemInfo_CallBack compares it with the
    /// special product ids to choose how the result is checked.
    /// </summary>
    private string m_NowPidId = string.Empty;
    /// <summary>
    /// Ad network mode: 0 for Unity Ads, 1 for Vungle, 2 for AppLovin, set by InitUnity, InitVungle
    /// and InitApplovin.
    /// </summary>
    private int m_IfVungle;
    /// <summary>
    /// Set by CheckAd and read by StartADPlay and the Vungle callbacks to choose between the
    /// "NotEn" and "Scence" tracking names.
    /// </summary>
    public bool m_IfNotEnough;
    private int m_DescType;
    /// <summary>
    /// True from F_BuyItem until the billing callback arrives; while it is set, Update will not
    /// start a timed reload.
    /// </summary>
    private bool m_ifBuyGoogle;
    public string GoogleNum = string.Empty;
    public string GoogleFileNum = string.Empty;
    private long m_StartTime;
    public long m_StartTimeLoading;
    public long m_StartTimeLelLoading;
    public long m_StartTimeLelDownload;
    public bool IfDebug;
    public bool IfADBag;
    public bool IFInitAd;
    public bool IfAdDownCoins;
    public int AppNum;
    public int AppFileNum;
    public bool IfGoogleBag;
    public int RateBonus;
    public int IfNewServer;
    public bool IfTouchSpin;
    public bool IfBigNum;
    public bool CheckingVersion;
    /// <summary>
    /// Timestamp for the reload timer in Update; it is refreshed on almost every frame, so only a
    /// long gap between frames lets it age past 90 seconds.
    /// </summary>
    private DateTime m_TimeOutReloadGo = new DateTime();
    /// <summary>
    /// Countdown in seconds for the once-per-second memory check that Update runs in debug mode.
    /// </summary>
    private float GoTime = 1f;
    public bool canReLoad = true;
    public bool reLoadOK;
    public bool IfFacebookBonus;
    public string FacebookBonusBid = string.Empty;

  	public void OutApp()
    {
        // Calls the static Java method "exit" on the utility class, so it only works once Start
        // has loaded that class name.
        findJavaClass.CallStatic("exit");
    }
  
    private void Start()
    {
        // Debug mode depends only on whether the version-check address equals this fixed address.
        if (m_CheckVerAdd == "http://203.0.113.20:8080/slot/loading2")
        {
            IfDebug=true;
        }

        // String entry 50016 also turns on IfBigNum here; NewVersion_CallBack repeats the same
        // test after a redirect.
        if (ViewBase.m_ControlMgr.m_DBMgr.F_GetStrById(50016) == "BigNum")
        {
            IfBigNum = true;
        }

        if (IfDebug)
        {
            Debuger.EnableLog = true;
            if (ViewBase.m_ControlMgr.PlatformType == EM_PlatformType.Google)
            {
                // Test mode is tied to the Google platform and is passed to
                // Advertisement.Initialize below.
                m_enableTestMode = true;
                F_GetTotalMem();
                F_GetAvailMem();
                
            }
        }
        else
        {
            Debuger.EnableLog = false;
            if(ViewBase.m_ControlMgr.PlatformType ==EM_PlatformType.Google)
            {
                m_enableTestMode = false;
            }
        }

        if (Advertisement.isSupported)
        {
            // Unity Ads is set up here with the public gameId field, before the DB strings below
            // are read, so it does not depend on them.
            Advertisement.Initialize(this.gameId, m_enableTestMode);
        }
      	if (Application.platform == RuntimePlatform.Android)
      	{
        }
        safeUseDB();
        // From here on, the Java class names, the billing key and the versions come from numbered
        // DB strings; the find* properties below use these names the first time they are accessed.
        m_CheckVerId = ViewBase.m_ControlMgr.m_DBMgr.F_GetStrById(50000);
        m_GameName = ViewBase.m_ControlMgr.m_DBMgr.F_GetStrById(50001);
        m_FBHomeAdd = ViewBase.m_ControlMgr.m_DBMgr.F_GetStrById(50003);
        m_FBLikeAdd = ViewBase.m_ControlMgr.m_DBMgr.F_GetStrById(50004);
        AndroidGNewClass = ViewBase.m_ControlMgr.m_DBMgr.F_GetStrById(50015);
        m_EmailAdd = ViewBase.m_ControlMgr.m_DBMgr.F_GetStrById(50005);      
      	AndroidSlotUitlsClass = ViewBase.m_ControlMgr.m_DBMgr.F_GetStrById(50006);      
      	AndroidBillingClass = ViewBase.m_ControlMgr.m_DBMgr.F_GetStrById(50007);
        m_PublicKey = ViewBase.m_ControlMgr.m_DBMgr.F_GetStrById(50008);
        // InvariantCulture makes a value such as "1.2" parse the same way whatever the device
        // locale is; text that is not a number throws here and stops the rest of Start.
        m_gameVer =float.Parse( ViewBase.m_ControlMgr.m_DBMgr.F_GetStrById(50009), CultureInfo.InvariantCulture);
        AndroidGoogleAnalyClass = ViewBase.m_ControlMgr.m_DBMgr.F_GetStrById(50011);
        m_gameVerSetting = float.Parse(ViewBase.m_ControlMgr.m_DBMgr.F_GetStrById(50012), CultureInfo.InvariantCulture);
        m_gamePlatform = ViewBase.m_ControlMgr.m_DBMgr.F_GetStrById(50013);  
        // Start time of the session in ticks, later reported by GetTimingTrackQuit.
        m_StartTime = DateTime.Now.Ticks;
        m_TimeOutReloadGo = DateTime.Now;

        // The touch-spin option is on only when the saved preference is exactly "open"; a missing
        // key gives an empty string and turns it off.
        if (PlayerPrefs.GetString("TouchSpin") == "open")
        {
            ViewBase.m_ControlMgr.m_PhoneHelper.IfTouchSpin = true;
        }
        else
        {
            ViewBase.m_ControlMgr.m_PhoneHelper.IfTouchSpin = false;
        }
    }
    
    
    private void Update()
    {
        if (this.IfDebug)
        {
            // Subtracts frame time until one second has passed, then resets to 1 and runs the
            // memory check, so the check runs about once per second.
            this.GoTime -= Time.deltaTime;
            if (this.GoTime <= 0f)
            {
                this.GoTime = 1f;
                this.F_GetMyMem();
            }
        }
        

        // Once a timed reload has happened, each frame sets V_ActivityOne only around the
        // CheckNeedShowOtherWin call, so that call sees the flag and later code does not.
        if (this.reLoadOK)
        {
            if (GameObject.Find("Camera").GetComponent<ScenceView>())
            {
                ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_ActivityOne = true;
                GameObject.Find("Camera").GetComponent<ScenceView>().m_ifCheckActive = true;
                GameObject.Find("Camera").GetComponent<ScenceView>().CheckNeedShowOtherWin();
                ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_ActivityOne = false;
            }
        }


        // The final else resets the timestamp on every normal frame, so this branch only fires
        // when more than 90 seconds pass between two frames, for example after the app was paused,
        // and only when no Google purchase is pending and a ScenceView is on the camera.
        if (DateTime.Now.Subtract(this.m_TimeOutReloadGo).TotalSeconds > 90.0 && !this.m_ifBuyGoogle && this.canReLoad && GameObject.Find("Camera").GetComponent<ScenceView>())
        {
            // Marking the version as checked makes any later F_CheckNewVersion skip its server
            // request and raise CheckVerOk directly.
            ViewBase.m_ControlMgr.m_PhoneHelper.m_IsCheckVer = true;
            reLoadOK = true;
            this.F_GetDailyTruetable();
            this.F_GetVersion();
            // The daily bonus is shown only when LvDB control 4 allows it and the turntable list
            // already holds entries.
            if (ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.F_CtrlsInfo(4) &&
                ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_DailyTurntable.Count > 0)
            {
                GameObject.Find("Camera").GetComponent<ScenceView>().m_NeedShowDayBonus = true;
            }

            ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.F_GetAllPreferential();
            ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_ShowActiveIndex = 0;
            ViewBase.m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.ActiveOk, null, null);
            // Restarts the timer so the reload does not run again on the next frame.
            this.m_TimeOutReloadGo = DateTime.Now;
        }
        else if (DateTime.Now.Subtract(this.m_TimeOutReloadGo).TotalSeconds > 1.0 && !this.canReLoad)
        {
            // canReLoad is set back to true only when a frame arrives more than a second after the
            // last timestamp.
            this.m_TimeOutReloadGo = DateTime.Now;
            this.canReLoad = true;
        }
        else
        {
            // On every other frame the timer is reset to now; this is what makes the 90-second
            // test above measure only a single frame gap.
            m_TimeOutReloadGo = DateTime.Now;
        }
    }
    
    
    
    
    private AndroidJavaClass findJavaNewClass
    {
        get
        {
            // Created on first access from AndroidGNewClass, which Start reads from string entry
            // 50015, and then reused.
            if (m_NewJaveObj == null)
            {
                m_NewJaveObj = new AndroidJavaClass(AndroidGNewClass);
                if (m_NewJaveObj == null)
                {
                    throw new MissingReferenceException(string.Format("BelravexSlotUtils failed to load {0} class", AndroidGNewClass));
                }
            }
            return m_NewJaveObj;
        }
    }
    
    private AndroidJavaClass findJavaGoogleAnalyClass
    {
        get           
        {
            // Created on first access from the analytics class name that Start reads from entry
            // 50011; every GetEventTrack, GetTimingTrack and exception call on Android goes
            // through this handle.
            if (m_javaGoogleAnaly == null)
            {
                m_javaGoogleAnaly = new AndroidJavaClass(AndroidGoogleAnalyClass);
                if (m_javaGoogleAnaly == null)
                {                   
                    throw new MissingReferenceException(string.Format("BelravexSlotUtils failed to load {0} class", AndroidGoogleAnalyClass));
                }
            }
            return m_javaGoogleAnaly;
        }
    }
    
    private AndroidJavaClass findJavaClass
    {
        get           
        {
            // Created on first access from the utility class name in entry 50006; UUID, email,
            // notification and exit calls all use it.
            if (m_javaC == null)
            {
                m_javaC = new AndroidJavaClass(AndroidSlotUitlsClass);
                if ( m_javaC == null)
                {                   
                    throw new MissingReferenceException(string.Format("BelravexSlotUtils failed to load {0} class", AndroidSlotUitlsClass));
                }
            }
            return m_javaC;
        }
    }
    
    private AndroidJavaObject findJavaBillingClass
    {
        get     
        {            
            // Built with the public key and "DataMgr" only when no billing object exists yet;
            // F_InitShopItem may already have replaced it with a version that also takes a product
            // id.
            if(m_PayJaveObj==null)
            {
                m_PayJaveObj = new AndroidJavaObject(AndroidBillingClass, m_PublicKey, "DataMgr");
            }
            return m_PayJaveObj;
        }
    }
    
    
   public void CheckAppNum()
   {
     // A pending rate reward is handled once: the rated flag is forced to "1", the marker is
     // cleared, and the rate result request is sent.
     if(ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.RateBonus!=string.Empty)
       {
            if(ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_IfRate!="1")
            {
                ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_IfRate = "1";
            }
            ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.RateBonus = string.Empty;
            Debuger.Log("F_GetRateUsResult2kill");
            ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.F_GetRateUsResult2();
       }
       // A non-zero V_AppNum means an app check is pending; it is settled below and then both
       // counters are set back to 0, so it runs once.
       if(ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_AppNum!=0)
		{
            Debuger.Log("V_AppNum:"+ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_AppNum+"GetAppNum():"+GetAppNum()+"V_AppNumType:"+ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_AppNumType);
			// If the current app count or file count is higher than the stored ones, coins are
			// requested with false as the first argument together with the stored type; otherwise
			// they are requested with true and an empty type.
			if(ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_AppNum<GetAppNum()||ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_AppFileNum < F_GetInternalFiles())
			{
                if(ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_AppNumType!=string.Empty)
                {
                    // V_AppIfNotEnough equal to 1 becomes true as the last argument of
                    // F_GetADCoins2; any other value becomes false.
                    if(ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_AppIfNotEnough==1)
                    {
                        ViewBase.m_ControlMgr.m_DBMgr.m_BagDB.F_GetADCoins2(false,ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_AppNumType,true);
                    }
                    else
                    {
                        ViewBase.m_ControlMgr.m_DBMgr.m_BagDB.F_GetADCoins2(false,ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_AppNumType,false);
                    }
                }
                else
                {
                    ViewBase.m_ControlMgr.m_DBMgr.m_BagDB.F_GetADCoins2(false,string.Empty,false);
                }
                Debuger.Log("F_GetADCoins2");
				
			}
            else
            {
                if(ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_AppIfNotEnough==1)
                {
                    ViewBase.m_ControlMgr.m_DBMgr.m_BagDB.F_GetADCoins2(true,string.Empty,true);
                }
                else
                {
                    ViewBase.m_ControlMgr.m_DBMgr.m_BagDB.F_GetADCoins2(true,string.Empty,false);
                }
           
                Debuger.Log("F_GetADCoins2-True");
            }
            ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_AppNum=0;
            ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_AppFileNum = 0;
		}

        // A pending Google package check is cleared whether or not it succeeds; the bag is granted
        // only when F_IsAppInstalled returns true for that package name.
        if (ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_GoogleNum != string.Empty)
        {
            Debuger.Log("V_AppNum:" + ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_GoogleNum + "GetAppNum():" + GetAppNum());
            if (this.F_IsAppInstalled(ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_GoogleNum))
            {
                ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.F_GetGoogleBag(ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_GoogleFileNum);
            }
            ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_GoogleNum = string.Empty;
            ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_GoogleFileNum = string.Empty;
        }
        // The no-alert coin flag is consumed by resetting it to "0" first, so this reward path
        // runs once per time the flag is set.
        if (ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_NoAlertCoins == "1")
        {
            ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_NoAlertCoins = "0";
            if (ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_AppIfNotEnough == 1)
            {
                ViewBase.m_ControlMgr.m_PhoneHelper.GetEventTrack("vidoe_Coin_Bag_Kill_NoAlert_NotEn", "AD", "AD", 1L);
                // This comparison uses this class's own AppNum and AppFileNum fields, not the
                // SettingDB values used earlier in this method.
                if (AppNum < GetAppNum() || AppFileNum < F_GetInternalFiles())
                {
                    ViewBase.m_ControlMgr.m_PhoneHelper.GetEventTrack("vidoe_Down_Scence_NoAlert_NotEn", "AD", "AD", 1L);
                }
            }
            else
            {
                ViewBase.m_ControlMgr.m_PhoneHelper.GetEventTrack("vidoe_Coin_Bag_Kill_NoAlert_Scence", "AD", "AD", 1L);
                if (AppNum < GetAppNum() || AppFileNum < F_GetInternalFiles())
                {
                    ViewBase.m_ControlMgr.m_PhoneHelper.GetEventTrack("vidoe_Down_Scence_NoAlert_Scence", "AD", "AD", 1L);
                }
            }
            // After the tracking events, coins are always requested the same way here, whichever
            // branch was taken.
            ViewBase.m_ControlMgr.m_DBMgr.m_BagDB.F_GetADCoins2(false, string.Empty, false);
        }   
   }

    public void F_GooglePlayPay()
    {
        // The return value is set to forgo before the shop alert opens, so closing the shop
        // without a choice leaves that value.
        ViewBase.m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
        ViewBase.m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.Shop, "0", null, string.Empty, true);
        ViewBase.m_ControlMgr.m_PhoneHelper.GetEventTrack("click_shop", "CLICK", "UI", 1L);
    }

    public void F_GotoNewPlayLike()
    {
        // m_UpdateUrl is filled from the "newurl" attribute by the version callbacks; before a
        // reply arrives it is empty.
        Application.OpenURL(this.m_UpdateUrl);
    }
    
    public void F_InitShopItem(string BuyId)
    {
      	if (Application.platform == RuntimePlatform.Android)
      	{
            try
            {
                // Replaces any billing object that already exists with one that also gets the
                // product id; errors from the Java constructor are swallowed, so billing setup can
                // fail without any sign to the caller.
                m_PayJaveObj = new AndroidJavaObject(AndroidBillingClass, m_PublicKey, "DataMgr", BuyId);
                if (m_PayJaveObj == null)
                {
                    UnityEngine.Debug.LogError("初始化支付信息出错！");
                }
            }
            catch
            {            
            }                        
       }   
    }
    
    public void F_BuyItem(string pid, int reqCode = 1, string payload = "",int type=0)
    {
      	if (Application.platform == RuntimePlatform.Android)
      	{
            // Setting this before the native call stops Update from reloading while the Google
            // purchase screen is open; BuyItemInfo_CallBack clears it again.
            m_ifBuyGoogle = true;
            ViewBase.m_ControlMgr.m_PhoneHelper.GetEventTrack("call_google_0", "IAP_BUY", "IAP_BUY", 1L);

            try
            {
                // reqCode is sent as a string; any exception here is swallowed, so the product id
                // and type below are still recorded.
                findJavaBillingClass.Call("purchase", pid, reqCode.ToString(), payload);
            }
            catch
            {
            }
            ViewBase.m_ControlMgr.m_PhoneHelper.GetEventTrack("call_google_1", "IAP_BUY", "IAP_BUY", 1L);
            // The product id and type are stored for BuyItemInfo_CallBack, so only one purchase at
            // a time can be matched to its result.
            m_NowPidId = pid;
            m_DescType = type;
        }
      	else
      	{          
      	    return;
      	}
    }
    
    
   public void F_BuyItemUnSuccess(string pid, string sign)
   {
     if (Application.platform == RuntimePlatform.Android)
      	{
            // Asks the Java billing object to consume the given in-app product with its signature;
            // it does nothing on other platforms.
            findJavaBillingClass.Call("consume", "inapp", pid, sign);
      	}
      	else
      	{
      		return;
      	}
   }
  
    private void BuyItemInfo_CallBack(string msg)  
    {

        //增加一个统计，查看Google支付返回次数
        ViewBase.m_ControlMgr.m_PhoneHelper.GetEventTrack("google_callback", "IAP_BUY", "IAP_BUY", 1L);
        // The timer is refreshed and the purchase flag cleared before the message is parsed, so a
        // bad reply still lets Update run reloads again.
        m_TimeOutReloadGo = DateTime.Now;  
        m_ifBuyGoogle = false;
        try
        {
            JsonData jsonData = JsonMapper.ToObject(msg);
            Hashtable hash = new Hashtable();
            hash.Add("msg", msg);           
            // The raw result text is posted to "payTrack" before the result is read, so the server
            // receives it on success and on failure alike.
            ViewBase.m_ControlMgr.m_WebHelper.F_PostInfoGetResult("payTrack", hash, null, false);

            // Routing depends on the text form of "ret" being exactly "true"; any other value
            // takes the failure path, and a missing key throws into the catch below.
            string ret = jsonData["ret"].ToString();
            if (ret == "true")
            {
                try {
                    FB.AppEvents.LogEvent("purchase_success");
                } catch (Exception ) {
                }

                ViewBase.m_ControlMgr.m_PhoneHelper.GetEventTrack("google_callback_success", "IAP_BUY", "IAP_BUY", 1L);
                string desc = jsonData["desc"].ToString();
                string sign = jsonData["sign"].ToString();


                // Products are checked in this order: the daily pay bonus Pid2, the pig product,
                // the race turntable product (only when race end info exists), and otherwise the
                // normal shop check with the stored m_DescType.
                if (m_NowPidId == ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_PlayerDayPayBonus.Pid2)
                {
                    ViewBase.m_ControlMgr.m_DBMgr.m_ShopDB.F_CheckBuyIsSuccessWheel(m_NowPidId, desc, sign,true);
                }
                else if (m_NowPidId == ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_PigInfo.PigPid)
                {
                    ViewBase.m_ControlMgr.m_DBMgr.m_ShopDB.F_CheckBuyIsSuccessPig(m_NowPidId, desc, sign,true);
                }
                else if (ViewBase.m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo != null && m_NowPidId == ViewBase.m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo.TurntablePid)
                {
                    UnityEngine.Debug.Log("PayTurntablePid");
                    ViewBase.m_ControlMgr.m_DBMgr.m_ShopDB.F_CheckBuyIsSuccessRace(m_NowPidId, desc, sign, true);
                }
                else
                {
                    UnityEngine.Debug.Log("PayShop");
                    ViewBase.m_ControlMgr.m_DBMgr.m_ShopDB.F_CheckBuyIsSuccess(m_NowPidId, desc, sign, m_DescType,true);
                }
            }
            else
            {
                    ViewBase.m_ControlMgr.m_PhoneHelper.GetEventTrack("google_callback_false", "IAP_BUY", "IAP_BUY", 1L);
                    GetEventTrack("after_buy_faild", "GoogleBUY", "GoogleBUY", 1L);
              
                // The failure path also needs "desc", "sign" and "msg" keys; if one is missing,
                // the exception skips every failure handler and is only logged and tracked.
                string desc = jsonData["desc"].ToString();
                string sign = jsonData["sign"].ToString();
                string msg2 = jsonData["msg"].ToString();
                if (m_NowPidId == ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_PlayerDayPayBonus.Pid2)
                {
                    ViewBase.m_ControlMgr.m_DBMgr.m_ShopDB.F_CheckBuyIsSuccessWheelFalse(m_NowPidId, desc, sign, msg2);
                }
                else if (m_NowPidId == ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_PigInfo.PigPid)
                {
                    ViewBase.m_ControlMgr.m_DBMgr.m_ShopDB.F_CheckBuyIsSuccessPigFalse(m_NowPidId, desc, sign, msg2);
                }
                else if (ViewBase.m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo != null && m_NowPidId == ViewBase.m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo.TurntablePid)
                {
                    ViewBase.m_ControlMgr.m_DBMgr.m_ShopDB.F_CheckBuyIsSuccessRaceFalse(m_NowPidId, desc, sign, msg2);
                    // Only the race and normal shop failures show the pay-end alert and send
                    // PayOver from here; the wheel and pig failures leave that to their ShopDB
                    // handlers.
                    ViewBase.m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ShopPayEnd, "false", null, string.Empty, true);
                    ViewBase.m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PayOver, null, null);
                }
                else
                {
                    ViewBase.m_ControlMgr.m_DBMgr.m_ShopDB.F_CheckBuyFalse(m_NowPidId, desc, sign, msg2);
                    ViewBase.m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CheckPay, null, null);
                    ViewBase.m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ShopPayEnd, "false", null, string.Empty,
                        true);
                    ViewBase.m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PayOver, null, null);
                }
            }
        }
        catch (Exception exception)
        {

           // JSON parse errors, missing keys and errors thrown by the ShopDB handlers all end
           // here, so the result is logged and tracked rather than passed up to the caller.
           Debuger.Log("Buy_error" + exception.Message);
            GetExceptionTrack("error_buy_callBack", false);
        }     
    }
    
    public void F_GetTotalMem()
    {

    }
  
  	public void F_GetAvailMem()
    {
              
    }
  
  	public void F_GetMyMem()
    {
              
    }
  
    public string F_GetUUID()
    {
    // On Android the id is the game id, an underscore, and the Java UUID; because it is cached, a
    // later change to m_CheckVerId from a redirect does not change it.
    if (Application.platform == RuntimePlatform.Android)
      {
       	 if(this.m_UUID==string.Empty)
            {
               m_UUID =m_CheckVerId+"_"+findJavaClass.CallStatic<string>("getUUID");
            }
            Debuger.Log("获得uuid为：" + m_UUID);
            return m_UUID;  
         }
      else
      {
          // Outside Android a fixed id is returned, so every editor or desktop session shares the
          // same identity.
          return "3001_ffffffff-a11d-6fa6-ffff-f121195cc9201";
      }
    }
    
    public void F_GotoGolgleShop(string GooglePlay)
    {
        Application.OpenURL(GooglePlay);
    }
    
    public void F_GotoPlayLike()
    {
        Application.OpenURL(this.m_GooglePlayAdd);
    }
    
    public void F_GotoFBHome()
    {
        Application.OpenURL(this.m_FBHomeAdd);
    }
    
    public void F_SendEmail()
    {
        string strUserId = string.Empty;
        // The subject is string 30019 with a trailing space added.
        string strSubject = ViewBase.m_ControlMgr.m_DBMgr.F_GetStrById(30019) + " ";
        // A user id of "0" counts as missing, so the id saved in SettingDB is used in its place.
        if (ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_UserId == "0")
        {
            strUserId = ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedUserId;
        }
        else
        {
            strUserId = ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_UserId;
        }
        // String 30020 is a format template; the seven values given below fill placeholders {0} to
        // {6} in this order: nickname, level, user id, platform, game name, setting version, game
        // version.
        string strBody = ViewBase.m_ControlMgr.m_DBMgr.F_GetStrById(30020);
        if (ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin)
        {
            strBody = string.Format(strBody, ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_UserNickName, ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_Level, strUserId, m_gamePlatform, m_GameName, m_gameVerSetting, m_gameVer);
        }
        else if (ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_FBNickName != "0")
        {
            strBody = string.Format(strBody, ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_FBNickName, ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_Level, strUserId, m_gamePlatform, m_GameName, m_gameVerSetting, m_gameVer);
        }
        else
        {
            strBody = string.Format(strBody, ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_UserNickName, ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_Level, strUserId, m_gamePlatform, m_GameName, m_gameVerSetting, m_gameVer);
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            // The email is only handed to the Java side on Android, and the arguments go in the
            // order address, body, subject.
            findJavaClass.CallStatic("SendEmail", m_EmailAdd, strBody, strSubject);
        }
    }
    
    public void F_SupportUser()
    {
        Application.OpenURL("http://support.example");
    }
    
    public void F_LikeUs()
    {
        Application.OpenURL(this.m_FBLikeAdd);
    }
    
    public void F_LocalGcm(int time)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Passes the delay straight to the Java "getClaimAlarm" method; its unit is decided on
            // the Java side.
            findJavaClass.CallStatic("getClaimAlarm",time);
        }
    }
    
    public void F_InitGcm(string UserId)
    {
     if (Application.platform == RuntimePlatform.Android)
      	{
            // Amazon uses the Java "register" method and Google uses "GcmMethod", both with the
            // user id, m_serverUrl and game id; other platforms register nothing.
            switch (ViewBase.m_ControlMgr.PlatformType)
            {
                	case EM_PlatformType.Amazon:
                      {
                        findJavaClass.CallStatic("register", UserId,m_serverUrl,m_CheckVerId);               	        
                 	    UnityEngine.Debug.Log("F_InitGcmF_InitGcmF_InitGcm");
                     }
                	break;
                	case EM_PlatformType.Google:
                     {
                    	findJavaClass.CallStatic("GcmMethod", UserId,m_serverUrl,m_CheckVerId);
                     }
                	break;            		
            }
       }
    }
    
        
    private void AndroidDebug_CallBack(string msg)  
    {
        UnityEngine.Debug.Log("AndroidDebug_CallBack:"+msg);
    }
    
    public bool F_GetGcmState()
    {
       if (Application.platform == RuntimePlatform.Android)
        	{
                int opnStatus = 0;
                // Only a Java status of 1 counts as open; every other value, and every platform
                // other than Android, gives false.
                opnStatus = findJavaClass.CallStatic<int>("getGcmOpenStatus");
                if(opnStatus==1)
                {
                    return true;
                }
                else
                {
                     return false;
                }
             }
        else
        {
            return false;
        }
    }
    
    
    public void F_SetGcmState(bool isOpen)
    {
       if (Application.platform == RuntimePlatform.Android)
      	{
             int opnStatus = 0;
             // The bool is turned into the same 1 or 0 code that F_GetGcmState reads back.
             if(isOpen)
             {
                  opnStatus = 1;
             }
            findJavaClass.CallStatic("setGcmOpenStatus", opnStatus);                          
        }
    }

   
    
    //FreeGift needed
    //邀请好友,获取FB邀请得到的FBID
    public void F_FBInvitFriendDefault()
    {
       // title String 邀请好友时显示的标题。默认为 .
       //message String 显示的消息。(不常用)
       //data Object 关于请求的其它数据。
       //actionType FB.RequestActionTypeEnum 待发送请求的类型。默认为FB.RequestActionTypeEnum.SEND
       //objectID Objectd FB上 Open graph 对象的ID。
       //filters FB.RequestFilterEnum 对联系人进行何等筛选。默认是FB.RequestFilterEnum.NONE(无过滤)
       //excludeIds List<String〉 要排除的联系人ID。
       //selectId List<String〉 预先选择的联系人ID，只能用于FB.RequestFilterEnum.NONE。
       //maxRecipients Nullable<int〉 最大联系人数。
         string strTitle = string.Format(ViewBase.m_ControlMgr.m_DBMgr.F_GetStrById(40009),ViewBase.m_ControlMgr.m_DBMgr.F_GetStrById(50001));
         // Title and message are format strings 40009 and 40010 with the game name from entry
         // 50001; the message is also sent as the request data.
         string strMessage = string.Format(ViewBase.m_ControlMgr.m_DBMgr.F_GetStrById(40010),ViewBase.m_ControlMgr.m_DBMgr.F_GetStrById(50001));
         string strData = strMessage;
         List<object> lisFilter = new List<object>{"None (default)"};
         string strExculudeIds = "{}";
         string strSelectIds = string.Empty;//选择的好友ID
         string strMaxRecipients = string.Empty;
         int? maxRecipientsInt = null;
         // strMaxRecipients is empty here, so no limit is parsed and null is passed to
         // FB.AppRequest; the parse and its error log only run if a value is set.
         if (strMaxRecipients != string.Empty)
         {
             try
             {
                 maxRecipientsInt = int.Parse(strMaxRecipients);
             }
             catch (Exception e)
             {
                 Debug.LogError("上限数目出错：" + e.Message);
             }             
         }
         string[] arrSelectIds = strSelectIds == string.Empty ? null : strSelectIds.Split(new char[]
         {
             ','
         });
         // Sends no fixed recipients and no filters, so the Facebook dialog lets the player pick
         // freely; the result goes to InvitFriend_Callback.
         FB.AppRequest(strData, null, null, arrSelectIds, maxRecipientsInt, strExculudeIds, strTitle, InvitFriend_Callback);
    }
    
    
    //邀请好友,获取FB邀请得到的FBID
    public void F_FBInvitFriend(string[] FBIDInvite=null)
    {
       // title String 邀请好友时显示的标题。默认为 .
       //message String 显示的消息。(不常用)
       //data Object 关于请求的其它数据。
       //actionType FB.RequestActionTypeEnum 待发送请求的类型。默认为FB.RequestActionTypeEnum.SEND
       //objectID Objectd FB上 Open graph 对象的ID。
       //filters FB.RequestFilterEnum 对联系人进行何等筛选。默认是FB.RequestFilterEnum.NONE(无过滤)
       //excludeIds List<String〉 要排除的联系人ID。
       //selectId List<String〉 预先选择的联系人ID，只能用于FB.RequestFilterEnum.NONE。
       //maxRecipients Nullable<int〉 最大联系人数。
         string strTitle = string.Format(ViewBase.m_ControlMgr.m_DBMgr.F_GetStrById(40009),ViewBase.m_ControlMgr.m_DBMgr.F_GetStrById(50001));
         string strMessage = string.Format(ViewBase.m_ControlMgr.m_DBMgr.F_GetStrById(40010),ViewBase.m_ControlMgr.m_DBMgr.F_GetStrById(50001));
         string strData = strMessage;
         // Unlike the default invite, this request limits the picker to the "app_non_users" filter
         // and can pass fixed recipient ids from the caller.
         List<object> lisFilter = new List<object>{"app_non_users"};
         string strExculudeIds = "{}";
         string strSelectIds = string.Empty;//选择的好友ID
         string strMaxRecipients = string.Empty;
         int? maxRecipientsInt = null;
         if (strMaxRecipients != string.Empty)
         {
             try
             {
                 maxRecipientsInt = int.Parse(strMaxRecipients);
             }
             catch (Exception e)
             {
                 Debug.LogError("上限数目出错：" + e.Message);
             }             
         }
         string[] arrSelectIds = strSelectIds == string.Empty ? null : strSelectIds.Split(new char[]
         {
             ','
         });
         FB.AppRequest(strData, FBIDInvite, lisFilter, arrSelectIds, maxRecipientsInt, strExculudeIds, strTitle, InvitFriend_Callback);
    }
    
    //发送请求的返回数据
    private void InvitFriend_Callback(FBResult result)
    {
        // A Facebook error is only logged; no event is sent in that case, so listeners get neither
        // success nor InviteSuccessNotOk.
        if (result.Error != null)
        {
            UnityEngine.Debug.LogError("邀请好友出错：" + result.Error);            
        }
        else
        {
            UnityEngine.Debug.LogWarning("选择好友成功：" + result.Text);
            string strRequestId = string.Empty;
            string strInviteId = string.Empty;
            string strInviteId2 = string.Empty;
            string strResult = result.Text;//结果。
            Dictionary<string, System.Object> jsonObj = (Dictionary<string, System.Object>)Json.Deserialize(strResult);
            // A reply without a "request" id counts as cancelled and raises InviteSuccessNotOk.
            if (jsonObj.ContainsKey("request"))//请求编号。
            {
                strRequestId = (string)jsonObj["request"];
            }
            else
            {
                 ViewBase.m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.InviteSuccessNotOk, null, null);
                 return;
            }
            if (jsonObj.ContainsKey("to"))//邀请对象的ID列表，多个ID以‘，’分隔。如果这个数组是空(<AccessToken>)，那么用户就拒绝发送该请求。
            {
                List<System.Object> toIds = (List<System.Object>)jsonObj["to"];
                bool fristInvit = true;
                // Builds two comma lists: for request "R" and to ["a","b"], strInviteId becomes
                // "R_a,R_b" and strInviteId2 becomes "a,b"; only the second list goes to the
                // server.
                for (int i=0; i<toIds.Count; i++)
                {
                    if(fristInvit)
                    {
                      fristInvit = false;
                    }
                    else
                    {
                      strInviteId += ",";
                      strInviteId2 +=",";
                    }
                    strInviteId += strRequestId+"_"+(string)toIds[i];
                    strInviteId2 +=(string)toIds[i];
                }
                UnityEngine.Debug.Log("收到好友信息"+strInviteId);
                UnityEngine.Debug.Log("收到invitFriend好友信息" + strInviteId2);
                // An empty "to" list gives an empty string and is treated as a refusal.
                if (strInviteId2 != string.Empty)
                {
                    ViewBase.m_ControlMgr.m_DBMgr.m_FriendGiftDB.F_FBInviteFriend(strInviteId2);
                }
                else
                {
                    ViewBase.m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.InviteSuccessNotOk, null, null);
                }
            }
            else
            {
                ViewBase.m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.InviteSuccessNotOk, null, null);
            }
        }
    }
    
    public void F_FBSendGift()
    {
    }

    
    //送礼，接收FB传过来的OG ID
    private void SendGift_Callback(FBResult result)
    {
        // Errors are only logged, and no gift is sent in that case.
        if (result.Error != null)
        {
            UnityEngine.Debug.LogError("送礼物出错：" + result.Error);            
        }
        else
        {
            UnityEngine.Debug.LogError("送礼物成功：" + result.Text);
            string inviteId = string.Empty;
            string strResult = result.Text;//结果。
            Dictionary<string, System.Object> jsonObj = (Dictionary<string, System.Object>)Json.Deserialize(strResult);
            // The recipient ids are joined with commas in the same way as in InvitFriend_Callback,
            // for example ["a","b"] gives "a,b".
            if (jsonObj.ContainsKey("to"))//邀请对象的ID列表，多个ID以‘，’分隔。如果这个数组是空(<AccessToken>)，那么用户就拒绝发送该请求。
            {
                List<System.Object> toIds = (List<System.Object>)jsonObj["to"];
                bool fristInvit = true;
                for (int i=0; i<toIds.Count; i++)
                {
                    if(fristInvit)
                    {
                      fristInvit = false;
                    }
                    else
                    {
                      inviteId +=",";
                    }
                    inviteId +=(string)toIds[i];
                }
            }
            // The gift request is sent even when the reply has no "to" key, in which case inviteId
            // is the empty string.
            ViewBase.m_ControlMgr.m_DBMgr.m_FriendGiftDB.F_SendFriendGift(inviteId);
        }
    }
    private void Request_Send(string InfoTitle, string msg, string toWho)
    {
        // A non-empty toWho is split on commas into the recipient list; an empty value only logs a
        // warning and sends nothing.
        if (toWho!=string.Empty)
        {
            FB.AppRequest(msg, toWho.Split(new char[]
                {
                    ','
                }), null, null, null, string.Empty, string.Empty, this.Send_CallBack);
        }
        else
        {
            Debug.LogWarning("玩家没有选择好友");
        }
    }
    
    private void Send_CallBack(FBResult result)
    {
        // Both outcomes are only logged; nothing in the game state changes.
        if (result.Error != null)
        {
            Debug.LogError("确认信息发送出错：" + result.Error);
        }
        else
        {
            Debug.LogError("确认信息发送成功：" + result.Text);
        }
    }
    
    public float V_GameVer
    {
        get
        {
            return m_gameVer;            
        }        
    }
    
    public float V_gameVerSetting
    {
        get
        {
            return m_gameVerSetting;            
        }        
    }
    
    public string V_GameId
    {
        get
        {
            // Returns m_CheckVerId, the game id from entry 50000, which a server redirect may
            // replace.
            return m_CheckVerId;            
        }        
    }
    
     public string V_MaintainText
    {
        get
        {
            return m_maintainText;            
        }        
    }
    
    public string V_ManitainBtn
    {
        get
        {
            return m_manitainBtn;            
        }        
    }
    
    //热更新检查
    public void F_GetVersion()
    {
         // CheckingVersion is set after the request is posted and is cleared only by a reply that
         // contains root/game.
         ViewBase.m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getVersion", null, GetVersion_CallBackFirst);
        CheckingVersion = true;
    }
    
    private void GetVersion_CallBackFirst(string xml)
    {
        XmlDocument doc = new XmlDocument();//创建XML
        // LoadXml throws on malformed text, and nothing in this callback catches it.
        doc.LoadXml(xml);
        XmlNode rootNode = doc.SelectSingleNode("root/game");
        if (rootNode!=null)
        {        
            float vGameVer = 0f;
            if (rootNode.Attributes["version"] != null)
            {                
                // A missing or unreadable version attribute leaves vGameVer at 0, which never
                // triggers an update.
                float.TryParse(rootNode.Attributes["version"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out vGameVer);
            }
            if (rootNode.Attributes["release"] != null)
            {                
                // The server sends line breaks as the two characters backslash and n; they are
                // turned into real newlines for display.
                m_UpdateMsg =rootNode.Attributes["release"].Value.Replace("\\n", "\n");
            }
            if (rootNode.Attributes["newurl"] != null)
            {                
                m_UpdateUrl =rootNode.Attributes["newurl"].Value;
            }
            //判断是否需要更新               
            if (vGameVer > m_gameVer)
            {                
                
                // Only a strictly newer version shows the update alert: for example, a server
                // value of 1.3 against a local 1.2 shows it, while 1.2 does not.
                ViewBase.m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.NewVersionUpdate, "0", null, string.Empty, true);
                CheckingVersion = false;
            }
            else
            {
               CheckingVersion = false;
            }  
        }
    }
    //免费转盘
    public void F_GetDailyTruetable()
    {
         // "method" = "1" is sent with the dailyMegaSpin request, and the XML reply goes unchanged
         // to LvDB.DailyTruetable.
         Hashtable hashtmp = new Hashtable();
        hashtmp.Add("method", "1");
        ViewBase.m_ControlMgr.m_WebHelper.F_PostInfoGetResult("dailyMegaSpin", hashtmp, GetDailyTruetable_CallBackFirst);
    }
    
    private void GetDailyTruetable_CallBackFirst(string xml)
    {
        ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.DailyTruetable(xml);
    }

    public void SyncMissionAndPay()
    {
        Hashtable hashtmp = new Hashtable();
        hashtmp.Add("box", "1");
        // The false argument to F_PostInfoGetResult is passed on as given; the reply is parsed
        // first as mission data and then as user collect data.
        ViewBase.m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getSlotDynamicInfo", hashtmp, MissionAndPay_CallBack, false);
    }

    private void MissionAndPay_CallBack(string xml)
    {
        UnityEngine.Debug.Log(xml);
        ViewBase.m_ControlMgr.m_DBMgr.m_MissionDB.SlotsInfo_CallBack(xml, false);
        ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.UserCollect_CallBack(xml);
    }

    //获取FB信息
    public void GetFBInfo()
    {
        // The Facebook helper gets the nickname and friend list first; only after that does the
        // callback below send the check request.
        ViewBase.m_ControlMgr.m_FbHelper.FB_GetUserNickNameAndFriend(GetFBInfo_Callback);
    }

    private void GetFBInfo_Callback(string json)
    {
          // The json argument is not read; the request is built from values already stored in
          // SettingDB and LvDB.
          Hashtable hashCheckVer = new Hashtable();
        hashCheckVer.Add("id", ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedUserId);
        hashCheckVer.Add("uuid", ViewBase.m_ControlMgr.m_PhoneHelper.F_GetUUID());
        hashCheckVer.Add("v", this.m_gameVer);
        hashCheckVer.Add("gameId", ViewBase.m_ControlMgr.m_PhoneHelper.V_GameId);
        hashCheckVer.Add("acc", ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_FBNickName);
        hashCheckVer.Add("accType", ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_FBState);
        hashCheckVer.Add("aid", ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedFBId);
        hashCheckVer.Add("icon", ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_FBHeadImgAddress);
        UnityEngine.Debug.LogError("测试获取用户FB信息： " + ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_FBHeadImgAddress);
        hashCheckVer.Add("dailyTask", "true");
        hashCheckVer.Add("signMega", "true");
        Debuger.Log("m_CheckVerAdd");
        // Uses the same fields as F_CheckNewVersion but passes no callback, so the reply is not
        // parsed here.
        ViewBase.m_ControlMgr.m_WebHelper.F_PostInfoGetResultFirst(m_CheckVerAdd, hashCheckVer,null);

    }

    public void F_CheckNewVersion()
    {
        Debuger.Log("F_CheckNewVersion()()()");
        // After a timed reload, m_IsCheckVer is true and the request is skipped; listeners still
        // get CheckVerOk, so startup flow goes on.
        if (!this.m_IsCheckVer)
        {
            Hashtable hashCheckVer = new Hashtable();
            hashCheckVer.Add("id", ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedUserId);
            hashCheckVer.Add("uuid", ViewBase.m_ControlMgr.m_PhoneHelper.F_GetUUID());
            hashCheckVer.Add("v", this.m_gameVer);
            hashCheckVer.Add("gameId", ViewBase.m_ControlMgr.m_PhoneHelper.V_GameId);
            hashCheckVer.Add("acc", ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_FBNickName);
            hashCheckVer.Add("accType", ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_FBState);
            hashCheckVer.Add("aid", ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedFBId);
            hashCheckVer.Add("icon", ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_FBHeadImgAddress);
            hashCheckVer.Add("dailyTask", "true");
            hashCheckVer.Add("signMega", "true");
            Debuger.Log("m_CheckVerAdd");
            // This request returns the whole login and config XML that NewVersion_CallBack parses.
            ViewBase.m_ControlMgr.m_WebHelper.F_PostInfoGetResultFirst(m_CheckVerAdd, hashCheckVer, this.NewVersion_CallBack);
        }
        else
        {
            Debuger.Log("F_CheckNewVersion()()()false)");
            ViewBase.m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CheckVerOk, null, null);
        }
        

    }
    
    public void NewVersion_CallBack(string xml)
    {

       UnityEngine.Debug.Log("检查版本号内容返回"+xml);
        try
        {
            
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);

            //解析redirct
            XmlNode rootNode = doc.SelectSingleNode("root/redirct");
            if (rootNode != null)
            {
                if (rootNode.Attributes["server"] != null)
                {
                    this.IfNewServer = 1;
                    ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.LoadMissionInfo2();
                    this.m_CheckVerAdd = "http://" + rootNode.Attributes["server"].Value + "/slot/loading2";
                    // A redirect without a "gameid" attribute throws here and ends in the catch
                    // block at the bottom of this method.
                    this.m_CheckVerId = rootNode.Attributes["gameid"].Value;
                    // This call goes out again only while m_IsCheckVer is false; otherwise it just
                    // raises CheckVerOk.
                    this.F_CheckNewVersion();
                    if (rootNode.Attributes["server"].Value == "203.0.113.30" ||
                        rootNode.Attributes["server"].Value == "bignum.example" ||
                        ViewBase.m_ControlMgr.m_DBMgr.F_GetStrById(50016) == "BigNum")
                    {
                        IfBigNum = true;
                    }
                    return;
                }
            }
            //解析game
            rootNode = doc.SelectSingleNode("root/game");
            // When there is no root/game node, root/error is read in its place; it is handled by
            // the same code below.
            if (rootNode == null)
            {
                rootNode = doc.SelectSingleNode("root/error");
            }
            if (rootNode != null)
            {
                if (rootNode.Attributes["shareurl"] != null)
                {
                    this.m_FeedAdd = rootNode.Attributes["shareurl"].Value;
                }

                // An "id" attribute marks an error or maintenance reply: the "msg" and "btn" texts
                // are stored, the error alert is shown with code 99994 and given this object and
                // the name "F_CheckNewVersion", and parsing stops.
                if (rootNode.Attributes["id"] != null)
                {
                    Debuger.Log("F_CheckNewVersionF_CheckNewVersion");
                    int errId = 0;
                    int.TryParse(rootNode.Attributes["id"].Value, out errId);
                    errId = 99994;
                    // "msg" and "btn" must both be present on an error reply; if one is missing,
                    // the catch block below handles it.
                    this.m_maintainText = rootNode.Attributes["msg"].Value;
                    this.m_manitainBtn = rootNode.Attributes["btn"].Value;
                    ViewBase.m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, errId.ToString(), this.gameObject,
                        "F_CheckNewVersion", true);
                    ViewBase.m_ControlMgr.m_PhoneHelper.GetEventTrack("LoadConnectSecond", "LoadConnect","LoadConnect", 1L);
                    ViewBase.m_ControlMgr.m_PhoneHelper.GetExceptionTrack("error_network_start", false);
                    // When the check address equals one fixed address, it is replaced by another
                    // fixed address, so the next check goes to that one.
                    if (this.m_CheckVerAdd == "http://192.168.1.134:8080/slot/loading2")
                    {
                        this.m_CheckVerAdd = "http://203.0.113.20:8080/slot/loading2";
                    }
                    ViewBase.m_ControlMgr.m_PhoneHelper.GetEventTrack("LoadConnectSuccess","LoadConnect","LoadConnect",1L);
                    return;
                }
                float vGameVer = 0f;
                // "version", "server", "fbapp" and "fbfans" must be present; if one is missing, an
                // exception sends control to the catch block at the bottom.
                float.TryParse(rootNode.Attributes["version"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out vGameVer);
                this.m_serverUrl = "http://" + rootNode.Attributes["server"].Value + "/slot/";
                if (rootNode.Attributes["rate"] != null)
                {
                    this.m_GooglePlayAdd = rootNode.Attributes["rate"].Value;
                }

                this.m_FBHomeAdd = rootNode.Attributes["fbapp"].Value;
                this.m_FBLikeAdd = rootNode.Attributes["fbfans"].Value;

                if (rootNode.Attributes["release"] != null)
                {
                    this.m_UpdateMsg = rootNode.Attributes["release"].Value.Replace("\\n", "\n");

                }

                if (rootNode.Attributes["newurl"] != null)
                {
                    this.m_UpdateUrl = rootNode.Attributes["newurl"].Value;
                }
                if (rootNode.Attributes["theme"] != null)
                {
                    // int.Parse throws on a theme value that is not a number; a missing theme
                    // gives theme 0.
                    this.m_Theme = int.Parse(rootNode.Attributes["theme"].Value);
                }
                else
                {
                    this.m_Theme = 0;
                }

                if (rootNode.Attributes["guide"] != null)
                {
                    if (int.Parse(rootNode.Attributes["guide"].Value) == 1)
                    {
                        ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips = (int)SettingDB.EM_CloseNoviceTipsStyle.Show;
                    }
                    else
                    {
                        ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips = (int)SettingDB.EM_CloseNoviceTipsStyle.Show;
                    }
                }
                if (rootNode.Attributes["desc"] != null)
                {
                    this.m_Desc = rootNode.Attributes["desc"].Value;
                    // The welcome description is saved through SettingDB as well as kept in
                    // m_Desc.
                    ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.F_SaveWel(this.m_Desc);
                }
                // The game server URL is set before the sections below are handed on, so any
                // request those handlers send uses the new server.
                ViewBase.m_ControlMgr.m_WebHelper.V_WebUrl = this.m_serverUrl;
                //判断是否需要更新               
                if (vGameVer > m_gameVer)
                {
                    // A newer server version shows the update alert in place of CheckVerOk, so the
                    // normal startup flow waits on that alert.
                    ViewBase.m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.NewVersionUpdate, "0", null, string.Empty,
                        true);
                }
                else
                {
                    ViewBase.m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CheckVerOk, null, null);
                }

                //解析用户信息
                rootNode = doc.SelectSingleNode("root/account");
                // The account and player sections both go to the same UserInfo_CallBack, account
                // first.
                if (rootNode != null)
                {
                    ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.UserInfo_CallBack(rootNode.OuterXml);
                }
                rootNode = doc.SelectSingleNode("root/player");
                if (rootNode != null)
                {
                    ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.UserInfo_CallBack(rootNode.OuterXml);
                }
                Debuger.Log("解析关卡");
                //解析关卡
                ViewBase.m_ControlMgr.m_DBMgr.m_MissionDB.SlotsInfo_CallBack(xml, false);
                //解析商城
                Debuger.Log("商城信息");
                // The mission, shop and first-purchase handlers get the whole XML and find their
                // own sections; the other handlers get only their own node's OuterXml.
                ViewBase.m_ControlMgr.m_DBMgr.m_ShopDB.ShopInfo_CallBack(xml);
                //解析钻石商城
                Debuger.Log("钻石商城信息");
                rootNode = doc.SelectSingleNode("root/diams");
                if (rootNode != null)
                {
                    ViewBase.m_ControlMgr.m_DBMgr.m_ShopDB.DiamInfo_CallBack(rootNode.OuterXml);
                }

                //解析道具商城
                XmlNodeList nodeList= doc.SelectNodes("root/mall"); //获取root下所有节点
                // Each mall node is passed on one at a time, and the prop shop flag is set only
                // when at least one exists.
                if (nodeList.Count>0&&nodeList != null)
                {
                    for (int i = 0; i < nodeList.Count; i++)
                    {
                        ViewBase.m_ControlMgr.m_DBMgr.m_ShopDB.PropInfo_CallBack(nodeList[i].OuterXml);
                    }
                    // A reply with no mall nodes leaves V_IfShopProp as it was.
                    ViewBase.m_ControlMgr.m_DBMgr.m_ShopDB.V_IfShopProp = true;
                }
                Debuger.Log("首冲信息");

                
                ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.FirstPurch_CallBack(xml);
                Debuger.Log("vip信息");
                //vip
                rootNode = doc.SelectSingleNode("root/vip");
                if (rootNode != null)
                {
                    ViewBase.m_ControlMgr.m_DBMgr.m_VipDB.VipInfo_CallBack(rootNode.OuterXml);
                }

                Debuger.Log("开始游戏的奖励（归类于背包）");
                rootNode = doc.SelectSingleNode("root/win");
                if (rootNode != null)
                {
                    ViewBase.m_ControlMgr.m_DBMgr.m_BagDB.StartGameBagInfo_CallBack(rootNode.OuterXml);
                }

                Debuger.Log("解析基金信息");
                rootNode = doc.SelectSingleNode("root/fund");
                if (rootNode != null)
                {
                    ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.FundInfo_CallBack(rootNode.OuterXml, false);
                }

                Debuger.Log("解析会员卡信息");
                rootNode = doc.SelectSingleNode("root/cards");
                if (rootNode != null)
                {
                    ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.CardInfo_CallBack(rootNode.OuterXml, false, false);
                }

                Debuger.Log("解析道具信息");
                rootNode = doc.SelectSingleNode("root/props");
                if (rootNode != null)
                {
                    ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.PropsInfo_CallBack(rootNode.OuterXml);
                }

                Debuger.Log("解析新手礼包");
                rootNode = doc.SelectSingleNode("root/gift");
                if (rootNode != null)
                {
                    ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.Novice_CallBack(rootNode.OuterXml);
                }

                Debuger.Log("解析等级开启");
                rootNode = doc.SelectSingleNode("root/ctrls");
                if (rootNode != null)
                {
                    ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.Ctrls_CallBack(rootNode.OuterXml, true);
                }

                rootNode = doc.SelectSingleNode("root/task");
                if (rootNode != null)
                {
                    // Without a task section, the daily bar is still initialised, using an empty
                    // string.
                    ViewBase.m_ControlMgr.m_DBMgr.m_slotsDB.DailyBarFirst(rootNode.OuterXml);
                }
                else
                {
                    ViewBase.m_ControlMgr.m_DBMgr.m_slotsDB.DailyBar_CallBack(string.Empty);
                }

                try
                {
                    // Any exception from notification registration is swallowed, so a Java failure
                    // cannot stop the sign-in tracking and tutorial steps that follow.
                    ViewBase.m_ControlMgr.m_PhoneHelper.F_InitGcm(ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedUserId);
                }
                catch
                {

                }
                ViewBase.m_ControlMgr.m_PhoneHelper.GetUserSignIn(ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_UsedUserId, "user_login", "user_login");

                // Level 1 and higher levels send the same tutorial event under different labels;
                // clearing V_TestSttep2 makes it fire only once.
                if(ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_Level==1)
                {
                    if(ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_TestInfo=="0"&&ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttep2)
                    {
                        ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttep2 = false;
                        ViewBase.m_ControlMgr.m_PhoneHelper.GetEventTrack("1_UserLogin_N", "TutorialStep", "Tutorial", 1L);
                    }
                }
                else if(ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_Level>1)
                {
                    if(ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_TestInfo=="0"&&ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttep2)
                    {
                          ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_TestSttep2 = false;
                          ViewBase.m_ControlMgr.m_PhoneHelper.GetEventTrack("1_UserLogin_N", "TutorialStep", "Tutorial_Old", 1L);
                    }
                 }
               
                if(ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_NewNoviceTips==0)
                {                                 
                    // Setting V_NewIfNoviceTips_3 to 1 makes this tutorial step be reported only
                    // once.
                    if(ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_3==0)
                        {
                            ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_3=1;                          
                            ViewBase.m_ControlMgr.m_PhoneHelper.GetEventTrack("3_SecondServer", "TutorialStepNew", "TutorialNew", 1L);
                        }        
                }

                ViewBase.m_ControlMgr.m_PhoneHelper.GetEventTrack("LoadConnectSuccess","LoadConnect","LoadConnect",1L);
            }
            else
            {
                // A reply with neither root/game nor root/error shows the same 99994 error alert
                // and tracking as an error reply.
                ViewBase.m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, 99994.ToString(), this.gameObject,
                    "F_CheckNewVersion", true);
                ViewBase.m_ControlMgr.m_PhoneHelper.GetEventTrack("LoadConnectSecond", "LoadConnect", "LoadConnect", 1L);
                ViewBase.m_ControlMgr.m_PhoneHelper.GetExceptionTrack("error_network_start", false);
                if (this.m_CheckVerAdd == "http://192.168.1.134:8080/slot/loading2")
                {
                    this.m_CheckVerAdd = "http://203.0.113.20:8080/slot/loading2";
                }
            }
            
        }
        catch (Exception e)
        {
            // Only the Google platform shows an alert for a parse failure; on every platform the
            // exception message itself is sent as the tracking category.
            switch (ViewBase.m_ControlMgr.PlatformType)
            {
                case EM_PlatformType.Google:
                {
                    ViewBase.m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, 99994.ToString(), this.gameObject,
                        "F_CheckNewVersion", true);
                    break;
                }
            }
            ViewBase.m_ControlMgr.m_PhoneHelper.GetEventTrack(e.Message, "PhoneHelpBug", "LoadErr",1L);
        }
    }
    
     public long F_GetCanUseSpace()
    {
      long MaxMem = 0;
      	if (Application.platform == RuntimePlatform.Android)
      	{
             // 30 << 20 is 31,457,280 bytes (30 MiB); both branches return this same amount.
             MaxMem =30<<20;
        }
       else
        {
            MaxMem =30<<20;
        }
       return MaxMem;           
    }
   public void GetTimingTrackQuit()
   {
      // Reports the time since Start; GetTimingTrack turns the tick difference into milliseconds.
      GetTimingTrack("game_time", (DateTime.Now.Ticks - m_StartTime), "play game time", "time");
    }
     public void GetTimingTrackLoadingStart()
      {
          m_StartTimeLoading=DateTime.Now.Ticks;
      }
      
      public void GetTimingTrackLoading()
      {
         // The start stamp is set back to 0 after reporting; calling this without
         // GetTimingTrackLoadingStart would report the full DateTime.Now tick count.
         GetTimingTrack("first_loading", (DateTime.Now.Ticks - m_StartTimeLoading), "first loading", "time");
         m_StartTimeLoading=0;               
       }
       public void GetTimingTrackLelLoadingStart()
      {
          m_StartTimeLelLoading=DateTime.Now.Ticks;
      }
      
      public void GetTimingTrackLelLoading()
      {
         // Meant to be paired with GetTimingTrackLelLoadingStart; the stamp is cleared after each
         // report.
         GetTimingTrack("level_loading", (DateTime.Now.Ticks - m_StartTimeLelLoading), "level loading", "times");
         m_StartTimeLelLoading=0;               
       }
       public void GetTimingTrackLelDownloadStart()
      {
          m_StartTimeLelDownload=DateTime.Now.Ticks;
      }
      
      public void GetTimingTrackLelDownload()
      {
         // Meant to be paired with GetTimingTrackLelDownloadStart, in the same way as the loading
         // timers above.
         GetTimingTrack("level_download", (DateTime.Now.Ticks - m_StartTimeLelDownload), "level download", "timess");
         m_StartTimeLelDownload=0;               
       }

   public void GetExceptionTrack(string description, bool fatal)
    {
      if (Application.platform == RuntimePlatform.Android)
      	{
            // Sends the description and fatal flag to the Java analytics class; nothing is sent on
            // other platforms.
            findJavaGoogleAnalyClass.CallStatic("getExceptionTrack",description,fatal);
      	}
    }
  
  public void GetSocialTrack(string network, string action, string target)
    {
      if (Application.platform == RuntimePlatform.Android)
      	{
            findJavaGoogleAnalyClass.CallStatic("getSocialTrack",network, action, target);
      	}
    }
  
  public void GetUserSignIn(string userId, string category, string action)
    {
      if (Application.platform == RuntimePlatform.Android)
      	{
            findJavaGoogleAnalyClass.CallStatic("getUserSignIn",userId, category, action);
      	}
    }
  
  
  
  public void GetTimingTrack(string category, long timingInterval, string variable, string timingLabel)
    {
        // DateTime ticks are 100 ns, so dividing by TicksPerMillisecond (10,000) gives
        // milliseconds: 25,000,000 ticks become 2,500.
        timingInterval =timingInterval/TimeSpan.TicksPerMillisecond;
        if (Application.platform == RuntimePlatform.Android)
        {
            Debuger.Log("getTimingTrack:" + category + "_" + timingInterval);
            findJavaGoogleAnalyClass.CallStatic("getTimingTrack", category, timingInterval, variable, timingLabel);
      	}
    }
  
  
   public void GetEventTrackActiviesNum()
    {         
    }   
     //最近这组活动的索引
    public void GetEventTrackActiviesClickIndex(string index)
    {         
        // The index goes into the event category, for example "3" becomes "activies_click_3".
        string track="activies_click_"+index;
        ViewBase.m_ControlMgr.m_PhoneHelper.GetEventTrack(track, "CLICK", "ACTIVITIES", 1L);
    }   
    
    //查看最近这组活动的索引
    public void GetEventTrackActiviesShowIndex(string index)
    {         
        // Same pattern as the click event, with a "SHOW" action, for example "activies_show_3".
        string track="activies_show_"+index;
        ViewBase.m_ControlMgr.m_PhoneHelper.GetEventTrack(track, "SHOW", "ACTIVITIES", 1L);
    } 
    
    public void GetEventTrackActiviesClickNum()
    {      
    }

    public void GetEventTrack(string category, string action, string label, long value = 1)
    {
        // In debug-address mode, "_Test" is added to the action so test events can be told apart.
        if (m_CheckVerAdd == "http://203.0.113.20:8080/slot/loading2")
        {
            action+="_Test";
        }

        // The game version is added to the end of each action, so "AD" with version 1.2 becomes
        // "AD1.2", or "AD_Test1.2" in debug mode; float.ToString uses the current culture, so the
        // decimal separator follows the device locale.
        action+=m_gameVer.ToString();
        Debuger.Log("谷歌统计:" +category+"_"+action+"_"+label+"_"+value);
        if (Application.platform == RuntimePlatform.Android)
        {
            // Events are only sent on Android; on other platforms they are only logged.
            findJavaGoogleAnalyClass.CallStatic("getEventTrack", category, action, label, value);
        }
    }

    public int GetAppNum()
    {
        // Always returns 0, so the app-count comparisons in CheckAppNum depend only on the stored
        // counts.
        return 0;
    }
    public void InitUnity(string getid,string zon)
    {
        // Only selects Unity Ads as the network; the arguments are not stored.
        this.m_IfVungle = 0;
    }
    public void InitVungle(string getid)
    {
        this.m_IfVungle = 1;
    }

    public void InitApplovin()
    {
        this.m_IfVungle = 2;
    }
    public bool CheckAd(bool IfNotEnough)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // The not-enough flag is stored even when no ad is ready, so later tracking in
            // StartADPlay uses this call's value.
            m_IfNotEnough = IfNotEnough;
            bool adReady = false;
            if (this.m_IfVungle == 1)
            {
                if (!m_IfNotEnough)
                {
                    // For Vungle, placement 0 is checked for a player-chosen ad and placement 1
                    // when coins are short.
                    adReady = Vungle.isAdvertAvailable(VungleScript.placements[0]);
                    Debuger.LogError("广告isAdvertAvailable：检查主动点击宝箱广告" + adReady);
                }
                else
                {
                    adReady = Vungle.isAdvertAvailable(VungleScript.placements[1]);
                    Debuger.LogError("广告isAdvertAvailable：检查金币不足广告" + adReady);
                }
            }
            else if (this.m_IfVungle == 0)
            {
                // In AppLovin mode (2) neither branch runs, so the method returns false.
                adReady = Advertisement.IsReady(zoneId);
            }

            return adReady;
        }
        else
        {
            return false;
        }
    }
    //播放广告
    public void StartADPlay()
    {
        // Nothing is played outside Android; on Android the network is chosen by m_IfVungle.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (this.m_IfVungle == 0)
            {
                  Debuger.Log("Unity_Video_Start");
                    if(m_IfNotEnough)
                    {
                        GetEventTrack("Unity_Play_Start_NotEn", "AD", "AD", 1);
                    }
                    else
                    {
                        if (IfAdDownCoins)
                        {
                            GetEventTrack("Unity_Play_Start_Scence_Alert", "AD", "AD", 1);
                        }
                        else
                        {
                            GetEventTrack("Unity_Play_Start_Scence_None", "AD", "AD", 1);
                        }                       
                    }
                ShowOptions options = new ShowOptions();
                options.resultCallback = HandleShowResult;
                // The result of the Unity ad arrives in HandleShowResult.
                Advertisement.Show(zoneId, options);
            }
            else if (this.m_IfVungle == 2)
            {
                // In AppLovin mode only the start event is tracked here; results arrive through
                // onAppLovinEventReceived.
                Debuger.Log("AppLovin_Video_Start");
                if(m_IfNotEnough)
                    {
                        GetEventTrack("AppLovin_Play_Start_NotEn", "AD", "AD", 1);
                    }
                    else
                    {
                        if (IfAdDownCoins)
                        {
                            GetEventTrack("AppLovin_Play_Start_Scence_Alert", "AD", "AD", 1);
                        }
                        else
                        {
                            GetEventTrack("AppLovin_Play_Start_Scence_None", "AD", "AD", 1);
                        }                       
                    }
            }
            else if (this.m_IfVungle == 1)
            {
                Debuger.Log("Vungle_Video_Start");
                if (this.m_IfNotEnough)
                {
                    this.GetEventTrack("Vungle_Play_Start_NotEn", "AD", "AD", 1L);
                }
                else if (this.IfAdDownCoins)
                {
                    this.GetEventTrack("Vungle_Play_Start_Scence_Alert", "AD", "AD", 1L);
                }
                else
                {
                    this.GetEventTrack("Vungle_Play_Start_Scence_None", "AD", "AD", 1L);
                }
                Dictionary<string, object> options = new Dictionary<string, object>();
                // Passes the orientation option with the placement chosen by ClickAdType.
                options["orientation"] = true;
                UnityEngine.Debug.Log("点击播放广告");
                switch (ClickAdType)
                {
                    case "0":
                        Vungle.playAd(options, VungleScript.placements[1]);
                        Debuger.LogError("金币不足广告");
                        break;
                    case "1":
                        Vungle.playAd(options, VungleScript.placements[0]);
                        Debuger.LogError("主动点击宝箱广告");
                        break;
                    case "2":
                        Vungle.playAd(options, VungleScript.placements[2]);
                        Debuger.LogError("退出几率广告");
                        break;
                    case "3":
                        Vungle.playAd(options, VungleScript.placements[0]);
                        Debuger.LogError("主动点击升级广告");
                        break;
                }
            }
        }

    }


    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a finished view counts as complete and sends "CLOSE_FINISHED"; a skipped or
            // failed ad is reported to the control manager as an error.
            case ShowResult.Finished:
                GetEventTrack("Unity_Play_Success", "AD", "AD", 1);
                ViewBase.m_ControlMgr.OnMBEResultReceived("CLOSE_FINISHED");
                break;
            case ShowResult.Skipped:
                GetEventTrack("Unity_Play_Faild", "AD", "AD", 1);
                ViewBase.m_ControlMgr.OnSPBrandEngageErrorReceived("Video was skipped.");
                break;
            case ShowResult.Failed:
                GetEventTrack("Unity_Play_Faild", "AD", "AD", 1);
                ViewBase.m_ControlMgr.OnSPBrandEngageErrorReceived("Video failed to show.");
                break;
        }
    }

    void onAppLovinEventReceived(string ev)
    {
        // Events are matched by substring: only reward approval grants the reward, a load failure
        // is reported as an error, and the loaded and hidden events do nothing.
        if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            GetEventTrack("AppLovin_Play_Success", "AD", "AD", 1);
            ViewBase.m_ControlMgr.OnMBEResultReceived("CLOSE_FINISHED");
        }
        else if (ev.Contains("LOADEDREWARDED"))
        {

        }
        else if (ev.Contains("LOADREWARDEDFAILED"))
        {
            // The failure event uses the Unity tracking name even though it comes from AppLovin.
            GetEventTrack("Unity_Play_Faild", "AD", "AD", 1);
            ViewBase.m_ControlMgr.OnSPBrandEngageErrorReceived("Video was LOADREWARDEDFAILED.");
        }
        else if (ev.Contains("HIDDENREWARDED"))
        {
        }
    }

    //------------------vungle
    private void onVideoView_CallBack()
    {
        // Only logs; playback progress has no effect on game state.
        UnityEngine.Debug.Log("正在播放");       
    }

    private void onAdStart_CallBack()
    {
        UnityEngine.Debug.Log("开始播放");
    }

    private void onAdEnd_CallBack(string IfClick)
    {
        // The completion is reported whatever IfClick holds; that value is only logged.
        if (m_IfNotEnough)
        {
            this.GetEventTrack("Vungle_Play_Success_NotEn", "AD", "AD", 1L);
        }
        else
        {
            this.GetEventTrack("Vungle_Play_Success_Scence", "AD", "AD", 1L);
        }
        UnityEngine.Debug.Log("播放成功结束:" + IfClick);
        ViewBase.m_ControlMgr.OnMBEResultReceived("CLOSE_FINISHED");
        
    }

    private void onAdPlayableChanged_CallBack(string isAdPlayable)
    {
        // Only the text "true" counts as playable; both cases are only logged.
        if (isAdPlayable == "true")
        {
           UnityEngine.Debug.Log("onAdPlayableChanged_CallBack,true");
        }
        else
        {
            UnityEngine.Debug.Log("onAdPlayableChanged_CallBack,false");
        }
    }

    private void onAdUnavailable_CallBack(string reason)
    {

       // The event name follows the m_IfNotEnough value stored by the last CheckAd, and the reason
       // is passed on to the error handler.
       if(m_IfNotEnough)
       {
           this.GetEventTrack("Vungle_Play_Faild_NotEn", "AD", "AD", 1L);
       }
       else
      {
           this.GetEventTrack("Vungle_Play_Faild_Scence", "AD", "AD", 1L);
      }
        ViewBase.m_ControlMgr.OnSPBrandEngageErrorReceived(reason);
    }


    public void F_MoneyNotEnoughVideoRequest()
    {
        // These three methods pass the request straight to the control manager, which decides
        // which network to use.
        ViewBase.m_ControlMgr.StartAd();
    }

    public void F_MoneyNotEnoughVideoFisrtRequest(bool IfNotEnough = false)
    {
        ViewBase.m_ControlMgr.StartAdFirst(IfNotEnough);
    }

    public void F_MoneyNotEnoughVideo()
    {
        ViewBase.m_ControlMgr.StartBrandEngage();
    }

    public void F_SendAppsFlyer(string PurchaseValue)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            
        }
    }

    public void F_SendChartboost(string sku, string Data, string token)
    {
        
    }

    public void F_GcmCleam()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Debuger.Log("F_GcmCleamStart");
          
            // Asks the Java utility class to clear shown notifications; it does nothing on other
            // platforms.
            findJavaClass.CallStatic("clearNf");

            Debuger.Log("F_GcmCleam");
        }
    }
    
    //判断应用是否存在
    public bool F_IsAppInstalled(string packageName)
    {
        // Logs and returns false for every package name, so CheckAppNum never grants the Google
        // bag.
        Debuger.Log("Before F_IsAppInstalled");
        return false;
    }
    //遍历应用存在多少
    public int F_GetInternalFiles()
   {
		// Returns 0 whatever is installed, which is the value CheckAppNum compares against the
		// stored file counts.
		return 0;
   }

    private void FacebookBonus_CallBack(string msg)
    {
        Debug.Log("PhoneHelperFb:"+msg);
        // The flag and the event are set before the message is stored as FacebookBonusBid.
        IfFacebookBonus = true;
        ViewBase.m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.FacebookBonusEvent, -1, null);
        FacebookBonusBid = msg;
    }
}
