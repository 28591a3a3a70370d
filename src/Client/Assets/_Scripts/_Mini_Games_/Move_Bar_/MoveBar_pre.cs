/*
 * Drives the collection progress bar. When a CollectMoveIcon event arrives, one flying icon is
 * spawned per reel position in TopCollectIconPos. Each arriving icon calls EndWalletPoint, which
 * sets the fill target once per event. Update then eases the scroll bar toward that target. At
 * full, CreatReward lights the earned step sprites and schedules the matching alert: coins, free
 * spins, or the mini-game. CheckOpenBar runs on Start and on each CanSpin event. It animates the
 * bar between its normal and free-spin layouts, and saves or restores the bet multiplier.
 */
using UnityEngine;

public class MoveBar_pre : ViewBase, EventHandler
{



    SlotsAndRewardMgr slotsAndRewardMgr;

    public UISprite MoveBarBg;
    public UISprite IconBg;
    public UISprite[] Step;

    private bool m_IfPointFinish;

    /// <summary>
    /// The diamond and delayed-collect timer fields are not read in this class.
    /// </summary>
    private float m_DiamondFinishTimeGo;
    private float m_DiamondFinishTime = 0.1f;


    private bool m_IfDelayCollect;
    private float m_DelayCollectTimeGo;
    private float m_DelayCollectTime = 0.1f;


    private bool m_IsPlayedDiamondStartEff;
    private bool m_IsPlayedDiamondFinishEff;


    public AudioClip DiamondFinishAudioDef;

    public AudioClip DiamondStartAudioDef;


    private AudioClip m_DiamondFinishAudio;

    private AudioSource m_DiamondFinishSource;


    private AudioClip m_DiamondStartAudio;

    private AudioSource m_DiamondStartSource;


    public GameObject[] SpriteCollects;
    public GameObject MainObj;

    public GameObject CollectMoveIcon;
    public UIScrollBar MoveIconScrollBar;

    float NowNum;
    /// <summary>
    /// While this is true, Update keeps filling the bar. CreatReward's branch sets it false once
    /// the bar is full.
    /// </summary>
    bool MoveBack = true;

    /// <summary>
    /// True means the bar is in its normal layout. CheckOpenBar flips it, so each free-spin
    /// transition runs only once.
    /// </summary>
    public bool ifPlayAnim = true;

    MissionDB.MissionInfo m_myMission;
    public TweenPosition MovePointAnim;

    GameObject MoveBarObj;
    GameObject m_Father;

    GameObject MoveIconObj;
    void Start()
    {
        slotsAndRewardMgr = GameObject.Find("SlotsAndReward").GetComponent<SlotsAndRewardMgr>();
        m_myMission = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission;
        // The first RewardTopCollectNum step sprites are shown; a value above
        // SpriteCollects.Length throws.
        for (int i = 0; i < m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.RewardTopCollectNum;i++ )
        {
            SpriteCollects[i].SetActive(true);
        }
        MoveIconScrollBar.scrollValue = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.NowTopCollectNum / m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.AllTopCollectNum;


        CheckOpenBar();
        // Resetting after CheckOpenBar means a reward step left over from an earlier session is
        // not paid out.
        m_ControlMgr.m_DBMgr.m_slotsDB.StartRewardTopCollectNum = 0;
    }

    /// <summary>
    /// Registers the event handlers and loads the sound and art. Without this call, CollectMoveIcon
    /// and CanSpin events never reach this object.
    /// </summary>
    public void InitScr(GameObject father)
    {
        safeUseDB();

        initSoundEff();

        RegisterEventHandle(EM_GAMEEVENT.EndFreeSpin, this);
        RegisterEventHandle(EM_GAMEEVENT.CollectMoveIcon, this);
        RegisterEventHandle(EM_GAMEEVENT.CanSpin, this);
        InitBG();

        m_Father = father;

    }


    #region EventHandler 成员

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        switch (EventId)
        {
            case EM_GAMEEVENT.CollectMoveIcon:
                // Spawning the icons and setting moveTag again lets the first icon to arrive in
                // this batch set the new fill target. EndFreeSpin is registered, but it falls
                // through with no action.
                InitWildSpritePoint();
                moveTag = true;
                break;
            case EM_GAMEEVENT.CanSpin:
                 CheckOpenBar();
                break;

        }

    }
    #endregion

    #region 单钻转动代码
    private void InitWildSpritePoint()
    {
     
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.DiamondPointEnd);

        m_IsPlayedDiamondStartEff = false;
        // The flag is cleared first, so the start sound plays once for each collect event.
        this.PlayDiamondStartEff();


        string[] posList = m_ControlMgr.m_DBMgr.m_slotsDB.TopCollectIconPos;

       
        foreach (string index in posList)
        {
            // int.Parse throws if a position string is not numeric.
            Vector3 pos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(int.Parse(index));
            CreateCollectMoveIcon(pos);
        }


    }

    private void CreateCollectMoveIcon(Vector3 Pos)
    {
        MoveIconObj = GameObject.Find("MoveIcon");
        MoveBarObj = GameObject.Find("MoveBarObj");
        GameObject Point = Instantiate(CollectMoveIcon) as GameObject;
        Point.name = "CollectMoveIcon";
        Point.transform.parent = MoveBarObj.transform;
        // The reel position is scaled by 0.9 and offset by the bar's world position, with z at -5.
        // Example: Pos (100, 50) with the bar at (10, 0) gives a local position of (80, 45, -5).
        Point.transform.localPosition = new Vector3(Pos.x * 0.9f -MoveBarObj.transform.position.x, Pos.y * 0.9f - MoveBarObj.transform.position.y, -5);
        Point.transform.localScale = new Vector3(1, 1, 1);
        /*获取单钻移动到转换点的脚本，设定他的起点和终点*/
        var Script = Point.GetComponent<CollectSpriteIcon_pre>();
        float x = Point.transform.localPosition.x;
        float y = Point.transform.localPosition.y;
        // Icons fly to 60 units left of the MoveIcon object.
        float endx = MoveIconObj.transform.localPosition.x - 60;
        float endy = MoveIconObj.transform.localPosition.y;
      

        if (Script != null)
            Script.F_Init(x, y, endx,endy);

    }

    public void EndWalletPoint()
    {
        this.m_IfPointFinish = true;
        MoveIcon();
    }

    bool moveTag = true;
    /// <summary>
    /// The moveTag gate means that when several icons arrive, only the first one sets NowNum and
    /// re-arms MoveBack.
    /// </summary>
    void MoveIcon()
    {
        if (moveTag)
        {
            moveTag = false;
            if (m_ControlMgr.m_DBMgr.m_slotsDB.NowTopCollectNum / m_ControlMgr.m_DBMgr.m_slotsDB.AllTopCollectNum < 1f)
            {
                NowNum = m_ControlMgr.m_DBMgr.m_slotsDB.NowTopCollectNum / m_ControlMgr.m_DBMgr.m_slotsDB.AllTopCollectNum;
                MoveBack = true;

            }
            else
            {
                
                // A fraction at or above 1 is capped to 1, so Update fills the bar exactly to full
                // and triggers the reward.
                NowNum = 1f;
                 MoveBack = true;
            
            }

        }
    }

    void CreatReward()
    {
        MoveBarObj = GameObject.Find("MoveBarObj");
        // Steps 1 and 3 add coins and show the coins popup after 1.5 seconds. Steps 2 and 4 show
        // the free-spin popup after 1 second. Step 5 opens the mini-game. Any other value does
        // nothing. The strings passed match MoveBarWinStep_Pre.F_ShowAlert.
        switch (m_ControlMgr.m_DBMgr.m_slotsDB.StartRewardTopCollectNum)
        {
            case 1:
                CreatCollect(1);
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.AddCoin, m_ControlMgr.m_DBMgr.m_slotsDB.RewardCoins);
                m_ControlMgr.m_AlertMgr.F_WaitForShowAlert(EM_AlertStyle.MoveBarWinStep,1.5f,"1",null);
                break;
            case 2:
                Debuger.LogError("赠送freespin");
                CreatCollect(2);
                m_ControlMgr.m_AlertMgr.F_WaitForShowAlert(EM_AlertStyle.MoveBarWinStep, 1f, "2", null);
                break;
            case 3:
                CreatCollect(3);
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.AddCoin, m_ControlMgr.m_DBMgr.m_slotsDB.RewardCoins);
                m_ControlMgr.m_AlertMgr.F_WaitForShowAlert(EM_AlertStyle.MoveBarWinStep, 1.5f, "3", null);
                break;
            case 4:
                CreatCollect(4);
                Debuger.LogError("赠送freespin");
                m_ControlMgr.m_AlertMgr.F_WaitForShowAlert(EM_AlertStyle.MoveBarWinStep, 1f, "4", null);
                break;
            case 5:
                CreatCollect(5);
                m_ControlMgr.m_AlertMgr.F_WaitForShowAlert(EM_AlertStyle.MoveBarMinigame, 1.5f, "5", null);
                break;

        }



    }

    void CreatCollect(int CollectNum)
    {
        // Only activates sprites, never hides them. A CollectNum larger than SpriteCollects.Length
        // throws.
        for (int i = 0; i < CollectNum; i++)
        {
            SpriteCollects[i].SetActive(true);
        }
    }


    void CheckOpenBar()
    {

        // When free spins begin, the bar plays backwards to its free-spin layout. The current
        // multiplier is saved, and FreeSpinMult replaces it only if it is nonzero.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0 && ifPlayAnim)
        {
            MovePointAnim.Play(false);
            slotsAndRewardMgr.minify = "max";
            ifPlayAnim = false;

            m_ControlMgr.m_DBMgr.m_slotsDB.m_selMultLast = m_ControlMgr.m_DBMgr.m_slotsDB.m_selMult;
            if (m_ControlMgr.m_DBMgr.m_slotsDB.FreeSpinMult != 0)
            {
                m_ControlMgr.m_DBMgr.m_slotsDB.m_selMult = m_ControlMgr.m_DBMgr.m_slotsDB.FreeSpinMult;
                m_ControlMgr.m_DBMgr.m_slotsDB.costNeedUseInfo();
            }

        }
        else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum <= 0 && !ifPlayAnim)
        {
            // When the free spins run out, the bar plays forward again and the saved multiplier is
            // restored. costNeedUseInfo is called again so the cost reflects the restored
            // multiplier.
            MovePointAnim.Play(true);
            slotsAndRewardMgr.minify = "min";
            ifPlayAnim = true;
            m_ControlMgr.m_DBMgr.m_slotsDB.m_selMult = m_ControlMgr.m_DBMgr.m_slotsDB.m_selMultLast;
            m_ControlMgr.m_DBMgr.m_slotsDB.costNeedUseInfo();
        }
    }

    void Update()
    {

        if (MoveIconScrollBar.scrollValue < NowNum && MoveBack)
        {
            // Each frame adds the remaining gap times deltaTime, plus 0.002. The constant keeps
            // the bar moving even when the gap is tiny. Example: at 0.5 toward 1 with a deltaTime
            // of 0.02, the value becomes 0.512. When the target is below 1, filling stops at the
            // first frame past it.
            MoveIconScrollBar.scrollValue = MoveIconScrollBar.scrollValue + (NowNum - MoveIconScrollBar.scrollValue) * Time.deltaTime + 0.002f;
            // This re-lights the earned step sprites every frame while filling. The mini-game's
            // Update hides them every frame while it is open.
            CreatCollect(m_ControlMgr.m_DBMgr.m_slotsDB.RewardTopCollectNum);
            if (MoveIconScrollBar.scrollValue >= 1)
            {

                CreatReward();
                MoveBack = false;
                // The bar restarts empty after a reward, and MoveBack stays false until the next
                // MoveIcon call.
                MoveIconScrollBar.scrollValue = 0;
            }

        }
    }

    void InitBG()
    {
        string CustomControlName = "MoveBar";
        string mission = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        Texture2D texture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(mission, CustomControlName);
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(MoveBarBg, CustomControlName, texture, "AllPngWH", string.Empty);
        MoveBarBg.MakePixelPerfect();
        CustomControlName = "IconBG";
        texture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(mission, CustomControlName);
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(IconBg, CustomControlName, texture, "AllPngWH", string.Empty);
        IconBg.MakePixelPerfect();


        for (int i = 0; i < Step.Length; i++)
        {
            // Step textures are named by one-based position: Step[0] uses "1", Step[1] uses "2",
            // and so on.
            texture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(mission, (i + 1).ToString());
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(Step[i], (i + 1).ToString(), texture, "AllPngWH", string.Empty);
            Step[i].MakePixelPerfect();
        }
    }

    private void initSoundEff()
    {

        string mission = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;

        //01开始
        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(mission, "CollectStart") != null)
        {
            m_DiamondStartAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(mission, "CollectStart");
        }
        else
        {
            m_DiamondStartAudio = DiamondStartAudioDef;
        }

        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(mission, "CollectFinish") != null)
        {
            m_DiamondFinishAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(mission, "CollectFinish");
        }
        else
        {
            m_DiamondFinishAudio = DiamondFinishAudioDef;
        }
    }

    private void PlayDiamondFinishEff()
    {
        // Nothing plays when effects are switched off in settings, or when this sound has already
        // played.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect == EM_EffType.Close || m_IsPlayedDiamondFinishEff) return;
        m_IsPlayedDiamondFinishEff = true;
        m_DiamondFinishSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_DiamondFinishAudio, false);
    }
    private void PlayDiamondStartEff()
    {

        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect == EM_EffType.Close || m_IsPlayedDiamondStartEff) return;
        m_IsPlayedDiamondStartEff = true;
        m_DiamondStartSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_DiamondStartAudio, false);
    }

    private void StopDiamondFinishEff()
    {
        // Stopping is skipped when no source was created or the sound has already finished.
        if (m_DiamondFinishSource != null)
        {
            if (m_DiamondFinishSource.isPlaying)
            {
                m_DiamondFinishSource.Stop();
            }
        }
    }
    private void StopDiamondStartEff()
    {
        if (m_DiamondStartSource != null)
        {
            if (m_DiamondStartSource.isPlaying)
            {
                m_DiamondStartSource.Stop();
            }
        }
    }

    void OnDestroy()
    {
        // Unregistering stops event messages from being delivered to this object after it is
        // destroyed.
        UnregisterObjEvent(this);
    }
    #endregion
}
