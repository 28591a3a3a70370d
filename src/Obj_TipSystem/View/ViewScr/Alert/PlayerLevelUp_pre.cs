/*
 * Runs a staged player level-up alert whose path is chosen by the level type in the level data.
 * Start plays the sound, fills the bonus, level and bet labels, sets up the share option and picks
 * the mission icon. When the alert closes, OnClickShowBonus shares or logs in if the share sprite
 * is enabled and otherwise calls EndOpenShop, which an EndShare event with 1 also reaches. Type 0
 * closes at once and type 1 shows the next-bonus panel. Type 2 waits 3 s in Update, fills the
 * reward panels and, after OnClickclose grants the rewards, closes 4 s later. InitNow leaves
 * m_MyInfo holding the current-level info that OnClickclose grants.
 */
using System;
using System.Linq;
using UnityEngine;

// 玩家升级UI
public class PlayerLevelUp_pre : ViewBase, AlertHandler, EventHandler
{
    public UILabel UnLockLab;// 解锁文字
    public GameObject UnlockObj;
    public UISprite MissionIcon;
    /// <summary>
    /// Atlases searched in order for the mission icon sprite; the first one holding it is used.
    /// </summary>
    public UIAtlas[] PrefabIconAtlas;
    public GameObject LevelUpObj;
    public GameObject NextBonusObj;
    public GameObject NowBonusObj;
    public UILabel BonusNum;
    public UILabel LvNum; // 当前等级标签
    public UILabel NextBonusNum;
    public UILabel NowBonusNum;

    public UILabel NextTitle0;
    public UILabel NextDiam0;
    public UILabel NextWild0;
    public UILabel NextDouble0;
    public UILabel NextCoin0;

    public UILabel NowTitle0;
    public UILabel NowDiam0;
    public UILabel NowWild0;
    public UILabel NowDouble0;
    public UILabel NowCoin0;
    public UISprite NowDiamSprite0;
    public UISprite NowWildSprite0;
    public UISprite NowDoubleSprite0;
    public UISprite NowCoinSprite0;

    public GameObject First0;// 第一行
    public GameObject Second0;// 第2行
    public GameObject One0;// 第1列
    public GameObject Two0;// 第2列

    public UILabel NowTitle1;
    public UILabel NowDiam1;
    public UILabel NowWild1;
    public UILabel NowDouble1;
    public UILabel NowCoin1;
    public UISprite NowDiamSprite1;
    public UISprite NowWildSprite1;
    public UISprite NowDoubleSprite1;
    public UISprite NowCoinSprite1;

    public GameObject First1;// 第一行
    public GameObject Second1;// 第2行
    public GameObject One1;// 第1列
    public GameObject Two1;// 第2列

    public UILabel NewBet;
    public UILabel BetNUm;

    public GameObject FaceBookObj;
    public UISprite ShareObj;
    public UILabel ShareLab;

    //LevelUP
    public AudioClip LevelSoundEff; // 升级音效
    private AudioSource m_EffSource; // 音效的播放器
    public AudioClip CloseSound;

    public GameObject CountLevelPre;

    private GameObject m_CountLevelObj;

    /// <summary>
    /// Shared by InitNow, InitNext and OnClickclose, so whichever ran last decides what it holds;
    /// the type-2 grant in OnClickclose reads it as InitNow left it, which ends on the
    /// current-level info.
    /// </summary>
    private LevelDB.LevelBonusInfo m_MyInfo;

    // DelayClose
    bool m_IfDelayClose0 = false;
    /// <summary>
    /// Type-2 first stage: Update adds frame time here and, once past 3 s, fills and shows the
    /// reward panels.
    /// </summary>
    float m_DelayCloseGo0 = 0.0f;
    float m_DelayCloseTime0 = 3.0f;

    /// <summary>
    /// Type-2 final stage: set by OnClickclose, and once past 4 s Update calls DelayClose.
    /// </summary>
    bool m_IfDelayClose = false;
    float m_DelayCloseGo = 0.0f;
    float m_DelayCloseTime = 4.0f;

    // Alert
    public void F_ShowAlert(string Parameter)
    {
    }
    public void F_ClosedAlert()
    {
        // 升级奖励玩家领取
        safeUseDB();
        // Closing the alert feeds into the share-or-continue decision in OnClickShowBonus.
        OnClickShowBonus();
    }

    private void EndOpenShop()
    {
        // Type 0 ends the alert straight away and passes "PlayLevelAddCoinAnim" as the second
        // return value; level types other than 0, 1 or 2 do nothing here.
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_LevelType == 0)
        {
            Debuger.Log("1");
            if (m_EffSource != null)
            {
                m_EffSource.Stop();
            }
            UnregisterObjEvent(this);
            m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, "PlayLevelAddCoinAnim", string.Empty); // 设置对话框的返回值
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PlayerInfoChange, null);
        }
        else if (m_ControlMgr.m_DBMgr.m_LvDB.V_LevelType == 1)
        {
            // Type 1 dims the backdrop to 0.2, starts the coin animation and swaps the level-up
            // panel for the next-bonus panel titled by InitNext.
            m_ControlMgr.m_AlertMgr.F_SetAlertBackAlpha(0.2f);
            Debuger.Log("2");
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.LevelUpAddCoinAinm, "1");
            InitNext();
            LevelUpObj.SetActive(false);
            NextBonusObj.SetActive(true);
        }
        else if (m_ControlMgr.m_DBMgr.m_LvDB.V_LevelType == 2)
        {
            m_ControlMgr.m_AlertMgr.F_SetAlertBackAlpha(0.2f);
            Debuger.Log("3");
            // Type 2 only hides the level-up panel and arms the 3 s timer; the reward panels
            // appear later from Update.
            m_IfDelayClose0 = true;
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.LevelUpAddCoinAinm, "1");
            LevelUpObj.SetActive(false);
        }
    }

    private void InitNow()
    {
        // Fills the suffix-1 grid from the next-level info, then the suffix-0 grid from the
        // current-level info, so m_MyInfo ends on the current-level info.
        m_MyInfo = m_ControlMgr.m_DBMgr.m_LvDB.V_NextInfo;
        NowTitle1.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10065), m_MyInfo.Title.ToString());
        // BagItemType is the number of reward slots (1 to 4) and picks a layout, and BagItemList
        // and BagItemListValue need at least that many entries or indexing throws; any other type
        // leaves the grid untouched.
        switch (m_MyInfo.BagItemType)
        {
            case 1:
                // Only the first value goes through int.Parse and "n0", and the other values are
                // shown as stored.
                NowDiam1.text = int.Parse(m_MyInfo.BagItemListValue[0]).ToString("n0");
                NowDiamSprite1.spriteName = m_MyInfo.BagItemList[0].ToString();
                NowDiamSprite1.MakePixelPerfect();
                // One item: the first column moves 60 right and 66 down, and the second column and
                // second row are hidden. The shift is added to the current position, so each call
                // moves it again.
                One1.transform.localPosition = new Vector3(One1.transform.localPosition.x + 60f, One1.transform.localPosition.y - 66f, One1.transform.localPosition.z);
                Two1.SetActive(false);
                Second1.SetActive(false);
                break;
            case 2:
                NowDiam1.text = int.Parse(m_MyInfo.BagItemListValue[0]).ToString("n0");
                NowDiamSprite1.spriteName = m_MyInfo.BagItemList[0].ToString();
                NowDiamSprite1.MakePixelPerfect();
                NowWild1.text = m_MyInfo.BagItemListValue[1];
                NowWildSprite1.spriteName = m_MyInfo.BagItemList[1].ToString();
                NowWildSprite1.MakePixelPerfect();
                // Two items: the first row drops 66 and the second row is hidden.
                First1.transform.localPosition = new Vector3(First1.transform.localPosition.x, First1.transform.localPosition.y - 66f, First1.transform.localPosition.z);
                Second1.SetActive(false);
                break;
            case 3:
                NowDiam1.text = int.Parse(m_MyInfo.BagItemListValue[0]).ToString("n0");
                NowDiamSprite1.spriteName = m_MyInfo.BagItemList[0].ToString();
                NowDiamSprite1.MakePixelPerfect();
                NowDouble1.text = m_MyInfo.BagItemListValue[1];
                NowDoubleSprite1.spriteName = m_MyInfo.BagItemList[1].ToString();
                NowDoubleSprite1.MakePixelPerfect();
                NowCoin1.text = m_MyInfo.BagItemListValue[2];
                NowCoinSprite1.spriteName = m_MyInfo.BagItemList[2].ToString();
                NowCoinSprite1.MakePixelPerfect();
                // Three items: the first column moves 60 right and the second column is hidden;
                // four items keep the full grid in place.
                One1.transform.localPosition = new Vector3(One1.transform.localPosition.x + 60f, One1.transform.localPosition.y, One1.transform.localPosition.z);
                Two1.SetActive(false);
                break;
            case 4:
                NowDiam1.text = int.Parse(m_MyInfo.BagItemListValue[0]).ToString("n0");
                NowDiamSprite1.spriteName = m_MyInfo.BagItemList[0].ToString();
                NowDiamSprite1.MakePixelPerfect();
                NowWild1.text = m_MyInfo.BagItemListValue[1];
                NowWildSprite1.spriteName = m_MyInfo.BagItemList[1].ToString();
                NowWildSprite1.MakePixelPerfect();
                NowDouble1.text = m_MyInfo.BagItemListValue[2];
                NowDoubleSprite1.spriteName = m_MyInfo.BagItemList[2].ToString();
                NowDoubleSprite1.MakePixelPerfect();
                NowCoin1.text = m_MyInfo.BagItemListValue[3];
                NowCoinSprite1.spriteName = m_MyInfo.BagItemList[3].ToString();
                NowCoinSprite1.MakePixelPerfect();
                break;
            default:
                break;
        }

        m_MyInfo = m_ControlMgr.m_DBMgr.m_LvDB.V_NowInfo;
        NowTitle0.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10065), m_MyInfo.Title.ToString());
        // The same layout rules as above, applied to the current-level grid with the suffix-0
        // objects.
        switch (m_MyInfo.BagItemType)
        {
            case 1:
                NowDiam0.text = int.Parse(m_MyInfo.BagItemListValue[0]).ToString("n0");
                NowDiamSprite0.spriteName = m_MyInfo.BagItemList[0].ToString();
                NowDiamSprite0.MakePixelPerfect();
                One0.transform.localPosition = new Vector3(One0.transform.localPosition.x + 60f, One0.transform.localPosition.y - 66f, One0.transform.localPosition.z);
                Two0.SetActive(false);
                Second0.SetActive(false);
                break;
            case 2:
                NowDiam0.text = int.Parse(m_MyInfo.BagItemListValue[0]).ToString("n0");
                NowDiamSprite0.spriteName = m_MyInfo.BagItemList[0].ToString();
                NowDiamSprite0.MakePixelPerfect();
                NowWild0.text = m_MyInfo.BagItemListValue[1];
                NowWildSprite0.spriteName = m_MyInfo.BagItemList[1].ToString();
                NowWildSprite0.MakePixelPerfect();
                First0.transform.localPosition = new Vector3(First0.transform.localPosition.x, First0.transform.localPosition.y - 66f, First0.transform.localPosition.z);
                Second0.SetActive(false);
                break;
            case 3:
                NowDiam0.text = int.Parse(m_MyInfo.BagItemListValue[0]).ToString("n0");
                NowDiamSprite0.spriteName = m_MyInfo.BagItemList[0].ToString();
                NowDiamSprite0.MakePixelPerfect();
                NowDouble0.text = m_MyInfo.BagItemListValue[1];
                NowDoubleSprite0.spriteName = m_MyInfo.BagItemList[1].ToString();
                NowDoubleSprite0.MakePixelPerfect();
                NowCoin0.text = m_MyInfo.BagItemListValue[2];
                NowCoinSprite0.spriteName = m_MyInfo.BagItemList[2].ToString();
                NowCoinSprite0.MakePixelPerfect();
                One0.transform.localPosition = new Vector3(One0.transform.localPosition.x + 60f, One0.transform.localPosition.y, One0.transform.localPosition.z);
                Two0.SetActive(false);
                break;
            case 4:
                NowDiam0.text = int.Parse(m_MyInfo.BagItemListValue[0]).ToString("n0");
                NowDiamSprite0.spriteName = m_MyInfo.BagItemList[0].ToString();
                NowDiamSprite0.MakePixelPerfect();
                NowWild0.text = m_MyInfo.BagItemListValue[1];
                NowWildSprite0.spriteName = m_MyInfo.BagItemList[1].ToString();
                NowWildSprite0.MakePixelPerfect();
                NowDouble0.text = m_MyInfo.BagItemListValue[2];
                NowDoubleSprite0.spriteName = m_MyInfo.BagItemList[2].ToString();
                NowDoubleSprite0.MakePixelPerfect();
                NowCoin0.text = m_MyInfo.BagItemListValue[3];
                NowCoinSprite0.spriteName = m_MyInfo.BagItemList[3].ToString();
                NowCoinSprite0.MakePixelPerfect();
                break;
            default:
                break;
        }
    }

    private void InitNext()
    {
        // Only the title is filled for the next-bonus panel, and m_MyInfo is left holding the
        // next-level info.
        m_MyInfo = m_ControlMgr.m_DBMgr.m_LvDB.V_NextInfo;
        NextTitle0.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10065), m_MyInfo.Title.ToString());
    }

    /// <summary>
    /// 升级框点掉
    /// </summary>
    private void OnClickclose()
    {
        // Type 1 closes at once. Type 2 grants m_MyInfo's coins, diamonds, wild and double props,
        // plays the diamond effect only when diamonds are positive, and arms the 4 s close timer
        // instead of closing.
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_LevelType == 1)
        {

            if (m_EffSource != null)
            {
                m_EffSource.Stop();
            }
            UnregisterObjEvent(this);
            m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty); // 设置对话框的返回值
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PlayerInfoChange, null);
        }
        else if (m_ControlMgr.m_DBMgr.m_LvDB.V_LevelType == 2)
        {
            m_ControlMgr.m_AlertMgr.F_SetAlertBackAlpha(0.2f);
            m_IfDelayClose = true;
            NowBonusObj.SetActive(false);
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.OnlyAddCoinAdmin, m_MyInfo.Coin, false);
            m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerDiam(m_MyInfo.Diam);

            if (m_MyInfo.Diam > 0)
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PropCoinDiamEff, 3);
            }
            m_ControlMgr.m_DBMgr.m_LvDB.F_SetmPropNum((int)EM_PropList.Wild, m_MyInfo.Wild);
            m_ControlMgr.m_DBMgr.m_LvDB.F_SetmPropNum((int)EM_PropList.Double, m_MyInfo.Double);
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GetBuyPropResult, 0);
        }
    }
    private void DelayClose()
    {
        // The close sound is skipped only when effects are set to Close, and the level-up sound is
        // stopped either way before the alert returns forgo.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close)
        {
            m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(this.CloseSound, false);
        }
        if (m_EffSource != null)
        {
            m_EffSource.Stop();
        }

        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty); // 设置对话框的返回值
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PlayerInfoChange, null);
    }

    /// <summary>
    /// 领取奖励，勾选分享时先分享
    /// </summary>
    private void OnClickShowBonus()
    {
        // With the share sprite enabled, a logged-in player shares (an image when the share
        // setting is not "0", a link otherwise) and a logged-out player is sent to login. With it
        // disabled, the flow moves on through EndOpenShop. A share does not advance the flow here;
        // an EndShare event with 1 does.
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin)
        {
            if (ShareObj.enabled)
            {
                if (m_ControlMgr.m_DBMgr.m_LvDB.V_FbShare != "0")
                {
                    // 分享图
                    m_ControlMgr.m_FbHelper.F_SendFeed(EM_ShareStyle.LevelUp, false, true);
                }
                else
                {
                    // Link
                    m_ControlMgr.m_FbHelper.F_SendFeed(EM_ShareStyle.LevelUp, false);
                }
                m_ControlMgr.m_PhoneHelper.GetSocialTrack("fb", "share", "socil_share_lvlup");
            }
            else
            {
                EndOpenShop();
            }

        }
        else
        {
            if (ShareObj.enabled)
            {
                m_ControlMgr.m_FbHelper.FB_CallFBLogin(null);
            }
            else
            {
                EndOpenShop();
            }
        }
    }

    private void OnClickShare()
    {
        // The sprite's enabled state works as the share checkbox that OnClickShowBonus reads.
        if (ShareObj.enabled)
        {
            ShareObj.enabled = false;
        }
        else
        {
            ShareObj.enabled = true;
        }
    }

    // Use this for initialization
    void Start()
    {
        safeUseDB();
        
        // 升级音效
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != (int)EM_SettingButState.Of)
        {
            m_EffSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(LevelSoundEff, false);
        }
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        // EndShare is registered so a finished share can continue the flow in HandleEventMsg.
        RegisterEventHandle(EM_GAMEEVENT.EndShare, this);

        ShowBonusNum();
        showNewBetInfo();

        // The share option appears only when the feed address is not empty. A share setting other
        // than "0" shows its amount through int.Parse, which throws on non-integer text; with "0"
        // the block moves 200 right and uses the other text.
        if (m_ControlMgr.m_PhoneHelper.m_FeedAdd != string.Empty)
        {
            if (m_ControlMgr.m_DBMgr.m_LvDB.V_FbShare != "0")
            {
                FaceBookObj.SetActive(true);
                ShareLab.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10136), int.Parse(m_ControlMgr.m_DBMgr.m_LvDB.V_FbShare).ToString("n0"));
            }
            else
            {
                FaceBookObj.SetActive(true);
                FaceBookObj.transform.localPosition = new Vector3(FaceBookObj.transform.localPosition.x + 200f, FaceBookObj.transform.localPosition.y, FaceBookObj.transform.localPosition.z);
                ShareLab.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10137));
            }
        }
        m_ControlMgr.m_DBMgr.m_SettingDB.F_GetAllPreferential();

        // The first pass only tests whether any atlas has the sprite, and the second picks the
        // first such atlas. If none has it, the icon is loaded from "icon/<name>.png" when that
        // file exists in the resources, otherwise it stays as it was.
        bool IfInAtlas = false;
        for (int i = 0; i < PrefabIconAtlas.Length; i++)
        {
            if (PrefabIconAtlas[i].GetListOfSprites().Contains(m_ControlMgr.m_DBMgr.m_LvDB.V_LevelLog.RightName))
            {
                IfInAtlas = true;
            }    
        }

        if (IfInAtlas)
        {
            for (int i = 0; i < PrefabIconAtlas.Length; i++)
            {
                if (PrefabIconAtlas[i].GetListOfSprites().Contains(m_ControlMgr.m_DBMgr.m_LvDB.V_LevelLog.RightName))
                {
                    MissionIcon.atlas = PrefabIconAtlas[i];
                    break;
                }
            }
       
            MissionIcon.spriteName = m_ControlMgr.m_DBMgr.m_LvDB.V_LevelLog.RightName;
        }
        else
        {
            string IconPath = "icon/" + m_ControlMgr.m_DBMgr.m_LvDB.V_LevelLog.RightName + ".png";
            if (m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(IconPath))
            {
                Texture2D pIcon = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(IconPath);
                m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(MissionIcon, IconPath, pIcon, "AllPngWH",
                   "icon");
            }
        }
        // The scale is set on every path, including when no icon was found.
        MissionIcon.transform.localScale = new Vector3(162f, 325f, 1f);

        // With an empty right-side name, the unlock text and object are left as they were.
        // Otherwise the text shows the unlock level, and the unlock object is hidden when a
        // mission opened on this level-up and shown when none did.
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_LevelLog.RightName != string.Empty)
        {
            UnLockLab.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(60066), m_ControlMgr.m_DBMgr.m_LvDB.V_LevelLog.RightLevel);
            if (m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission != string.Empty)
            {
                UnlockObj.SetActive(false);
            }
            else
            {
                UnlockObj.SetActive(true);
            }
        }
    }

    void Update()
    {
        // At 60 frames per second deltaTime is about 0.0167, so the 4 s timer fires after roughly
        // 240 frames; the counter is reset so arming it again waits the full time.
        if (m_IfDelayClose)
        {
            m_DelayCloseGo += Time.deltaTime;
            if (m_DelayCloseGo > m_DelayCloseTime)
            {
                m_IfDelayClose = false;
                m_DelayCloseGo = 0f;
                DelayClose();
            }
        }
        if (m_IfDelayClose0)
        {
            m_DelayCloseGo0 += Time.deltaTime;
            if (m_DelayCloseGo0 > m_DelayCloseTime0)
            {
                // Restores the backdrop to 0.8 before showing the reward panels, after EndOpenShop
                // dimmed it to 0.2.
                m_ControlMgr.m_AlertMgr.F_SetAlertBackAlpha(0.8f);
                m_IfDelayClose0 = false;
                m_DelayCloseGo0 = 0f;
                InitNow();
                NowBonusObj.SetActive(true);
            }
        }
    }
    private void ShowBonusNum()
    {
        // The bonus uses "n0" grouping, so 1500000 shows as 1,500,000 in an en-US culture.
        BonusNum.text = m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpGetBonus.ToString("n0");
        LvNum.text = m_ControlMgr.m_DBMgr.m_LvDB.V_Level.ToString();
    }
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            // 关闭Android的返回键
        }
        else if (EventId == EM_GAMEEVENT.EndShare)
        {
            // Parameter1 must be a boxed int or the cast throws, and any value other than 1 leaves
            // the alert open.
            if ((int)Parameter1 == 1)
            {
                EndOpenShop();
            }
        }
    }

    private void InstantiateCountLevel()
    {
        // Builds the level-progress widget as a child of the level-up panel at 0.9 scale, 63 below
        // centre, and passes it the level log; if the prefab has no CountLevel_pre, the object
        // stays uninitialised.
        LevelDB.LevelUpLog pLevelLog = m_ControlMgr.m_DBMgr.m_LvDB.V_LevelLog;
        m_CountLevelObj = GameObject.Instantiate(this.CountLevelPre) as GameObject;
        m_CountLevelObj.name = "CountLevel";
        m_CountLevelObj.transform.parent = LevelUpObj.transform;
        m_CountLevelObj.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        m_CountLevelObj.transform.localPosition = new Vector3(0f, -63f, 0f);
        CountLevel_pre pCountLevel = m_CountLevelObj.GetComponent<CountLevel_pre>();
        if (pCountLevel != null)
        {
            pCountLevel.InitCountLevel(pLevelLog.MyLevel, pLevelLog.LeftLevel, pLevelLog.RightLevel, pLevelLog.LeftName, pLevelLog.RightName,
                pLevelLog.NextLevelExp, pLevelLog.NextLevelBonus, pLevelLog.NextLevelBet, true);
        }
    }

    /// <summary>
    /// Show New Bet Info
    /// </summary>
    private void showNewBetInfo()
    {
        float pNewBet = m_ControlMgr.m_DBMgr.m_LvDB.V_NewBet;
        if (pNewBet > 0)
        {
            // A positive new bet goes into the format string as the raw float, without "n0";
            // otherwise both bet labels are hidden rather than showing a fallback.
            BetNUm.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10050), pNewBet);
        }
        else
        {
            NewBet.enabled = false;
            BetNUm.enabled = false;
        }
    }
}
