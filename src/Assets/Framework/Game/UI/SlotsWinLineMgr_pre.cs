/*
 * Presents what a slot spin won once it ends. It walks a priority chain of pending features,
 * alerts and animations, then highlights the winning lines, plays the win sounds and gives control
 * back with CanSpin or FreeSpin events. SpinEndShowWinRule is the hub: each alert or animation it
 * starts gets a callback that calls it again, and each feature's flag is cleared or guarded before
 * it is shown, so repeated passes move down the chain until CheckSpecEvent returns true. Update
 * runs the timed phases frame by frame, driven by m_IsStartShowReward, m_NeedShowAllLine,
 * m_NeedShowBox and the m_DelayCount timer. Much state is shared with
 * m_ControlMgr.m_DBMgr.m_slotsDB, whose per-spin values and animation lists this class both reads
 * and clears. Start must run first: it registers the events, loads the audio, builds one highlight
 * box per reel position and runs the startup chain in CheckSpecInStart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// 控制Reward的显示
/// </summary>
public class SlotsWinLineMgr : ViewBase, EventHandler
{
    // 游戏控制台
    public GameConsole_pre MyGameConsole;

    /// <summary>
    /// Box effect prefabs, one array per panel layout. CreateEveryBox picks the element at
    /// V_BoxAnimType and falls back to element 0 when that index is out of range or the slot is
    /// empty. BoxEffList serves both the ThreeToFive and the ThreeThreeThree panels.
    /// </summary>
    public GameObject[] BoxEffList;
    public GameObject[] BoxEffList4_5;
    public GameObject[] BoxEffList5_5;
    /// <summary>
    /// Prefab for the container of the pooled reward displays and the prop-wild animations. It is
    /// instantiated into m_RewardFather only when that field is null, and SpinEnd destroys the
    /// instance unless the event carries 1.
    /// </summary>
    public GameObject RewardFather;
    /// <summary>
    /// Prop-wild animation prefabs. CreatPropWildEndAnim uses 5_4 for FourToFive, 5_3 for
    /// ThreeToFive and ThreeThreeThree, and 5_5 for any other panel type.
    /// </summary>
    public GameObject PropWildAnimPre5_3;
    public GameObject PropWildAnimPre5_4;
    public GameObject PropWildAnimPre5_5;

    /// <summary>
    /// Prefab for one pooled reward display. CreateReward adds an instance to m_showListNew only if
    /// a ShowRewardRuleNew_pre is found in its children.
    /// </summary>
    public GameObject showNewRewardPre;
    /// <summary>
    /// Feature animation helper. Most Check*Play methods start an animation here, passing this
    /// object and the name of a callback that later re-enters SpinEndShowWinRule.
    /// </summary>
    public SlotsRewardMgr SlotsReward;

    /// <summary>
    /// Label updated while ShowAllBoxAnim cycles through the lines one at a time. ResetAllValue
    /// sets it to "WIN" each spin, and ShowAllBoxAnim reads that exact text as a marker for the
    /// first slot of a spin.
    /// </summary>
    public UILabel SlotLineIdLab;
    /// <summary>
    /// Activated only by CloseLvUp, on the level-2 step of the second tutorial.
    /// </summary>
    public GameObject BackHome;
    /// <summary>
    /// Skip button for the all-at-once special reward display. StartClickFast shows it, and Update
    /// hides it again after m_showBoxAnimTimeAll seconds.
    /// </summary>
    public GameObject ClickFast;

    /// <summary>
    /// Number of show/hide blink cycles before ShowAllRewardLine or ShowRewardBox moves on. With
    /// 0.7 s shown and 0.3 s hidden, the default of 4 cycles lasts about 4 seconds.
    /// </summary>
    int m_MaxShowCount = 4;
    /// <summary>
    /// Pool slot currently highlighted in the one-line-at-a-time box cycle. Slots 0 to
    /// m_NeedShowLineNum-1 hold normal lines and the slots after them hold special wins.
    /// </summary>
    int m_ShowLineIndex = 0;
    /// <summary>
    /// Normal winning line count (V_WinRuleNum) and special win count (V_SpeWinNum) for this spin,
    /// copied in SpinEndShowWinRule. Their sum is the number of pool slots in use.
    /// </summary>
    int m_NeedShowLineNum = 0;
    int m_NeedShowSpeLine = 0;
    int m_showCount = 0;
    /// <summary>
    /// Seconds accumulated by Update while a display phase runs. Each phase compares it with its
    /// own duration and sets it back to zero when it changes phase.
    /// </summary>
    float m_DelayCount = 0;
    /// <summary>
    /// Display state. m_IsStartShowReward enables the phases, m_NeedShowAllLine selects ShowAllAnim
    /// and m_NeedShowBox selects ShowAllBoxAnim. If both are true, both run and m_DelayCount
    /// advances twice in one frame.
    /// </summary>
    bool m_IsStartShowReward = false;
    bool m_NeedShowAllLine = false;
    bool m_NeedShowBox = false;

    /// <summary>
    /// Set once a big win alert has been shown, so IsPlayWinRewardAnim shows at most one per spin.
    /// ResetAllValue clears it.
    /// </summary>
    bool m_IsShowWinAnim = false;
    /// <summary>
    /// Records whether a minigame was pending when CheckIsSpecWinShowIndex ran. ShowAllBoxAnim and
    /// ShowRewardBox then leave for the minigame when the current display ends.
    /// </summary>
    bool m_IsThisWinLineIsMiniGame = false;
    /// <summary>
    /// Startup gate. SpinEnd starts the m_waitIconStop timer only after the CheckSpecInStart chain
    /// has finished and set this flag.
    /// </summary>
    bool m_StartCheckFinsh = false;
    /// <summary>
    /// One-shot request, set by CheckSpecInStart, for Update to run a reward pass on its next
    /// frame.
    /// </summary>
    bool m_IsCanSendFinsh = false;
    /// <summary>
    /// While true, Update counts m_CanSendFinshTime seconds and then sends CanSpin, but only if
    /// StartRewardTopCollectNum is Continue.
    /// </summary>
    bool m_IfCanSendFinshDelay = false;
    //延时发CanSpin的计时
    float m_CanSendFinshTimeGo = 0.0f;
    /// <summary>
    /// Set on SpinEnd. Update then waits m_WaitMaxCount seconds, counted in m_CheckCount, before
    /// running SpinEndShowWinRule.
    /// </summary>
    bool m_waitIconStop;
    float m_CheckCount;
    /// <summary>
    /// Set by CheckIsEndFreeSpin when free spins end while the spin still has something to display.
    /// It holds back CanSpin until the end-of-free-spin alert has shown.
    /// </summary>
    bool m_WaitFreeSpinBox;
    /// <summary>
    /// Timer for auto-hiding the ClickFast button.
    /// </summary>
    bool m_StartClickFast;
    float m_StartClickFastGo;

    /// <summary>
    /// Blink phase for the older line display: true while shown for m_ChangeShowCount seconds,
    /// false while hidden for m_ChangeHideCount seconds.
    /// </summary>
    bool m_RewardShowState = true;
    float m_ChangeShowCount = 0.7f;
    float m_ChangeHideCount = 0.3f;

    /// <summary>
    /// Phase durations in seconds. initSoundEff overwrites the tiny, small and mid free spin times
    /// with the lengths of the matching win clips, and ShowAllBoxAnim switches m_showBoxAnimTime
    /// between m_showBoxAnimTimeAll and 1.
    /// </summary>
    float m_CanSendFinshTime = 2.0f;
    float m_WaitMaxCount = 1.0f;
    float m_FreeSpinEndTime = 2.0f;
    float m_FreeNoRewardTime = 2.0f;
    float m_freeSpinNoneAnimTime = 1f;
    float m_freeSpinNoneAnimTime2 = 3f;
    float m_freeSpinTinyAnimTime = 4f;
    float m_freeSpinSmallAnimTime = 6f;
    float m_freeSpinMidAnimTime = 12f;
    float m_showBoxAnimTimeAll = 5f;
    float m_showBoxAnimTime = 2f;

    // 声音特效
    AudioClip m_TinyWinAudio;
    /// <summary>
    /// Win clips loaded in initSoundEff, plus the sources returned when each plays. The sources are
    /// kept so StartSpin can stop a clip still playing from the previous spin.
    /// </summary>
    AudioClip m_SmallWinAudio;
    AudioClip m_MidWinAudio;
    AudioSource m_TinyWinSource;
    AudioSource m_SmallWinSource;
    AudioSource m_MidWinSource;
    /// <summary>
    /// One-shot guards so each win sound plays at most once per spin. ResetAllValue clears them.
    /// </summary>
    bool m_IsPlayedTinyWinEff = false;
    bool m_IsPlayedSmallWinEff = false;
    bool m_IsPlayedMidWinEff = false;
    /// <summary>
    /// Delayed FreeSpinEnd alert. Once m_ifFreeSpinEnd is set, Update shows the alert after
    /// m_FreeSpinEndTime seconds.
    /// </summary>
    bool m_ifFreeSpinEnd = false;
    float m_FreeSpinEndTimeGo = 0.0f;

    // 是否播放过multiWild声音
    AudioClip m_MultiWildSound;
    /// <summary>
    /// Limits the multi-wild sound to once per spin. It is cleared in ResetAllValue and in the
    /// no-reward free spin end branch of Update.
    /// </summary>
    bool m_ifFirstMultiWild = false;
    /// <summary>
    /// Set by CheckIsEndFreeSpin when free spins end with no reward. Update then waits
    /// m_FreeNoRewardTime seconds before showing the FreeSpinEnd alert.
    /// </summary>
    bool m_FreeSpinEndNoReward = false;
    float m_FreeNoRewardTimeGo = 0.0f;

    /// <summary>
    /// Bonus and scatter clips and the sources that played them. StopSoundScattar stops both when a
    /// box display phase ends.
    /// </summary>
    AudioClip m_BounsAudio, m_ScatterAudio;
    AudioSource m_BounsSource, m_ScatterSource;

    /// <summary>
    /// Guard for SpinEndShowWinRule. While a big win alert opened with the CloseWinAnim callback is
    /// up, every re-entry returns at once; CloseWinAnim clears it.
    /// </summary>
    bool m_IfBigWin = false;
    /// <summary>
    /// Set by CloseSpinBonus. ShowAllRewardLine reads it and clears it for goldAndSpecial spins.
    /// </summary>
    bool m_EndSpinBOnus = false;
    /// <summary>
    /// Set when CheckSpecEvent finds free spins ending for a special reward style. CloseSpinBonus
    /// skips its own CanSpin while it is set.
    /// </summary>
    bool m_EndFreeSpinEvent = false;
    /// <summary>
    /// Length of the current ShowAllAnim phase, chosen from the win sound band when the phase
    /// starts.
    /// </summary>
    float m_freeSpinTime = 0;

    /// <summary>
    /// Runtime instance of RewardFather. It parents the reward pool and the prop-wild animations,
    /// and is destroyed and rebuilt around SpinEnd.
    /// </summary>
    GameObject m_RewardFather;

    /// <summary>
    /// One highlight box per reel position. List position equals icon index, so ShowBoxAnim can use
    /// the positions in m_LineInfo directly.
    /// </summary>
    List<GameObject> m_RewardBoxList = new List<GameObject>();
    List<GameObject> m_PropWildAnimList = new List<GameObject>();
    /// <summary>
    /// m_showList is read by ShowAllRewardLine and ShowRewardBox. m_showListNew is the pool that
    /// CreateReward fills and that every other display method uses.
    /// </summary>
    List<ShowRewardRule_pre> m_showList = new List<ShowRewardRule_pre>();
    List<ShowRewardRuleNew_pre> m_showListNew = new List<ShowRewardRuleNew_pre>();

    /// <summary>
    /// Maps a pool slot to the icon positions its line covers. A key that already exists keeps its
    /// list, and the map is cleared only when SpinEnd destroys the reward container.
    /// </summary>
    Dictionary<int, List<int>> m_LineInfo = new Dictionary<int, List<int>>();

    // 特殊规则
    bool m_NoSpecShow = false;
    /// <summary>
    /// Lets CheckIsSpecRuleNeedShow raise m_NoSpecShow only once. m_NoSpecShow makes the first
    /// delayed spin-end pass skip the display when there are fewer than two special wins, and any
    /// startup alert lowers it.
    /// </summary>
    bool m_NoSpecShowOnece = true;
    bool m_OnceHigh = true;

    //判断4个各种不同的算法和特效
    bool m_once = false;

    //IconToWild 多個米老鼠
    public bool IconToWildOnce = false;
    /// <summary>
    /// Each *Once flag pairs a feature check with its end callback. The check sets the flag before
    /// it starts the animation, and the callback acts only while the flag is still set, so a
    /// repeated callback does nothing.
    /// </summary>
    bool m_IconToWildOnce2 = false;

    //BigRankWild to Wild
    bool m_BigRankWild = false;

    //BIGICONBLOCK
    bool m_BigIconAdminOnce = false;

    //StandWild;
    bool m_StandWildOnce = false;

    //JackPotBet
    bool m_OnceCheckIsJackPotBet = true;

    //JackPot
    bool m_JackPotOnce = false;

    //Dragons
    bool m_DragonsOnce = false;

    //Respin
    bool m_RespinOnce = false;

    //HotSymbol
    bool m_HotSymbolOnce = false;

    //PositionBonus
    bool m_PositionBonusOnce = false;

    //CompassWild
    bool m_CompassWildOnce = false;

    //NtoNWild
    bool m_NtoNWildOnce = false;

    //Reveal
    bool m_RevealOnce = false;

    //WildProp
    bool m_WildPropOnce = false;

    //Big
    bool m_MiddleBigIconOnce = false;

    // 任务信息
    MissionDB.MissionInfo m_myMission;

    /// <summary>
    /// Registers the seven events this object handles before anything else, so later spin events
    /// reach HandleEventMsg. It then runs the startup chain, loads the win, multi-wild, scatter and
    /// bonus clips, and builds the reel boxes.
    /// </summary>
    void Start()
    {
        safeUseDB();
        m_waitIconStop = false;
        // 注册事件
        RegisterEventHandle(EM_GAMEEVENT.SpinEnd, this);
        RegisterEventHandle(EM_GAMEEVENT.AddCoinAnimEnd, this);
        RegisterEventHandle(EM_GAMEEVENT.DiamondPointEnd, this);
        RegisterEventHandle(EM_GAMEEVENT.DiamondBonusEnd, this);
        RegisterEventHandle(EM_GAMEEVENT.MultiWildSound, this);
        RegisterEventHandle(EM_GAMEEVENT.FreeSpinClickSpin, this);
        RegisterEventHandle(EM_GAMEEVENT.PropWildEndAnim, this);

        CheckSpecInStart();
        initSoundEff();
        initMultiWildSoundEff();
        InitGetAudio();
        InitInStart();
        CreateRewardBox();
    }

    void InitInStart()
    {
        
    }

    /// <summary>
    /// Runs once per frame. The blocks are independent and several can fire in the same frame; each
    /// timer resets its own counter and flag when it fires.
    /// </summary>
    void Update()
    {
        if (m_StartClickFast)
        {
            // The button stays up for m_showBoxAnimTimeAll seconds, the same length as the
            // all-at-once special phase it lets the player skip.
            m_StartClickFastGo += Time.deltaTime;
            if (m_StartClickFastGo >= m_showBoxAnimTimeAll)
            {
                m_StartClickFast = false;
                m_StartClickFastGo = 0;
                ClickFast.SetActive(false);
            }
        }

        if (m_IfCanSendFinshDelay)
        {
            m_CanSendFinshTimeGo += Time.deltaTime;
            if (m_CanSendFinshTimeGo > m_CanSendFinshTime)
            {
                m_CanSendFinshTimeGo = 0;
                m_IfCanSendFinshDelay = false;

                // Under any collect type other than Continue, the delayed CanSpin is dropped and
                // the spin stays locked.
                if (m_ControlMgr.m_DBMgr.m_slotsDB.StartRewardTopCollectNum == (int)EM_StartRewardTopCollectType.Continue)           
                {
                    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CanSpin, null, null);
                }
            }
        }

        // 延时显示，FreeSpin结束，弹出弹窗
        if (m_FreeSpinEndNoReward)
        {
            // No-reward end of free spins. Clearing V_FirstEndFreeSpin stops CheckIsEndFreeSpin
            // reporting the end again; the alert's callback, CloseGetFreeReward, sends CanSpin and
            // reruns the pass.
            m_FreeNoRewardTimeGo += Time.deltaTime;
            if (m_FreeNoRewardTimeGo > m_FreeNoRewardTime)
            {
                m_FreeNoRewardTimeGo = 0;
                m_FreeSpinEndNoReward = false;
                m_ifFirstMultiWild = false;
                m_ControlMgr.m_DBMgr.m_slotsDB.V_FirstEndFreeSpin = false;
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FreeSpinEnd, string.Empty, this.gameObject, "CloseGetFreeReward", true);
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EndFreeSpinStart, null, null);
                SlotsReward.F_DesFreeSpinAniAnim();
            }
        }

        if (m_IsStartShowReward)
        {
            if (m_NeedShowAllLine)
            {
                // ShowAllAnim and ShowAllBoxAnim are called every frame. Each does its setup once,
                // guarded by m_once, and otherwise only compares m_DelayCount with its duration.
                ShowAllAnim();
                m_DelayCount += Time.deltaTime;
            }

            if (m_NeedShowBox)
            {
                ShowAllBoxAnim();
                m_DelayCount += Time.deltaTime;
            }
        }

        if (m_IsCanSendFinsh)
        {
            // One-shot pass queued by CheckSpecInStart. For special reward styles without
            // V_IsNewFreeSpin2 it starts the delayed CanSpin; in every case it then runs
            // SpinEndShowWinRule.
            m_IsCanSendFinsh = false;
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle == EM_RewardStyle.goldAndSpecial
                    || m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle == EM_RewardStyle.SpecialReward)
            {
                if (IsFreeSpinToPlay2())
                {
                    Debuger.Log("IsFreeSpinToPlay0");
                }
                else
                {
                    m_IfCanSendFinshDelay = true;
                    Debuger.Log("IsFreeSpinToPlay1");
                }

                Debuger.Log("EM_GAMEEVENT.CanSpin1");
            }
            else
            {
                Debuger.Log("m_IsCanSendFinsh");
            }

            SpinEndShowWinRule();
        }

        if (m_waitIconStop)
        {
            m_CheckCount += Time.deltaTime;
            // Runs m_WaitMaxCount seconds after SpinEnd. Example: with m_NoSpecShow set and
            // V_SpeWinNum 1, the pass is skipped and the flag dropped; with V_SpeWinNum 2, the
            // flag is dropped and the pass runs.
            if (m_CheckCount >= m_WaitMaxCount)
            {
                if (m_NoSpecShow && m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeWinNum < 2)
                {
                    Debuger.Log("m_NoSpecShow0");
                    m_waitIconStop = false;
                    m_NoSpecShow = false;
                }
                else
                {
                    if (m_NoSpecShow)
                    {
                        m_NoSpecShow = false;
                    }

                    Debuger.Log("m_NoSpecShow1");

                    m_waitIconStop = false;
                    SpinEndShowWinRule();
                }
            }
        }

        // 延时显示，FreeSpin结束，弹出弹窗
        if (m_ifFreeSpinEnd)
        {
            // Same delayed alert as the no-reward branch above, but it sends no EndFreeSpinStart
            // and leaves the multi-wild flag alone.
            m_FreeSpinEndTimeGo += Time.deltaTime;
            if (m_FreeSpinEndTimeGo >= m_FreeSpinEndTime)
            {
                m_FreeSpinEndTimeGo = 0;
                m_ifFreeSpinEnd = false;
                m_ControlMgr.m_DBMgr.m_slotsDB.V_FirstEndFreeSpin = false;
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FreeSpinEnd, string.Empty, this.gameObject, "CloseGetFreeReward", true);
                SlotsReward.F_DesFreeSpinAniAnim();
            }
        }
    }

    /// <summary>
    /// Called when a new spin starts. It hides the reward container and every box, resets the
    /// per-spin display state and stops any win sound still playing.
    /// </summary>
    public void StartSpin()
    {
        CleanAllLine();
        ResetAllValue();
        StopTinyWinEff();
        StopSmallWinEff();
        StopMidWinEff();
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        // SpinEnd expects Parameter1 to be a boxed int; the unboxing cast below throws for any
        // other type.
        switch (EventId)
        {
            case EM_GAMEEVENT.SpinEnd:
                
                // Any value other than 1 destroys the reward container, with its pool and
                // prop-wild animations, and empties the lists that referenced them.
                // CheckNeedCreateReward then rebuilds the pool on the next pass.
                if ((int)Parameter1 != 1)
                {
                    if (this.m_RewardFather != null)
                    {
                        Destroy(this.m_RewardFather);
                        if (m_showListNew.Count > 0)
                        {
                            m_showListNew.Clear();
                            m_LineInfo.Clear();
                        }
                        if (m_PropWildAnimList.Count > 0)
                        {
                            m_PropWildAnimList.Clear();
                        }
                    }
                }
                // Before the startup chain has finished, a spin end schedules no reward pass.
                if (m_StartCheckFinsh)
                {
                    m_waitIconStop = true;
                    m_CheckCount = 0.0f;
                }
                break;
            case EM_GAMEEVENT.AddCoinAnimEnd:
                AddCoinAnimAlertEnd();
                break;
            case EM_GAMEEVENT.PropWildEndAnim:
                CreatPropWildEndAnim();
                break;
            case EM_GAMEEVENT.DiamondPointEnd:
                // Stops the win sound only when this spin won something, then resumes the chain
                // that sent the DiamondPoint event.
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.noReward)
                {
                    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StopWinSound, null, null);
                }
                SpinEndShowWinRule();
                break;
            case EM_GAMEEVENT.DiamondBonusEnd:
                SpinEndShowWinRule();
                break;
            case EM_GAMEEVENT.MultiWildSound:
                // The multi-wild sound plays at most once per spin, and only when effects are not
                // set to Close.
                if (!m_ifFirstMultiWild)
                {
                    m_ifFirstMultiWild = true;
                    if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != (int)SettingDB.EM_SetStyle.Close)
                    {
                        m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_MultiWildSound);
                    }
                }
                break;
            case EM_GAMEEVENT.FreeSpinClickSpin:
                FreeSpinStopWinShow();
                break;
        }
    }

    /// <summary>
    /// 旋轉後判斷中獎效果
    /// </summary>
    void SpinEndShowWinRule()
    {
        // Central spin-end pass, re-entered from almost every alert and animation callback in this
        // class. It returns at once while a big win alert is open, so callbacks arriving meanwhile
        // do not restart the display.
        if (m_IfBigWin)
        {
            return;
        }

        // Counts are read and the pool sized before CheckSpecEvent runs. A pass that stops at an
        // alert therefore still leaves the used slots closed and ready.
        m_NeedShowLineNum = m_ControlMgr.m_DBMgr.m_slotsDB.V_WinRuleNum;
        m_NeedShowSpeLine = m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeWinNum;
        CheckNeedCreateReward();

        // Stops the current display; the switch below restarts it for winning styles.
        m_IsStartShowReward = false;
        m_ShowLineIndex = 0;

        // CheckSpecEvent returns false when it has started an alert, animation or event whose
        // completion calls this method again, so the line display waits until nothing is pending.
        if (CheckSpecEvent())
        {
            // Forces ShowAllAnim or ShowAllBoxAnim to redo its one-time setup for the new display.
            m_once = false;

            switch (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle)
            {
                case EM_RewardStyle.noReward:
                    
                    // With isLineShowEnd true and no reward, the end of free spins starts the
                    // delayed FreeSpinEnd alert through m_FreeSpinEndNoReward. The return value is
                    // not needed here.
                    if (CheckIsEndFreeSpin(true))
                    {
                        
                    }

                    // CanSpin is held back while free spins are ending or a free spin box is
                    // awaited, because the callbacks of their alerts send it later.
                    if (!m_ControlMgr.m_DBMgr.m_slotsDB.V_FirstEndFreeSpin
                            && !m_WaitFreeSpinBox)
                    {
                        Debuger.Log("EM_GAMEEVENT.CanSpin2");
                        if (m_ControlMgr.m_DBMgr.m_slotsDB.StartRewardTopCollectNum == (int)EM_StartRewardTopCollectType.Continue)
                        {
                            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CanSpin, null, null);
                        }
                    }
                    break;
                case EM_RewardStyle.goldReward:
                case EM_RewardStyle.multiGoldReward:
                    // Starts the all-lines phase. With novice tips closed the player may spin at
                    // once; otherwise CanSpin follows unless free spins are starting or a free
                    // spin box is awaited.
                    m_IsStartShowReward = true;
                    m_NeedShowAllLine = true;

                    if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Close)
                    {
                        Debuger.Log("EM_GAMEEVENT.CanSpin3");
                        if (m_ControlMgr.m_DBMgr.m_slotsDB.StartRewardTopCollectNum == (int)EM_StartRewardTopCollectType.Continue)
                        {
                            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CanSpin, null, null);
                        }
                    }
                    else
                    {
                        // 金币特效时，Free Spin标板直接前至。
                        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IsStartFreeSpin)
                        {
                            // When free spins are starting, the special gold change and the free
                            // spin button event are sent instead of CanSpin.
                            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GoldChangeSpec, null, null);
                            // 显示FreeSpinSpin
                            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.FreeSpinShowSpin, true, null);
                        }
                        else if (!m_WaitFreeSpinBox)
                        {
                            Debuger.Log("EM_GAMEEVENT.CanSpin4");
                            if (m_ControlMgr.m_DBMgr.m_slotsDB.StartRewardTopCollectNum == (int)EM_StartRewardTopCollectType.Continue)
                            {
                                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CanSpin, null, null);
                            }
                        }

                        break;
                    }

                    break;
                case EM_RewardStyle.goldAndSpecial:

                    // FreeSpin选择动画,全部都暂时停止
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinSelectEffType == (int)EM_FreeSpinSelectEffType.hideBg)
                    {
                        // The PandaAnim alert gets "1" when this object's parent sits off local x
                        // 0 and "0" when it sits on it.
                        if (this.transform.parent.localPosition.x != 0)
                        {
                            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.PandaAnim, "1", null, string.Empty, true);
                        }
                        else
                        {
                            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.PandaAnim, "0", null, string.Empty, true);
                        }
                    }

                    // Special styles skip the all-lines phase and go straight to the box phase.
                    // goldAndSpecial also sends GoldChangeSpec; SpecialReward does not.
                    m_IsStartShowReward = true;
                    m_NeedShowAllLine = false;
                    m_NeedShowBox = true;
                    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GoldChangeSpec, null, null);

                    // May move the box cycle to start at slot 1, or record a pending minigame.
                    CheckIsSpecWinShowIndex();
                    break;
                case EM_RewardStyle.SpecialReward:

                    // FreeSpin选择动画,全部都暂时停止
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinSelectEffType == (int)EM_FreeSpinSelectEffType.hideBg)
                    {
                        if (this.transform.parent.localPosition.x != 0)
                        {
                            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.PandaAnim, "1", null, string.Empty, true);
                        }
                        else
                        {
                            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.PandaAnim, "0", null, string.Empty, true);
                        }
                    }

                    m_IsStartShowReward = true;
                    m_NeedShowAllLine = false;
                    m_NeedShowBox = true;

                    CheckIsSpecWinShowIndex();
                    break;
            }

            // These run after the switch but before the next Update frame, so the pool slots and
            // m_LineInfo are filled before ShowAllAnim or ShowAllBoxAnim first reads them.
            CheckFreeFpinAniNeedPlay();
            ShowWinLineInfo();
            ShowBlockIcon();
        }
    }

    /// <summary>
    /// Fills the pool from slotsDB. Normal line i goes to slot i and special win i to slot
    /// m_NeedShowLineNum + i. Example: 2 normal lines and 1 special win use slots 0, 1 and 2, and
    /// m_LineInfo gets keys 0, 1 and 2.
    /// </summary>
    void ShowWinLineInfo()
    {
        // 一般中獎算法新增
        for (int i = 0; i < m_NeedShowLineNum; i++)
        {
            int _LineId = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetLineIdByIndex(i);
            int _num = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetWinIconNumByLine(i);
            string _LineIdList = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetLineIdListByIndex(i);
            string _LineBounus = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetLineBonusByIndex(i);

            m_showListNew[i].F_InitNewReward(_LineId, _num, _LineIdList, _LineBounus);

            InitLineInfo(i, _LineId, _LineIdList, _num);
        }

        // 任意算法新增
        for (int i = 0; i < m_NeedShowSpeLine; i++)
        {
            int _LineID = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetSpeWinLineIdByIndex(i);
            string _LineIDList = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetSpeWinIconPosByIndex(i);
            int _IconID = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetSpeWinIconIdByIndex(i);

            m_showListNew[m_NeedShowLineNum + i].F_InitSpecReward(_LineID, _LineIDList, _IconID);

            // Special wins store their positions straight from an underscore-separated string, so
            // no rule lookup is needed.
            InitLineInfoSpec(m_NeedShowLineNum + i, 0, _LineIDList);
        }
    }

    /// <summary>
    /// Parses an underscore-separated position list: "3_8_13" gives [3, 8, 13]. int.Parse throws on
    /// an empty or non-numeric part. If BoxIndex already has a list, that list is kept.
    /// </summary>
    void InitLineInfoSpec(int BoxIndex, int lineId, string lineIdList)
    {
        List<int> _index = new List<int>();
        string[] _tempIndex = lineIdList.Split('_');

        for (int i = 0; i < _tempIndex.Length; i++)
        {
            _index.Add(int.Parse(_tempIndex[i]));
        }

        if (!m_LineInfo.ContainsKey(BoxIndex))
        {
            m_LineInfo.Add(BoxIndex, _index);
        }
    }

    /// <summary>
    /// Takes the first iconNum positions of a line. When lineId is 0 they come from lineIdList
    /// split on commas; otherwise from the rule string for that id in the rule config. Example:
    /// rule "0,6,12,8,4" with iconNum 3 gives [0, 6, 12]. The source must hold at least iconNum
    /// entries or indexing throws.
    /// </summary>
    void InitLineInfo(int BoxIndex, int lineId, string lineIdList, int iconNum)
    {
        List<int> _index = new List<int>();
        string[] _tempIndex;
        if (lineId == 0)
        {
            _tempIndex = lineIdList.Split(',');
        }
        else
        {
            _tempIndex = m_ControlMgr.m_DBMgr.m_RuleConfig.F_GetRuleInfoById(lineId).Split(',');
        }

        for (int i = 0; i < iconNum; i++)
        {
            _index.Add(int.Parse(_tempIndex[i]));
        }

        if (!m_LineInfo.ContainsKey(BoxIndex))
        {
            m_LineInfo.Add(BoxIndex, _index);
        }
    }

    /// <summary>
    /// 检查是否需要创建Reward的预制
    /// </summary>
    void CheckNeedCreateReward()
    {
        // Grows the pool to at least the number of slots this spin uses, then closes those slots;
        // the pool never shrinks here. Example: 3 pooled and 5 needed creates reward_3 and
        // reward_4.
        int _needShowLineNum = m_NeedShowLineNum + m_NeedShowSpeLine;
        // Must come before CreateReward, which parents each new display under m_RewardFather.
        CreateRewardFather();
        if (_needShowLineNum > m_showListNew.Count)
        {
            int _createNum = _needShowLineNum - m_showListNew.Count;
            for (int i = 0; i < _createNum; i++)
            {
                CreateReward();
            }
        }

        for (int i = 0; i < _needShowLineNum; i++)
        {
            m_showListNew[i].F_Close();
        }
    }

    void CreateRewardFather()
    {
        // The container is created only when absent. After SpinEnd destroys it, the next pass
        // makes a fresh one under this transform at local origin and unit scale.
        if (m_RewardFather != null)
        {
            return;
        }
        m_RewardFather = (GameObject)Instantiate(RewardFather);

        m_RewardFather.name = "RewardFather";
        m_RewardFather.transform.parent = this.transform;

        m_RewardFather.transform.localPosition = Vector3.zero;
        m_RewardFather.transform.localScale = Vector3.one;
    }

    void CreateReward()
    {
        GameObject _showReward = (GameObject)Instantiate(showNewRewardPre);
        // Named from the pool count before it is added, so names match pool indices as long as
        // every instance carries the component.
        _showReward.name = "reward_" + m_showListNew.Count;
        _showReward.transform.parent = m_RewardFather.transform;

        _showReward.transform.localPosition = new Vector3(0, 0, -1);
        _showReward.transform.localScale = new Vector3(1, 1, 1);

        ShowRewardRuleNew_pre _rewardTemp = _showReward.GetComponentInChildren<ShowRewardRuleNew_pre>();
        if (_rewardTemp != null)
        {
            m_showListNew.Add(_rewardTemp);
        }
    }

    void CreatPropWildEndAnim()
    {
        // Places one prop-wild animation, at z -1 inside m_RewardFather, for each icon position in
        // V_UseWildResult, using that position's config coordinates. m_RewardFather must already
        // exist. The list is emptied when SpinEnd destroys the container along with these
        // children.
        List<int> _propList = m_ControlMgr.m_DBMgr.m_slotsDB.V_UseWildResult;
        GameObject _gameObject = null;
        for (int i = 0; i < _propList.Count; i++)
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SlotPanel == EM_SlotPanelType.ThreeToFive)
            {
                _gameObject = (GameObject)Instantiate(PropWildAnimPre5_3);
            }
            else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SlotPanel == EM_SlotPanelType.FourToFive)
            {
                _gameObject = (GameObject)Instantiate(PropWildAnimPre5_4);
            }
            else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SlotPanel == EM_SlotPanelType.ThreeThreeThree)
            {
                _gameObject = (GameObject)Instantiate(PropWildAnimPre5_3);
            }
            else
            {
                _gameObject = (GameObject)Instantiate(PropWildAnimPre5_5);
            }
            _gameObject.transform.parent = m_RewardFather.transform;
            Vector3 _pos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(_propList[i]);
            _gameObject.transform.localPosition = new Vector3(_pos.x, _pos.y, -1);
            _gameObject.transform.localScale = new Vector3(1, 1, 1);

            m_PropWildAnimList.Add(_gameObject);
        }
    }

    void CreateRewardBox()
    {
        // Creates one box per reel position, numbering positions row by row. Example:
        // V_IconEachRow [3, 3, 3, 3, 3] gives boxes 0 to 14, matching the icon indices stored in
        // m_LineInfo.
        int _tempIndex = 0;
        for (int i = 0; i < m_ControlMgr.m_DBMgr.m_slotsDB.V_IconEachRow.Count; i++)
        {
            for (int j = 0; j < m_ControlMgr.m_DBMgr.m_slotsDB.V_IconEachRow[i]; j++)
            {
                CreateEveryBox(_tempIndex);
                _tempIndex++;
            }       
        }
    }

    void CreateEveryBox(int index)
    {
        GameObject _go;
        // The prefab array is chosen by panel type and the element by V_BoxAnimType, with element
        // 0 as the fallback. Element 0 of the chosen array must exist.
        if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SlotPanel == EM_SlotPanelType.ThreeToFive)
        {
            if (BoxEffList.Length > m_ControlMgr.m_DBMgr.m_slotsDB.V_BoxAnimType && BoxEffList[m_ControlMgr.m_DBMgr.m_slotsDB.V_BoxAnimType] != null)
            {
                _go = (GameObject)Instantiate(BoxEffList[m_ControlMgr.m_DBMgr.m_slotsDB.V_BoxAnimType]);
            }
            else
            {
                _go = (GameObject)Instantiate(BoxEffList[0]);
            }
        }
        else if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SlotPanel == EM_SlotPanelType.FourToFive)
        {
            if (BoxEffList4_5.Length > m_ControlMgr.m_DBMgr.m_slotsDB.V_BoxAnimType && BoxEffList4_5[m_ControlMgr.m_DBMgr.m_slotsDB.V_BoxAnimType] != null)
            {
                _go = (GameObject)Instantiate(BoxEffList4_5[m_ControlMgr.m_DBMgr.m_slotsDB.V_BoxAnimType]);
            }
            else
            {
                _go = (GameObject)Instantiate(BoxEffList4_5[0]);
            }
        }
        else if(m_ControlMgr.m_DBMgr.m_slotsDB.V_SlotPanel == EM_SlotPanelType.ThreeThreeThree)
        {
            if (BoxEffList.Length > m_ControlMgr.m_DBMgr.m_slotsDB.V_BoxAnimType && BoxEffList[m_ControlMgr.m_DBMgr.m_slotsDB.V_BoxAnimType] != null)
            {
                _go = (GameObject)Instantiate(BoxEffList[m_ControlMgr.m_DBMgr.m_slotsDB.V_BoxAnimType]);
            }
            else
            {
                _go = (GameObject)Instantiate(BoxEffList[0]);
            }
        }
        else
        {
            if (BoxEffList5_5.Length > m_ControlMgr.m_DBMgr.m_slotsDB.V_BoxAnimType && BoxEffList5_5[m_ControlMgr.m_DBMgr.m_slotsDB.V_BoxAnimType] != null)
            {
                _go = (GameObject)Instantiate(BoxEffList5_5[m_ControlMgr.m_DBMgr.m_slotsDB.V_BoxAnimType]);
            }
            else
            {
                _go = (GameObject)Instantiate(BoxEffList5_5[0]);
            }
        }
        
        // Parented to this transform rather than the reward container, so destroying the container
        // on SpinEnd leaves the boxes in place. Each sits at its config position shifted by fixed
        // offsets, at z -5.
        _go.transform.parent = this.transform;
        _go.transform.localScale = new Vector3(1f, 1f, 1f);
        _go.transform.localPosition = new Vector3(-175 + m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(index).x
            , -51 + m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex(index).y, -5f);

        // Insert keeps list position equal to icon index, both when CreateRewardBox calls in
        // ascending order and when CreateBoxNew inserts right after RemoveAt at the same index.
        m_RewardBoxList.Insert(index, _go);
    }

    public void CreateBoxNew()
    {
        // Replaces each inactive box with a fresh instance at the same index. RemoveAt followed by
        // Insert leaves the count unchanged, so the loop index stays valid.
        for (int i = 0; i < m_RewardBoxList.Count; i++)
        {
            if (m_RewardBoxList[i] != null && m_RewardBoxList[i].activeSelf == false)
            {
                Destroy(m_RewardBoxList[i]);
                m_RewardBoxList.RemoveAt(i);
                CreateEveryBox(i);
            }
        }
    }
    public void CreateBoxNew2()
    {
        // Same replacement as CreateBoxNew, applied to every non-null box whether active or not.
        for (int i = 0; i < m_RewardBoxList.Count; i++)
        {
            if (m_RewardBoxList[i] != null)
            {
                Destroy(m_RewardBoxList[i]);
                m_RewardBoxList.RemoveAt(i);
                CreateEveryBox(i);
            }
        }
    }

    void CloseBox(int allLineNum = 0)
    {
        // Hides every box without destroying it.
        for (int i = 0; i < m_RewardBoxList.Count; i++)
        {
            if (m_RewardBoxList[i] != null)
            {
                // boxAnim
                m_RewardBoxList[i].SetActive(false);
            }
        }
    }

    void CloseBox2()
    {
        // Hides each box whose index is not in V_RewardBoxAnim, so only the current line's boxes
        // stay visible.
        for (int i = 0; i < m_RewardBoxList.Count; i++)
        {
            if (!m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardBoxAnim.Contains(i))
            {
                if (m_RewardBoxList[i] != null)
                {
                    m_RewardBoxList[i].SetActive(false);
                }
            }
        }
    }

    void ShowBoxAnim(int index)
    {
        // Activates the boxes of one pool slot. V_RewardBoxAnim records positions already handled,
        // so a position shared by two lines is activated only once; callers clear that list when a
        // new display starts. Every position must be below the box count.
        if (m_LineInfo.ContainsKey(index))
        {
            for (int i = 0; i < m_LineInfo[index].Count; i++)
            {
                int _tempIndex = m_LineInfo[index][i];

                if (!m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardBoxAnim.Contains(_tempIndex))
                {
                    m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardBoxAnim.Add(_tempIndex);
                    if (m_RewardBoxList[_tempIndex] != null)
                    {
                        m_RewardBoxList[_tempIndex].SetActive(true);
                    }
                }
            }
        }
    }

    void ShowAllAnim()
    {
        // All-lines phase, called every frame from Update. m_once limits the setup block to the
        // first frame after a reset.
        int _needShowLineNum = m_NeedShowLineNum + m_NeedShowSpeLine;
        if (!m_once)
        {
            m_once = true;

            // The shared animation lists are cleared once per phase, before each pool slot adds
            // its own animations.
            m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardIconAnim.Clear();
            m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardIconAnimFather.Clear();
            m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardLongIconAnim.Clear();
            m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardBoxAnim.Clear();
            for (int i = 0; i < _needShowLineNum; i++)
            {
                m_showListNew[i].F_ShowAllAnim();

                // NoviceTip
                if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Show)
                {
                    // With free spins left or a free spin box awaited, boxes are shown for the
                    // normal-line slots only, and FreeSpinClickSpinStart is sent once per used
                    // slot.
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0
                            || m_WaitFreeSpinBox)
                    {
                        if (i < m_NeedShowLineNum)
                        {
                            ShowBoxAnim(i);
                        }

                        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.FreeSpinClickSpinStart, null, null);
                    }
                }

            }
            if (m_WaitFreeSpinBox)
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GoldChangeSpec, null, null);
            }

            // 设置声音
            switch (CheckWinRewardNumUseAudio(m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin))
            {
                // Bands come from CheckWinRewardNumUseAudio. Each sound band sets the phase length
                // to its clip length from initSoundEff and stops the spin sound. Example: PlayCost
                // 100 and V_LastWin 300 is smallWin, so the phase lasts m_freeSpinSmallAnimTime.
                case EM_WinRewardAudioStyle.smallWin:
                    PlaySmallWinEff();
                    m_freeSpinTime = m_freeSpinSmallAnimTime;
                    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SpinSound, (int)EM_SpinSoundType.stop, null);
                    break;
                case EM_WinRewardAudioStyle.midWin:
                    PlayMidWinEff();
                    m_freeSpinTime = m_freeSpinMidAnimTime;
                    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SpinSound, (int)EM_SpinSoundType.stop, null);
                    break;
                case EM_WinRewardAudioStyle.tinyWin:
                    PlayinyWinEff();
                    m_freeSpinTime = m_freeSpinTinyAnimTime;
                    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SpinSound, (int)EM_SpinSoundType.stop, null);
                    break;
                case EM_WinRewardAudioStyle.none:
                    // A win of exactly 0 uses 1 s. Any other win in this band, such as one of ten
                    // times the bet cost or more, uses 3 s.
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin == 0)
                    {
                        m_freeSpinTime = m_freeSpinNoneAnimTime;
                    }
                    else
                    {
                        m_freeSpinTime = m_freeSpinNoneAnimTime2;
                    }
                    break;
                default:
                    break;
            }

        }

        // Three exits. With free spins left and novice tips shown, it waits for the phase length
        // and then starts the next free spin. While a free spin box is awaited, it waits and then
        // handles the end of free spins. Otherwise it switches to the box phase on this same
        // frame, without waiting.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0 && m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Show)
        {
            if (m_DelayCount >= m_freeSpinTime)
            {
                m_DelayCount = 0.0f;
                m_ShowLineIndex = 0;
                m_NeedShowAllLine = false;
                m_NeedShowBox = false;
                m_once = false;
                // The FreeSpin event is skipped for goldAndSpecial. The free spin button event
                // below is sent in every case.
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0)
                {
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.goldAndSpecial)
                    {
                        Debuger.Log("EM_GAMEEVENT.CanSpin11");
                        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.FreeSpin, null, null);
                    }
                }
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.FreeSpinShowSpin, false, null);

            }
        }
        else if (m_WaitFreeSpinBox)
        {
            if (m_DelayCount >= m_freeSpinTime)
            {
                // The phase stops only if the end of free spins is confirmed; otherwise it keeps
                // running and checks again on every frame.
                if (CheckIsEndFreeSpin(true))
                {
                    m_NeedShowBox = false;
                    m_NeedShowAllLine = false;
                    m_IsStartShowReward = false;
                    m_DelayCount = 0.0f;
                    m_ShowLineIndex = 0;
                    m_once = false;
                }
            }
        }
        else
        {
            // Non-free-spin exit: the box phase starts on the next frame, and clearing m_once
            // makes it redo its setup.
            m_DelayCount = 0.0f;
            m_ShowLineIndex = 0;
            m_NeedShowAllLine = false;
            m_NeedShowBox = true;
            m_once = false;
        }
    }
    void FreeSpinStopWinShow()
    {
        // On FreeSpinClickSpin, ends the all-lines phase early and does what its timeout would do:
        // FreeSpin for styles other than goldAndSpecial while free spins remain, then the free
        // spin button event.
        m_DelayCount = 0.0f;
        m_ShowLineIndex = 0;
        m_NeedShowAllLine = false;
        m_NeedShowBox = false;
        m_once = false;
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0)
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.goldAndSpecial)
            {
                Debuger.Log("EM_GAMEEVENT.CanSpin10");
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.FreeSpin, null, null);
            }
        }
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.FreeSpinShowSpin, false, null);
    }



    void OnClickFast()
    {
        // Hides the skip button and sets m_DelayCount to the full special phase length, so the
        // next ShowAllBoxAnim frame ends that phase.
        m_StartClickFast = false;
        m_StartClickFastGo = 0;
        ClickFast.SetActive(false);
        m_DelayCount = m_showBoxAnimTimeAll;
    }

    void StartClickFast()
    {
        // Update hides the button again after m_showBoxAnimTimeAll seconds if it is not pressed.
        m_StartClickFast = true;
        ClickFast.SetActive(true);
    }

    void ShowAllBoxAnim()
    {
        // Box phase, called every frame from Update. Setup runs once per m_once reset; the end
        // check runs every frame.
        int _needShowLineNum = m_NeedShowLineNum + m_NeedShowSpeLine;
        if (!m_once)
        {
            m_once = true;
            // Special styles show every used slot together, with boxes for the normal lines, for
            // m_showBoxAnimTimeAll seconds. Other styles show one slot per second.
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle == EM_RewardStyle.goldAndSpecial
                || m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle == EM_RewardStyle.SpecialReward)
            {
                m_showBoxAnimTime = m_showBoxAnimTimeAll;
                m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardIconAnim.Clear();
                m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardIconAnimFather.Clear();
                m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardLongIconAnim.Clear();
                m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardBoxAnim.Clear();
                for (int i = 0; i < _needShowLineNum; i++)
                {
                    m_showListNew[i].F_ShowAllAnim();
                    if (i < m_NeedShowLineNum)
                    {
                        ShowBoxAnim(i);
                    }
                }

                // V_Speconce limits the skip button to a single offer; it is cleared here.
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_Speconce)
                {
                    m_ControlMgr.m_DBMgr.m_slotsDB.V_Speconce = false;
                    StartClickFast();
                }

            }
            else
            {
                // Label logic. If slot 0 comes up while the label still reads "WIN" (set each spin
                // by ResetAllValue), it changes to " WIN ". Later slots, and slot 0 on later
                // rounds, use the format string with the line id and bonus. The bonus is parsed
                // with the invariant culture, so "12.5" reads as 12.5 on any device locale. A slot
                // outside the pool or with no bonus shows " WIN ".
                if (m_showListNew.Count > m_ShowLineIndex && float.Parse(m_showListNew[m_ShowLineIndex ].F_GetLineBonus(), CultureInfo.InvariantCulture) > 0)
                {
                    if (m_ShowLineIndex == 0&& (SlotLineIdLab.text == "WIN"))
                    {
                        SlotLineIdLab.text = " WIN ";
                    }
                    else
                    {
                        SlotLineIdLab.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10203), m_showListNew[m_ShowLineIndex].F_GetLineId(), m_showListNew[m_ShowLineIndex].F_GetLineBonus());
                    }
                 
                }
                else
                {
                    SlotLineIdLab.text = " WIN ";
                }
                // Clearing V_RewardBoxAnim first lets ShowBoxAnim activate this slot's positions,
                // and CloseBox2 then hides every other box.
                m_showBoxAnimTime = 1f;
                m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardBoxAnim.Clear();
                ShowBoxAnim(m_ShowLineIndex);
                CloseBox2();
            }
        }

        // End of one slot's turn, or of the whole special phase. The scatter and bonus sounds are
        // stopped here.
        if (m_DelayCount >= m_showBoxAnimTime)
        {
            m_DelayCount = 0.0f;
            // 停止scattarBonus的声音
            StopSoundScattar();

            // Follow-ups run only when novice tips are shown, checked in order: minigame, spin
            // bonus, new free spin, end of free spins. The first that applies stops or redirects
            // the phase.
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Show)
            {
                if (m_IsThisWinLineIsMiniGame || IsNewMiniGameToPlay())
                {
                    IsNewMiniGameToPlay();
                    m_NeedShowAllLine = false;
                    m_NeedShowBox = false;
                    m_IsStartShowReward = false;

                    // With an effect name set, the MiniGameStart alert plays first and its
                    // callback changes scene; otherwise the scene changes at once.
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_MiniGameNameEffOnce != string.Empty)
                    {
                        //显示动画
                        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.MiniGameStart, string.Empty, this.gameObject, "CloseMiniGame", true);
                    }
                    else
                    {
                        CloseMiniGame();
                    }
                }
                else if (m_ControlMgr.m_DBMgr.m_slotsDB.v_SpinBonus.Count >= 1)
                {
                    // The spin bonus alert style depends on v_SpinBonusNum. CloseSpinBonus clears
                    // v_SpinBonus, so this branch is not taken again after it closes.
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpinBonus != string.Empty)
                    {
                        m_NeedShowAllLine = false;
                        m_NeedShowBox = false;
                        m_IsStartShowReward = false;
                        
						if(m_ControlMgr.m_DBMgr.m_slotsDB.v_SpinBonusNum != 0 )
                        {
                            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.SpinBonusNew, string.Empty, this.gameObject, "CloseSpinBonus", true);
                        }
                        else
                        {
                            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.SpinBonus, string.Empty, this.gameObject, "CloseSpinBonus", true);
                        }
                    }
                    else if (IsFreeSpinToPlay())
                    {
                        m_NeedShowAllLine = false;
                        m_NeedShowBox = false;
                        m_IsStartShowReward = false;
                        ShowNewFreeSpin();
                    }
                    else
                    {
                        // The spin bonus list is non-empty but none of its cases applies, so the
                        // spin is unlocked when the collect type is Continue.
                        Debuger.Log("EM_GAMEEVENT.CanSpin5");
                        if (m_ControlMgr.m_DBMgr.m_slotsDB.StartRewardTopCollectNum == (int)EM_StartRewardTopCollectType.Continue)
                        {
                            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CanSpin, null, null);
                        }
                    }
                }
                else if (IsFreeSpinToPlay())
                {
                    m_NeedShowAllLine = false;
                    m_NeedShowBox = false;
                    m_IsStartShowReward = false;
                    ShowNewFreeSpin();
                }
                else if (CheckIsEndFreeSpin(false))
                {
                    m_ShowLineIndex = 0;
                    m_NeedShowAllLine = false;
                    m_NeedShowBox = true;
                }

            }

            // Moves to the next slot. Either branch below wraps to slot 0 in box mode, so the
            // cycle repeats until SpinEnd, StartSpin or one of the branches above stops it.
            m_ShowLineIndex++;
            m_once = false;
            if (m_ShowLineIndex >= _needShowLineNum)
            {
                if ((m_ControlMgr.m_DBMgr.m_slotsDB.V_WinRuleNum == 0) && (!m_ControlMgr.m_DBMgr.m_slotsDB.F_IsAllSpeWinLineHasId()))
                {
                    m_ShowLineIndex = 0;
                    m_NeedShowBox = true;
                    m_NeedShowAllLine = false;
                }
                else
                {
                    m_ShowLineIndex = 0;
                    m_NeedShowAllLine = false;
                    m_NeedShowBox = true;
                }
            }
        }
    }

    void ShowAllRewardLine()
    {
        // Older blink display for every used slot of m_showList, which must hold at least that
        // many entries. After m_MaxShowCount cycles it switches to box mode and decides what
        // follows the display.
        int _needShowLineNum = m_NeedShowLineNum + m_NeedShowSpeLine;
        for (int i = 0; i < _needShowLineNum; i++)
        {
            m_showList[i].F_OnlyShowLine(m_RewardShowState);
        }

        if (m_RewardShowState)
        {
            if (m_DelayCount >= m_ChangeShowCount)
            {
                m_RewardShowState = false;
                m_DelayCount = 0.0f;
            }
        }
        else
        {
            if (m_DelayCount >= m_ChangeHideCount)
            {
                m_RewardShowState = true;
                m_DelayCount = 0.0f;

                // A cycle is counted at the end of its hidden part; the 4th completed cycle
                // triggers the follow-up below.
                m_showCount++;
                if (m_MaxShowCount <= m_showCount)
                {
                    m_ShowLineIndex = 0;
                    m_showCount = 0;
                    m_NeedShowAllLine = false;
                    m_NeedShowBox = true;
                    // While free spins remain, the next one starts for styles other than
                    // goldAndSpecial. Otherwise, non-goldAndSpecial styles check for the end of
                    // free spins, and goldAndSpecial checks only once a spin bonus alert has
                    // closed.
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0)
                    {
                        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.goldAndSpecial)
                        {
                            Debuger.Log("EM_GAMEEVENT.CanSpin9");
                            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.FreeSpin, null, null);
                        }
                    }
                    else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.goldAndSpecial)
                    {
                        if (CheckIsEndFreeSpin(true))
                        {
                            m_NeedShowBox = false;
                            m_NeedShowAllLine = false;
                            m_IsStartShowReward = false;
                        }
                    }
                    else
                    {
                        if (m_EndSpinBOnus)
                        {
                            m_EndSpinBOnus = false;
                            if (CheckIsEndFreeSpin(true))
                            {
                                m_NeedShowBox = false;
                                m_NeedShowAllLine = false;
                                m_IsStartShowReward = false;
                            }
                        }
                    }
                }
            }
        }
    }

    void ShowRewardBox()
    {
        // Older one-slot display. It shows the details of m_ShowLineIndex, closes the other used
        // slots and blinks the current one. After m_MaxShowCount cycles it sends EndPlayIconAnim,
        // checks for a minigame, then a new free spin, then a free spin box wait, and moves to the
        // next slot.
        int _needShowLineNum = m_NeedShowLineNum + m_NeedShowSpeLine;
        for (int i = 0; i < _needShowLineNum; i++)
        {
            if (i == m_ShowLineIndex)
            {
                m_showList[i].F_ShowDetailedInfo(true);
            }
            else
            {
                m_showList[i].F_Close();
            }
        }

        // Overrides the true passed in the loop with the current blink state.
        m_showList[m_ShowLineIndex].F_ShowDetailedInfo(m_RewardShowState);
        if (m_RewardShowState)
        {
            if (m_DelayCount >= m_ChangeShowCount)
            {
                m_RewardShowState = false;
                m_DelayCount = 0.0f;
            }
        }
        else
        {
            if (m_DelayCount >= m_ChangeHideCount)
            {
                m_RewardShowState = true;
                m_DelayCount = 0.0f;

                m_showCount++;
                if (m_MaxShowCount <= m_showCount)
                {
                    m_showCount = 0;
                    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EndPlayIconAnim, null, null);
                    if (m_IsThisWinLineIsMiniGame || IsNewMiniGameToPlay())
                    {
                        IsNewMiniGameToPlay();
                        m_NeedShowAllLine = false;
                        m_NeedShowBox = false;
                        m_IsStartShowReward = false;

                        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_MiniGameNameEffOnce != string.Empty)
                        {
                            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.MiniGameStart, string.Empty, this.gameObject, "CloseMiniGame", true);
                        }
                        else
                        {
                            CloseMiniGame();
                        }
                    }
                    else if (IsFreeSpinToPlay())
                    {
                        m_NeedShowAllLine = false;
                        m_NeedShowBox = false;
                        m_IsStartShowReward = false;
                        ShowNewFreeSpin();
                    }
                    else if (m_WaitFreeSpinBox)
                    {
                        m_IsStartShowReward = false;
                    }

                    m_ShowLineIndex++;
                    // After the last slot it closes the pool and returns to the all-lines phase.
                    // It stays in the box cycle from slot 0 only when there are no normal lines
                    // and some special win lacks a line id.
                    if (m_ShowLineIndex >= _needShowLineNum)
                    {
                        HideLine();
                        if ((m_ControlMgr.m_DBMgr.m_slotsDB.V_WinRuleNum == 0) && (!m_ControlMgr.m_DBMgr.m_slotsDB.F_IsAllSpeWinLineHasId()))
                        {
                            m_ShowLineIndex = 0;
                            m_NeedShowBox = true;
                            m_NeedShowAllLine = false;
                        }
                        else
                        {
                            m_NeedShowAllLine = true;
                            m_NeedShowBox = false;
                        }
                    }
                }
            }
        }
    }

    void ResetAllValue()
    {
        // Per-spin reset called from StartSpin. The "WIN" label text also acts as the first-slot
        // marker in ShowAllBoxAnim.
        m_NeedShowLineNum = 0;
        m_IsShowWinAnim = false;
        m_IsStartShowReward = false;
        m_NeedShowAllLine = false;
        m_NeedShowBox = false;
        m_showCount = 0;
        m_DelayCount = 0.0f;
        m_IsPlayedTinyWinEff = false;
        m_IsPlayedSmallWinEff = false;
        m_IsPlayedMidWinEff = false;
        m_ifFirstMultiWild = false;
        SlotLineIdLab.text = "WIN";
    }

    void HideLine()
    {
        // Closes every pooled display, including slots this spin did not use.
        for (int i = 0; i < m_showListNew.Count; i++)
        {
            m_showListNew[i].F_Close();
        }
    }

    void HideLineBox()
    {
        CloseBox();
    }

    /// <summary>
    /// 检查是否为mingame，如果是mingame则不显示中奖框
    /// </summary>
    void CheckIsSpecWinShowIndex()
    {
        // Applies only with at least two special wins. If a minigame is pending, it is recorded
        // and the phase is left as set. Otherwise the box cycle starts at slot 1. Example: 0
        // normal lines and 2 special wins fill slots 0 and 1, and the cycle starts with slot 1.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeWinNum < 2)
        {
            return;
        }

        m_IsThisWinLineIsMiniGame = IsNewMiniGameToPlay();
        if (m_IsThisWinLineIsMiniGame)
        {
            return;
        }

        m_NeedShowAllLine = false;
        m_NeedShowBox = true;
        m_ShowLineIndex = 1;
    }

    void StopTinyWinEff()
    {
        // Stops the tiny win clip if it is still playing. The source stays null until that clip
        // has played once.
        if (m_TinyWinSource != null)
        {
            if (m_TinyWinSource.isPlaying)
            {
                m_TinyWinSource.Stop();
            }
        }
    }

    void StopSmallWinEff()
    {
        if (m_SmallWinSource != null)
        {
            if (m_SmallWinSource.isPlaying)
            {
                m_SmallWinSource.Stop();
            }
        }
    }

    void StopMidWinEff()
    {
        if (m_MidWinSource != null)
        {
            if (m_MidWinSource.isPlaying)
            {
                m_MidWinSource.Stop();
            }
        }
    }

    void CleanAllLine()
    {
        // Hides the container, keeping the pooled objects for reuse, and then all boxes.
        if (m_RewardFather != null)
        {
            m_RewardFather.SetActive(false);
        }
        // 箱形線條
        CloseBox();
    }

    /// <summary>
    /// 显示新free标板
    /// </summary>
    void ShowNewFreeSpin()
    {
        // Picks one free spin alert, in priority order: free spin selection, turntable, free spin
        // turn, and otherwise the plain NewFreeSpin alert. The turntable path pauses the console's
        // spin first and ends through CloseFreeSpin2, which then shows NewFreeSpin. If
        // V_FreeSpinTurn is set but V_IfFreeSpinTurn is false, nothing is shown. Under the Pause
        // and PausePlus collect types, only a log line is written.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IsSellectFreeSpin)
        {
            m_ControlMgr.m_DBMgr.m_slotsDB.V_IsSellectFreeSpin = false;
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.SelectFreeSpin, string.Empty, this.gameObject, "CloseFreeSpin", true);
        }
        else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfTurntableFreeSpin)
        {
            MyGameConsole.DelaySpin(15);

            m_ControlMgr.m_DBMgr.m_slotsDB.V_IfTurntableFreeSpin = false;
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.TurntableScattar, string.Empty, this.gameObject, "CloseFreeSpin2", true);
        }
        else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinTurn != string.Empty)
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfFreeSpinTurn)
            {
                m_ControlMgr.m_DBMgr.m_slotsDB.V_IfFreeSpinTurn = false;
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FreeSpinTurn, string.Empty, this.gameObject, "CloseFreeSpin2", true);
            }
        }
        else if (m_ControlMgr.m_DBMgr.m_slotsDB.StartRewardTopCollectNum == (int)EM_StartRewardTopCollectType.Pause
                 || m_ControlMgr.m_DBMgr.m_slotsDB.StartRewardTopCollectNum == (int)EM_StartRewardTopCollectType.PausePlus)
        {
            Debuger.Log("移动条中freespin奖励");
        }
        else
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.NewFreeSpin, string.Empty, this.gameObject, "CloseFreeSpin", true);
        }
    }

    /// <summary>
    /// 声音特效
    /// </summary>
    void initSoundEff()
    {
        // Loads the win clips with fallbacks. Tiny tries "tinyWin", then "SmallWin", then "Win"
        // with a default time of 2. Small and mid fall back to "Win" with defaults of 4 and 6.
        // Clip lengths are cast to long, dropping the fraction, so a 4.7 s clip gives 4.
        string name = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(name, "tinyWin") != null)
        {
            m_TinyWinAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(name, "tinyWin");
            m_ControlMgr.m_DBMgr.m_slotsDB.V_TinyWinTime = (long)m_TinyWinAudio.length;
        }
        else
        {
            if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(name, "SmallWin") != null)
            {
                m_TinyWinAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(name, "SmallWin");
                m_ControlMgr.m_DBMgr.m_slotsDB.V_TinyWinTime = (long)m_TinyWinAudio.length;
            }
            else
            {
                m_ControlMgr.m_DBMgr.m_slotsDB.V_TinyWinTime = 2;
                m_TinyWinAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(name, "Win");
            }
        }

        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(name, "SmallWin") != null)
        {
            m_SmallWinAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(name, "SmallWin");
            m_ControlMgr.m_DBMgr.m_slotsDB.V_SmallWinTime = (long)m_SmallWinAudio.length;
        }
        else
        {
            m_ControlMgr.m_DBMgr.m_slotsDB.V_SmallWinTime = 4;
            m_SmallWinAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(name, "Win");
        }

        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(name, "MidWin") != null)
        {
            m_MidWinAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(name, "MidWin");
            m_ControlMgr.m_DBMgr.m_slotsDB.V_MidWinTime = (long)m_MidWinAudio.length;
        }
        else
        {
            m_ControlMgr.m_DBMgr.m_slotsDB.V_MidWinTime = 6;
            m_MidWinAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(name, "Win");
        }

        // A clip shorter than one second gives 0 after the cast; it is replaced with 1, 2 or 3 so
        // the ShowAllAnim phase never lasts zero seconds.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_TinyWinTime == 0)
        {
            m_ControlMgr.m_DBMgr.m_slotsDB.V_TinyWinTime = 1;
        }
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SmallWinTime == 0)
        {
            m_ControlMgr.m_DBMgr.m_slotsDB.V_SmallWinTime = 2;
        }
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_MidWinTime == 0)
        {
            m_ControlMgr.m_DBMgr.m_slotsDB.V_MidWinTime = 3;
        }

        // These become the all-lines phase lengths for the tiny, small and mid sound bands.
        m_freeSpinTinyAnimTime = m_ControlMgr.m_DBMgr.m_slotsDB.V_TinyWinTime;
        m_freeSpinSmallAnimTime = m_ControlMgr.m_DBMgr.m_slotsDB.V_SmallWinTime;
        m_freeSpinMidAnimTime = m_ControlMgr.m_DBMgr.m_slotsDB.V_MidWinTime;

    }

    void PlaySmallWinEff()
    {
        // Plays only when effects are not set to Close and the clip has not played this spin. The
        // source is kept for StopSmallWinEff.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != (int)SettingDB.EM_SetStyle.Close && !m_IsPlayedSmallWinEff)
        {
            m_IsPlayedSmallWinEff = true;
            m_SmallWinSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_SmallWinAudio);
        }
    }

    void PlayinyWinEff()
    {
        // Same guard as PlaySmallWinEff, for the tiny win clip.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != (int)SettingDB.EM_SetStyle.Close && !m_IsPlayedTinyWinEff)
        {
            m_IsPlayedTinyWinEff = true;
            m_TinyWinSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_TinyWinAudio);
        }
    }

    void PlayMidWinEff()
    {
        // Same guard as PlaySmallWinEff, for the mid win clip.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != (int)SettingDB.EM_SetStyle.Close && !m_IsPlayedMidWinEff)
        {
            m_IsPlayedMidWinEff = true;
            m_MidWinSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_MidWinAudio);
        }
    }

    bool CheckSpecEvent()
    {
        // 人臉登入bonus
        if (m_ControlMgr.m_PhoneHelper.IfFacebookBonus)
        {
            // Cleared before the alert opens, so the pass its callback starts does not show it
            // again.
            m_ControlMgr.m_PhoneHelper.IfFacebookBonus = false;
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FaceBookBonus, "1", this.gameObject, "FreeSpinAniPlayFirstEnd", true);
            return false;
        }

        // 賽車
        if (m_ControlMgr.m_DBMgr.m_RaceDB.V_HasRankBonus())
        {
            // Shown whenever V_HasRankBonus reports a bonus. Its callback, CloseRaceInfoWin,
            // reruns the pass.
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.RaceEndIsWin, "1", this.gameObject, "CloseRaceInfoWin", true);
            return false;
        }
        //新的alljackpot
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_ALLjackPotName == "ALLjackPot" || m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.AllJackPotPanelType != 0)
        {
            // Any AllJackPotType above 0 shows AllJackPotReward. When a bonus type is set, the "0"
            // variant shows first and its callback AllJackPotRewardA shows the plain one; both
            // paths end in CloseOneJackPotBonus.
            int _type = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.AllJackPotType;//0表示没中 1表示alljackpot 2表示onejackpot 3表示消除带优先仅onejackpot

            if (_type > 0)
            {
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_AllJackPotBonusType != string.Empty)
                {
                    m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.AllJackPotReward, "0", this.gameObject, "AllJackPotRewardA", true);
                }
                else
                {
                    m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.AllJackPotReward, string.Empty, this.gameObject, "CloseOneJackPotBonus", true);
                }

                return false;
            }
        }

        // 消除條獎勵
        if (m_ControlMgr.m_DBMgr.m_slotsDB.m_hasCollectSprite)
        {
            // The collect flag is cleared in every case. CollectSprite is sent only when a title
            // other than rien is set; otherwise the chain continues.
            m_ControlMgr.m_DBMgr.m_slotsDB.m_hasCollectSprite = false;
            if (m_ControlMgr.m_DBMgr.m_slotsDB.CollectTitle != EM_CollectTitle.rien)
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CollectSprite, m_ControlMgr.m_DBMgr.m_slotsDB.CollectTitle, null);
                return false;
            }
        }

        if (m_ControlMgr.m_DBMgr.m_slotsDB.m_hasOnceJackPotCollect)
        {
            m_ControlMgr.m_DBMgr.m_slotsDB.m_hasOnceJackPotCollect = false;
            if (m_ControlMgr.m_DBMgr.m_slotsDB.OnceJackPotBarOpen != EM_OnceJackPotOpenType.rien)
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CollectSprite, m_ControlMgr.m_DBMgr.m_slotsDB.OnceJackPotBarOpen, null);
                return false;
            }
        }

        if (m_ControlMgr.m_DBMgr.m_slotsDB.HasTopCollect)
        {
            // The top collect flag is cleared first; CollectMoveIcon is sent only for the
            // "ALLTopCollect" name.
            m_ControlMgr.m_DBMgr.m_slotsDB.HasTopCollect = false;
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_ALLTopCollectName == "ALLTopCollect")
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CollectMoveIcon, null, null);
                return false;
            }
        }

        // The feature checks from here through CheckDragonsPlay run in this fixed order. Each
        // returns true after starting its own alert or animation.
        if (CheckCollectMis())
        {
            return false;
        }

        if (CheckCollectMisBonus())
        {
            return false;
        }

        if (CheckSendCoin())
        {
            return false;
        }

        if (CheckRespinPlay())
        {
            return false;
        }


        if (CheckHotSymbolPlay())
        {
            return false;
        }

        if (CheckCompassWildPlay())
        {
            return false;
        }

        if (CheckNtoNWildPlay())
        {
            return false;
        }

        if (CheckMiddleBigIconPlay())
        {
            return false;
        }

        if (CheckRevealPlay())
        {
            return false;
        }

        if (CheckJackPotPlay())
        {
            return false;
        }

        if (CheckDragonsPlay())
        {
            return false;
        }

        // With novice tips closed, every check below is skipped and the pass goes straight to the
        // line display.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Close)
        {
            return true;
        }

        if (CheckChangeIconToWild())
        {
            return false;
        }

        if (CheckBigRankWild())
        {
            return false;
        }


        if (CheckMovieNeedPlay())
        {
            return false;
        }

        // The big icon animation is considered only when V_BigIconVideo is 1.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_BigIconVideo == 1 && BigIconAdminPlay())
        {
            return false;
        }

        if (CheckStandIconNeedPlay())
        {
            return false;
        }

        // The turntable, diamond and second icon-to-wild checks run in a different order depending
        // on V_TurntableScattarResult. When it equals 3: turntable, then DiamondBonus2, then
        // wild2, then diamond. Otherwise: diamond first, then turntable, then wild2.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_TurntableScattarResult == 3)
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_TurntableType != string.Empty)
            {
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfTurntableScattar)
                {
                    MyGameConsole.DelaySpin(15);
                    m_ControlMgr.m_DBMgr.m_slotsDB.V_IfTurntableScattar = false;
                    m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.TurntableScattar, string.Empty, this.gameObject, "CloseTurntableScattar", true);

                    return false;
                }
                else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfGetDiamondBonus2)
                {
                    m_ControlMgr.m_DBMgr.m_slotsDB.V_IfGetDiamondBonus2 = false;
                    m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.DiamondBonus, string.Empty, this.gameObject, "CloseDiamondBonus", true);

                    return false;
                }
            }

            if (CheckChangeIconToWild2())
            {
                return false;
            }

            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName != string.Empty)
            {
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfGetDiamond)
                {
                    m_ControlMgr.m_DBMgr.m_slotsDB.V_IfGetDiamond = false;
                    // The DiamondPoint event's completion arrives as DiamondPointEnd, which
                    // HandleEventMsg turns back into this pass.
                    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.DiamondPoint, -1, null);
                    return false;
                }
                else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfGetDiamondBonus)
                {
                    m_ControlMgr.m_DBMgr.m_slotsDB.V_IfGetDiamondBonus = false;
                    // The DiamondBonus alert closes through CloseDiamondBonus, which sends
                    // DiamondBonus; its DiamondBonusEnd event reruns the pass.
                    m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.DiamondBonus, string.Empty, this.gameObject, "CloseDiamondBonus", true);

                    return false;
                }
            }
        }
        else
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName != string.Empty)
            {
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfGetDiamond)
                {
                    m_ControlMgr.m_DBMgr.m_slotsDB.V_IfGetDiamond = false;
                    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.DiamondPoint, -1, null);
                    return false;
                }
                else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfGetDiamondBonus)
                {
                    m_ControlMgr.m_DBMgr.m_slotsDB.V_IfGetDiamondBonus = false;
                    m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.DiamondBonus, string.Empty, this.gameObject, "CloseDiamondBonus", true);

                    return false;
                }
            }

            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_TurntableType != string.Empty)
            {
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfTurntableScattar)
                {
                    MyGameConsole.DelaySpin(15);
                    m_ControlMgr.m_DBMgr.m_slotsDB.V_IfTurntableScattar = false;
                    m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.TurntableScattar, string.Empty, this.gameObject, "CloseTurntableScattar", true);

                    return false;
                }
                else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfGetDiamondBonus2)
                {
                    m_ControlMgr.m_DBMgr.m_slotsDB.V_IfGetDiamondBonus2 = false;
                    m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.DiamondBonus, string.Empty, this.gameObject, "CloseDiamondBonus", true);

                    return false;
                }
            }

            if (CheckChangeIconToWild2())
            {
                return false;
            }
        }

        if (CheckPositionBonus())
        {
            return false;
        }

        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_OneJackPotName == "OneJackPot")
        {
            // OneJackPot: a pending collect sends the OneJackPot event, and a pending bonus shows
            // an alert. Each flag is cleared before use.
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfOneJackPotCollect)
            {
                m_ControlMgr.m_DBMgr.m_slotsDB.V_IfOneJackPotCollect = false;
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.OneJackPot, (int)EM_OneJackPotType.other, null);
                return false;
            }
            else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfOneJackPotBonus)
            {
                m_ControlMgr.m_DBMgr.m_slotsDB.V_IfOneJackPotBonus = false;

                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_AllJackPotBonusType != string.Empty)
                {
                    m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.AllJackPotReward, "0", this.gameObject, "AllJackPotRewardB", true);
                }
                else
                {
                    m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.OneJackPotBonus, string.Empty, this.gameObject, "CloseOneJackPotBonus", true);
                }
                return false;
            }
        }

        if (CheckWildPropPlay())
        {
            return false;
        }

        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IsMaxIconShow)
        {
            // The FiveInARow alert's callback, CloseMaxIconShow, reruns the pass.
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FiveInARow, string.Empty, this.gameObject, "CloseMaxIconShow", false);
            return false;
        }

        // The free bet alert needs a multiplier string, a positive last win and V_FreeBet above 1.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_Mulitiply != string.Empty && m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin > 0 && m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeBet > 1)
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FreeBet, string.Empty, this.gameObject, "CloseFreeBet", true);
            return false;
        }

        // Shows a big win alert at most once per spin; the callback name passed here also raises
        // the m_IfBigWin guard.
        if (IsPlayWinRewardAnim(m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin, "CloseWinAnim"))
        {
            return false;
        }
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsLvUped)
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.PlayerLvUp, string.Empty, this.gameObject, "CloseLvUp", true);
            return false;
        }

        // Rate prompt when V_RateCoins is non-zero and the store address string is not empty.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_RateCoins != 0 && m_ControlMgr.m_PhoneHelper.m_GooglePlayAdd != string.Empty)
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.GoToRate, string.Empty, this.gameObject, "CloseRateWin", true);
            return false;
        }

        // With isCheckSpec true this only marks a free spin box wait and returns false, so the
        // chain goes on and the line display handles the end of free spins.
        if (CheckIsEndFreeSpin(true, true))
        {
            return false;
        }

        if (CheckAddProp())
        {
            return false;
        }

        if (CheckTimeBarBonus())
        {
            return false;
        }

        if (CheckDailyBarBonus())
        {
            return false;
        }

        if (m_ControlMgr.m_DBMgr.m_slotsDB.M_RandomActivityType != string.Empty && m_ControlMgr.m_DBMgr.m_slotsDB.RandomActivityOnce)
        {
            // Cleared first so the random activity is requested and shown once. The request
            // hashtable carries the type and a from value of 2.
            m_ControlMgr.m_DBMgr.m_slotsDB.RandomActivityOnce = false;

            Hashtable _hash = new Hashtable();

            _hash.Add("type", m_ControlMgr.m_DBMgr.m_slotsDB.M_RandomActivityType);
            _hash.Add("from", 2);

            m_ControlMgr.m_DBMgr.m_SettingDB.F_GetRandomAct(_hash);

            m_ControlMgr.m_DBMgr.m_SettingDB.StopRandomCallBack = false;

            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.RandomActiveInfo, string.Empty, this.gameObject, "CloseRateWin", true);

            return false;
        }

        return true;
    }

    /// <summary>
    /// 检查单局数赢分判断显示动画，大奖才有显示动画
    /// </summary>
    /// <returns>The reward num use anim.</returns>
    EM_WinRewardAnimStyle CheckWinRewardNumUseAnim(float winNum)
    {
        // Big win bands, relative to PlayCost: from 10x up to 20x is bigWin, from 20x up to 50x is
        // megaWin, 50x and above is surperWin, and anything below 10x is smallWin. Example with
        // cost 100: 1500 is big, 3000 is mega, 5000 is super, 999 is small.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost * 10 <= winNum && m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost * 20 > winNum)
        {
            return EM_WinRewardAnimStyle.bigWin;
        }
        else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost * 20 <= winNum && m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost * 50 > winNum)
        {
            return EM_WinRewardAnimStyle.megaWin;
        }
        else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost * 50 <= winNum)
        {
            return EM_WinRewardAnimStyle.surperWin;
        }
        return EM_WinRewardAnimStyle.smallWin;
    }

    /// <summary>
    /// 检查单局数赢分判断播放的声音
    /// </summary>
    /// <returns>The reward num use audio.</returns>
    public EM_WinRewardAudioStyle CheckWinRewardNumUseAudio(float winNum)
    {
        // Sound bands relative to PlayCost: from 5x up to 10x is midWin, from 1x up to 5x is
        // smallWin, above 0 and below 1x is tinyWin, and everything else is none. Example with
        // cost 100: 50 is tiny, 100 is small, 700 is mid, 1000 is none, and a win that large takes
        // the big win alert instead.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost * 5 <= winNum && m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost * 10 > winNum)
        {
            return EM_WinRewardAudioStyle.midWin;
        }
        else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost * 1 <= winNum && m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost * 5 > winNum)
        {
            return EM_WinRewardAudioStyle.smallWin;
        }
        else if (0 < winNum && m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost * 1 > winNum)
        {
            return EM_WinRewardAudioStyle.tinyWin;
        }

        return EM_WinRewardAudioStyle.none;
    }

    /// <summary>
    /// bigWin效果
    /// </summary>
    bool IsPlayWinRewardAnim(float WinNum, string CallBack, int type = 0)
    {
        // Returns true only when it shows an alert, and only once per spin through
        // m_IsShowWinAnim. When V_BeforeBigWinEff is not -1, a pre-effect alert plays first and
        // its callback shows BigWinEff with CloseWinAnim, whatever CallBack was passed. type 1
        // uses the parameters "3" to "5" and the NewEnd callbacks; type 0 uses "0" to "2".
        if (!m_IsShowWinAnim)
        {
            switch (CheckWinRewardNumUseAnim(WinNum))
            {
                // 大奖
                case EM_WinRewardAnimStyle.bigWin:
                    if (CallBack == "CloseWinAnim" && !m_IfBigWin)
                    {
                        m_IfBigWin = true;
                    }
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_BeforeBigWinEff != -1)
                    {
                        if (type == 1)
                        {
                            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.BeforeBigWinEff, string.Empty, this.gameObject, "NewEndBeforeBigWinEff1", true);
                        }
                        else
                        {
                            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.BeforeBigWinEff, string.Empty, this.gameObject, "EndBeforeBigWinEff1", true);
                        }
                    }
                    else
                    {
                        if (type == 1)
                        {
                            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.BigWinEff, "3", this.gameObject, CallBack, true);
                        }
                        else
                        {
                            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.BigWinEff, "0", this.gameObject, CallBack, true);
                        }
                    }
                    m_IsShowWinAnim = true;
                    m_ControlMgr.m_GoogleServerHelper.F_AddAchievement(GoogleServerHelper.EM_AchievementsId.bigWin5);
                    // The same achievement is also reported on the Amazon platform type.
                    switch (m_ControlMgr.PlatformType)
                    {
                        case EM_PlatformType.Amazon:
                            m_ControlMgr.m_AmazonHelper.F_AddAchievement(AmazonHelper.EM_AchievementsId.bigWin5);
                            break;
                        default:
                            break;
                    }
                    return true;
                // 超大奖
                case EM_WinRewardAnimStyle.megaWin:
                    if (CallBack == "CloseWinAnim" && !m_IfBigWin)
                    {
                        m_IfBigWin = true;
                    }
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_BeforeBigWinEff != -1)
                    {
                        if (type == 1)
                        {
                            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.BeforeBigWinEff, string.Empty, this.gameObject, "NewEndBeforeBigWinEff2", true);
                        }
                        else
                        {
                            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.BeforeBigWinEff, string.Empty, this.gameObject, "EndBeforeBigWinEff2", true);
                        }
                    }
                    else
                    {
                        if (type == 1)
                        {
                            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.BigWinEff, "4", this.gameObject, CallBack, true);
                        }
                        else
                        {
                            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.BigWinEff, "1", this.gameObject, CallBack, true);
                        }
                    }
                    m_IsShowWinAnim = true;
                    m_ControlMgr.m_GoogleServerHelper.F_AddAchievement(GoogleServerHelper.EM_AchievementsId.megaWin5);
                    switch (m_ControlMgr.PlatformType)
                    {
                        case EM_PlatformType.Amazon:
                            m_ControlMgr.m_AmazonHelper.F_AddAchievement(AmazonHelper.EM_AchievementsId.megaWin5);
                            break;
                        default:
                            break;
                    }
                    return true;
                // vip大奖
                case EM_WinRewardAnimStyle.surperWin:
                    if (CallBack == "CloseWinAnim" && !m_IfBigWin)
                    {
                        m_IfBigWin = true;
                    }
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_BeforeBigWinEff != -1)
                    {
                        if (type == 1)
                        {
                            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.BeforeBigWinEff, string.Empty, this.gameObject, "NewEndBeforeBigWinEff3", true);
                        }
                        else
                        {
                            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.BeforeBigWinEff, string.Empty, this.gameObject, "EndBeforeBigWinEff3", true);
                        }
                    }
                    else
                    {
                        if (type == 1)
                        {
                            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.BigWinEff, "5", this.gameObject, CallBack, true);
                        }
                        else
                        {
                            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.BigWinEff, "2", this.gameObject, CallBack, true);
                        }
                    }
                    m_IsShowWinAnim = true;
                    // surperWin reports the same megaWin5 achievement id as megaWin.
                    m_ControlMgr.m_GoogleServerHelper.F_AddAchievement(GoogleServerHelper.EM_AchievementsId.megaWin5);
                    switch (m_ControlMgr.PlatformType)
                    {
                        case EM_PlatformType.Amazon:
                            m_ControlMgr.m_AmazonHelper.F_AddAchievement(AmazonHelper.EM_AchievementsId.megaWin5);
                            break;
                        default:
                            break;
                    }
                    return true;
                default:
                    break;
            }
        }
        return false;
    }

    /// <summary>
    /// 检查是否是免费旋转结束
    /// </summary>
    /// <returns><c>true</c> if this instance is end free spin; otherwise, <c>false</c>.</returns>
    bool CheckIsEndFreeSpin(bool isLineShowEnd, bool isCheckSpec = false)
    {
        // Resets the free spin box wait on each call, then acts only while V_FirstEndFreeSpin is
        // set. It returns true whenever that flag was set, even when nothing was shown for the
        // given arguments.
        m_WaitFreeSpinBox = false;
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FirstEndFreeSpin)
        {
            switch (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle)
            {
                case EM_RewardStyle.noReward:
                    // Called from CheckSpecEvent: it only marks the wait and returns false, so the
                    // chain continues.
                    if (isCheckSpec)
                    {
                        m_WaitFreeSpinBox = true;
                        return false;
                    }
                    if (isLineShowEnd)
                    {
                        m_FreeSpinEndNoReward = true;
                    }
                    break;
                case EM_RewardStyle.goldReward:
                case EM_RewardStyle.multiGoldReward:
                    if (isCheckSpec)
                    {
                        m_WaitFreeSpinBox = true;
                        return false;
                    }

                    // The pass runs while V_FirstEndFreeSpin is still set. If its CheckSpecEvent
                    // gets that far, it marks m_WaitFreeSpinBox and CanSpin is held back; the flag
                    // is cleared only afterwards.
                    if (isLineShowEnd)
                    {
                        SpinEndShowWinRule();
                        m_ControlMgr.m_DBMgr.m_slotsDB.V_FirstEndFreeSpin = false;
                        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FreeSpinEnd, string.Empty, this.gameObject, "CloseGetFreeReward", true);
                        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EndFreeSpinStart, null, null);
                        SlotsReward.F_DesFreeSpinAniAnim();
                    }
                    break;
                case EM_RewardStyle.SpecialReward:
                case EM_RewardStyle.goldAndSpecial:
                    if (isCheckSpec)
                    {
                        m_EndFreeSpinEvent = true;
                        m_WaitFreeSpinBox = true;
                        return false;
                    }

                    // Special styles act on the opposite argument: isLineShowEnd false, as passed
                    // by ShowAllBoxAnim and CheckSpecInStart.
                    if (!isLineShowEnd)
                    {
                        SpinEndShowWinRule();
                        m_ControlMgr.m_DBMgr.m_slotsDB.V_FirstEndFreeSpin = false;
                        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.FreeSpinEnd, string.Empty, this.gameObject, "CloseGetFreeReward", true);
                        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EndFreeSpinStart, null, null);
                        SlotsReward.F_DesFreeSpinAniAnim();
                    }
                    break;
            }
            return true;
        }

        return false;
    }

    /// <summary>
    /// Callback of every FreeSpinEnd alert. It sends CanSpin whatever the collect type, then reruns
    /// the pass.
    /// </summary>
    void CloseGetFreeReward()
    {

        if (m_EndFreeSpinEvent)
        {
            m_EndFreeSpinEvent = false;
        }

        Debuger.Log("EM_GAMEEVENT.CanSpin6");
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CanSpin, null, null);
        SpinEndShowWinRule();
    }

    /// <summary>
    /// 移动bar升级收益动画
    /// </summary>
    void PlayLevelAddCoinAnim()
    {
        // Asks for the level-up coin animation with "0" as its parameter.
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.LevelUpAddCoinAinm, "0", null);
    }

    /// <summary>
    /// 移动bar升级收益动画
    /// </summary>
    void PlayRaceAddCoinAnim()
    {
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.RaceEndAddCoinAinm, null, null);
    }

    void AddCoinAnimAlertEnd()
    {
        // Closes the current alert with the forgo return value once the coin animation has
        // finished.
        m_ControlMgr.m_AlertMgr.F_AfterSetAlertRetVal(EM_AlertRetVal.forgo);
    }

    void CloseLvUp()
    {
        // Second tutorial: on level 2 it shows the back-home button and sends the two tracking
        // events. The tip is then closed whatever the level, so this block runs only once.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTipsSecond == (int)SettingDB.EM_CloseNoviceTipsSecondStyle.Show)
        {
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTipsSecond == (int)SettingDB.EM_CloseNoviceTipsSecondStyle.Show && m_ControlMgr.m_DBMgr.m_LvDB.V_Level == 2)
            {
                BackHome.SetActive(true);

                m_ControlMgr.m_PhoneHelper.GetEventTrack("BackToLobby", "TutorialStep", "Tutorial", 1);
                m_ControlMgr.m_PhoneHelper.GetEventTrack("BackToLobbyCoins", "TutorialCoins", "Tutorial", m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowPoint);
            }
            m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTipsSecond = (int)SettingDB.EM_CloseNoviceTipsSecondStyle.Close;
        }

        // If the level-up opened a mission, that alert shows first and its callback reruns the
        // pass.
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission != string.Empty)
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.OpenNewMission, string.Empty, this.gameObject, "CloseOpenNewMission", true);
        }
        else
        {
            SpinEndShowWinRule();
        }
    }

    void CloseOpenNewMission()
    {
        SpinEndShowWinRule();
    }

    void CloseFreeSpin()
    {
        // Zeroes the last win before unlocking the spin, so later checks no longer see that win
        // amount.
        m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin = 0;

        Debuger.Log("EM_GAMEEVENT.CanSpin7");
        if (m_ControlMgr.m_DBMgr.m_slotsDB.StartRewardTopCollectNum == (int)EM_StartRewardTopCollectType.Continue)
        {
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CanSpin, null, null);
        }
    }

    void CloseFreeSpin2()
    {
        // Second step of the turntable and free spin turn alerts: it shows the plain NewFreeSpin
        // alert, which ends in CloseFreeSpin.
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.NewFreeSpin, string.Empty, this.gameObject, "CloseFreeSpin", true);
    }

    void CloseMiniGame()
    {
        // Resets the minigame state, then leaves the slot scene: "MiniGame" when the mission uses
        // it, otherwise a scene by GameType, with "MiniGame" for any other type.
        m_ControlMgr.m_DBMgr.m_RedoubleDB.F_InitMiniGame();

        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.IsUseMiniGame)
        {
            m_ControlMgr.m_DBMgr.F_ChangeScence("MiniGame", false);
        }
        else
        {
            switch (m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.GameType)
            {
                case EM_MiniGameType.SecondSame:
                    m_ControlMgr.m_DBMgr.F_ChangeScence("SameDouble", false);
                    break;
                case EM_MiniGameType.SecondRedouble:
                    m_ControlMgr.m_DBMgr.F_ChangeScence("Redouble", false);
                    break;
                case EM_MiniGameType.ThirdRedouble:
                    m_ControlMgr.m_DBMgr.F_ChangeScence("PicksDouble", false);
                    break;
                case EM_MiniGameType.ThirdMulti:
                    m_ControlMgr.m_DBMgr.F_ChangeScence("PicksMutli", false);
                    break;
                default:
                    m_ControlMgr.m_DBMgr.F_ChangeScence("MiniGame", false);
                    break;
            }
        }
    }

    void EndBeforeBigWinEff1()
    {
        // Pre-effect callbacks. EndBeforeBigWinEff1 to 3 show the type 0 big win parameters "0" to
        // "2", and the NewEnd variants show "3" to "5"; all of them end in CloseWinAnim.
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.BigWinEff, "0", this.gameObject, "CloseWinAnim", true);
    }

    void EndBeforeBigWinEff2()
    {
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.BigWinEff, "1", this.gameObject, "CloseWinAnim", true);
    }

    void EndBeforeBigWinEff3()
    {
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.BigWinEff, "2", this.gameObject, "CloseWinAnim", true);
    }

    void NewEndBeforeBigWinEff1()
    {
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.BigWinEff, "3", this.gameObject, "CloseWinAnim", true);
    }

    void NewEndBeforeBigWinEff2()
    {
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.BigWinEff, "4", this.gameObject, "CloseWinAnim", true);
    }

    void NewEndBeforeBigWinEff3()
    {
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.BigWinEff, "5", this.gameObject, "CloseWinAnim", true);
    }

    void CloseWinAnim()
    {
        // Clears the big win guard so the rerun below is not rejected.
        if (m_IfBigWin)
        {
            m_IfBigWin = false;
        }

        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IfRate != "1")
        {
            // Random.Range(0, 99) returns 0 to 98, so values below 10 make up 10 of 99 outcomes,
            // about 10.1 percent. The rate prompt is armed only for unrated players above level 5.
            if (UnityEngine.Random.Range(0, 99) < 10 && m_ControlMgr.m_DBMgr.m_LvDB.V_Level > 5)
            {
                m_ControlMgr.m_DBMgr.m_SettingDB.V_NeedShowRate = true;
            }
        }

        // Both branches rerun the pass.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.goldAndSpecial)
        {
            SpinEndShowWinRule();
        }
        else
        {
            SpinEndShowWinRule();
        }
    }

    void CloseMaxIconShow()
    {
        SpinEndShowWinRule();
    }

    bool IsNewMiniGameToPlay()
    {
        // A pending minigame is read straight from V_IsLeftMiniGame.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IsLeftMiniGame)
        {
            return true;
        }

        return false;
    }

    bool IsFreeSpinToPlay()
    {
        // V_IsNewFreeSpin marks a newly won free spin set.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IsNewFreeSpin)
        {
            return true;
        }

        return false;
    }

    bool IsFreeSpinToPlay2()
    {

        // Used by the one-shot pass in Update to decide whether the delayed CanSpin is needed.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IsNewFreeSpin2)
        {
            return true;
        }

        return false;
    }

    void CloseRaceInfoWin()
    {
        // Alert callback that resumes the chain.
        SpinEndShowWinRule();
    }

    void CloseRateWin()
    {
        SpinEndShowWinRule();
    }

    void CloseDiamondBonus()
    {
        // Turns the closed alert into the DiamondBonus event; the pass resumes on DiamondBonusEnd.
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.DiamondBonus, null, null);
    }

    void CloseTurntableScattar()
    {
        SpinEndShowWinRule();
    }

    void AllJackPotRewardA()
    {
        // Second step of the bonus-type jackpot alert, ending in CloseOneJackPotBonus.
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.AllJackPotReward, string.Empty, this.gameObject, "CloseOneJackPotBonus", true);
    }

    void AllJackPotRewardB()
    {
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.AllJackPotReward, string.Empty, this.gameObject, "CloseOneJackPotBonus", true);
    }

    void CloseOneJackPotBonus()
    {
        SpinEndShowWinRule();
    }

    void CloseFreeBet()
    {
        SpinEndShowWinRule();
    }

    void CloseSpinBonus()
    {
        // Marks the spin bonus as closed for ShowAllRewardLine and clears v_SpinBonus so
        // ShowAllBoxAnim does not show it again. CanSpin is skipped while an end-of-free-spin
        // event is pending.
        m_EndSpinBOnus = true;

        m_ControlMgr.m_DBMgr.m_slotsDB.v_SpinBonus.Clear();
        if(!m_EndFreeSpinEvent)
        {
            Debuger.Log("EM_GAMEEVENT.CanSpin8");
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CanSpin, null, null);
        }

        SpinEndShowWinRule();
    }

    /// <summary>
    /// 检查是否有特殊规则的提示
    /// </summary>
    void CheckSpecInStart()
    {
        // Startup chain, re-entered from the top by the callbacks of its own alerts and
        // animations. Once-flags and cleared DB flags let checks already handled pass on the next
        // run. With novice tips closed, everything is skipped and a reward pass is queued at once.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Close)
        {
            m_IsCanSendFinsh = true;
            m_StartCheckFinsh = true;
            return;
        }

        // 检查是否需要显示特殊规则
        if (!CheckIsSpecRuleNeedShow())
        {
            return;
        }

        if (!CheckIsJackPotBet())
        {
            return;
        }

        if (!CheckIsHighRoller())
        {
            return;
        }

        if (!CheckIsDoubleJackPot())
        {
            return;
        }

        // 检查是否有轉盤结束
        if (!CheckIsFinshLastMiniGame())
        {
            return;
        }

        if (!CheckIsStandWildInStart())
        {
            return;
        }

        if (!CheckIsFreeSpinAniInStart())
        {
            return;
        }

        if (!CheckLastMiniGameCanPlayAnim())
        {
            return;
        }

        // Reached only on a run where every check passed; spin ends are handled from now on.
        m_StartCheckFinsh = true;

        // With fewer than two special wins, a reward pass is queued unless the end of free spins
        // is being handled. With two or more, the display waits for the next SpinEnd.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpeWinNum < 2 )
        {
            if (CheckIsEndFreeSpin(false))
            {
            }
            else
            {
                m_IsCanSendFinsh = true;
            }
        }
    }

    bool CheckIsFinshLastMiniGame()
    {
        // A positive V_PlayMiniGameGetSpc, meaning specials won in the minigame, is consumed and
        // the chain continues.
        if (m_ControlMgr.m_DBMgr.m_RedoubleDB.V_PlayMiniGameGetSpc > 0)
        {
            m_ControlMgr.m_DBMgr.m_RedoubleDB.V_PlayMiniGameGetSpc = 0;
            return true;
        }
        // A pending minigame shows an error alert whose callback enters the minigame, and the
        // reward style is upgraded to include the special: noReward becomes SpecialReward, and any
        // other style becomes goldAndSpecial.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IsLeftMiniGame)
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.errInfo, "20002", this.gameObject, "CloseMiniGame", true);
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle == EM_RewardStyle.noReward)
            {
                m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle = EM_RewardStyle.SpecialReward;
            }
            else
            {
                m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle = EM_RewardStyle.goldAndSpecial;
            }

            if (m_NoSpecShow)
            {
                m_NoSpecShow = false;
            }
            return false;
        }

        return true;
    }

    bool CheckLastMiniGameCanPlayAnim()
    {
        // Settles the minigame reward. A zero total sends the pickWin notice; a non-zero total is
        // stored in V_GetScoreNumTemp, clears V_IfDoubleGame, may resume auto spin and sends the
        // pickLoss notice. The total is then reset to 0.
        int _allGetScore = m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetAllReward;

        if (_allGetScore != 0)
        {
            m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetScoreNumTemp = _allGetScore;
        }

        if (_allGetScore == 0)
        {
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EndDiaMondNOtice, (int)EM_MiniGameEndType.pickWin, null);
        }
        else
        {
            m_ControlMgr.m_DBMgr.m_slotsDB.V_IfDoubleGame = false;
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_AutoSpinNum > 0 && m_ControlMgr.m_DBMgr.m_slotsDB.V_TurntableScattarResult == (int)EM_TurntableToSlots.resultA)
            {
                MyGameConsole.StartAutoSpin();
            }
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EndDiaMondNOtice, (int)EM_MiniGameEndType.pickLoss, null);
        }

        m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetAllReward = 0;

        // With free spins remaining, no coins are added and no big win alert is shown here.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0)
        {
            return true;
        }
        else
        {
            // Example: returning with 5000 at cost 100 and no free spins shows the surperWin alert
            // and stops the chain. If its callback is CheckSpecInStart (no pre-effect), the next
            // run sees a total of 0, sends pickWin, gets false from IsPlayWinRewardAnim because
            // m_IsShowWinAnim is set, and adds the 5000 still held in V_GetScoreNumTemp.
            bool _isPlayAnim = IsPlayWinRewardAnim(_allGetScore, "CheckSpecInStart", 1);
            if (_isPlayAnim)
            {
                if (m_NoSpecShow)
                {
                    m_NoSpecShow = false;
                }
                return false;
            }
            else
            {
                MyGameConsole.AddCoins(m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetScoreNumTemp);
            }
        }

        return true;
    }

    /// <summary>
    /// 检查是否有特殊规则显示
    /// </summary>
    /// <returns><c>true</c>, if is special rule need show was checked, <c>false</c> otherwise.</returns>
    bool CheckIsSpecRuleNeedShow()
    {
        // While a special rule image is set and either tip setting is 1, the rule alert shows and
        // the chain restarts from its callback.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SpecShowImg != string.Empty)
        {
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NewNoviceTips == 1
                    || m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_11 == 1)
            {

                if (m_NoSpecShowOnece)
                {
                    m_NoSpecShowOnece = false;
                }

                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.SpecRuleShow, string.Empty, this.gameObject, "CheckSpecInStart", true);
                return false;
            }
        }

        // First run with both tip settings at 0 sets V_NewIfNoviceTips_11 to 1.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NewNoviceTips == 0 && m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_11 == 0)
        {
            m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_11 = 1;
        }

        // Raises m_NoSpecShow only on the first run that reaches this point, and only if the rule
        // alert never showed before it.
        if (m_NoSpecShowOnece)
        {
            m_NoSpecShowOnece = false;
            m_NoSpecShow = true;
        }

        return true;
    }

    bool CheckIsDoubleJackPot()
    {
        // Applies only when double-jackpot icons exist and none is selected (-1).
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DoubleJackPotIconList.Count > 0 && m_ControlMgr.m_DBMgr.m_slotsDB.V_SelectedDoubleJackPot == -1)
        {
            // Bonus type "1" selects jackpot 0 and restarts the chain directly. It returns false
            // so this run does not repeat the checks the nested run has already done.
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_AllJackPotBonusType == "1")
            {
                m_ControlMgr.m_DBMgr.m_slotsDB.V_SelectedDoubleJackPot = 0;
                CheckSpecInStart();
            }
            else
            {
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.DoubleJackPot, string.Empty, this.gameObject, "CheckSpecInStart", true);
            }

            if (m_NoSpecShow)
            {
                m_NoSpecShow = false;
            }

            return false;
        }
        return true;
    }

    bool CheckIsHighRoller()
    {
        // High roller missions (isNew 4) show their alert once per component and only while
        // HighRollerOnce is false.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.isNew == 4 && !m_ControlMgr.m_DBMgr.m_slotsDB.HighRollerOnce)
        {
            if (m_OnceHigh)
            {
                m_OnceHigh = false;
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.HighRoller, string.Empty, this.gameObject, "CheckSpecInStart", true);
                m_NoSpecShow = false;
                return false;
            }
        }

        return true;
    }

    bool CheckIsJackPotBet()
    {
        // BetOld runs on every startup run until the mission's jackpot bets have been added.
        if (m_OnceCheckIsJackPotBet)
        {
            m_ControlMgr.m_DBMgr.m_LvDB.BetOld();
        }

        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.JackpotBet.Count > 0 && m_OnceCheckIsJackPotBet)
        {
            m_OnceCheckIsJackPotBet = false;
            foreach (var item in m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.JackpotBet)
            {          
                m_ControlMgr.m_DBMgr.m_LvDB.AddBet(item);
            }

            // The jackpot bet alert is skipped for isNew 4 and 6, for missions with free time and
            // for respin missions; the bets are still added.
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.isNew != 4 && m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.isNew != 6 &&
                m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.FreeTime <= 0 && !m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.IfRespin)
            {
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.JackPotBet, string.Empty, this.gameObject, "CheckSpecInStart", true);
                if (m_NoSpecShow)
                {
                    m_NoSpecShow = false;
                }
                return false;
            }
        }
        return true;
    }

    bool CheckIsStandWildInStart()
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_StartStandWildPos != string.Empty)
        {
            // V_StandWildPos holds the start position only during the animation call and is
            // emptied after it, so CheckStandIconNeedPlay does not replay it at a spin end.
            m_ControlMgr.m_DBMgr.m_slotsDB.V_StandWildPos = m_ControlMgr.m_DBMgr.m_slotsDB.V_StartStandWildPos;
            this.SlotsReward.F_PlayStandWildAnim(this.gameObject, "CheckSpecInStart");
            m_ControlMgr.m_DBMgr.m_slotsDB.V_StandWildPos = string.Empty;

            if (m_NoSpecShow)
            {
                m_NoSpecShow = false;
            }
            return false;
        }

        return true;
    }

    bool CheckIsFreeSpinAniInStart()
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.IfFreeSel)
        {
            // V_IsSellectFreeSpin is set and then immediately tested and cleared, so the selection
            // alert shows whenever IfFreeSel is set. Clearing IfFreeSel makes it a one-time alert.
            m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.IfFreeSel = false;
            m_ControlMgr.m_DBMgr.m_slotsDB.V_IsSellectFreeSpin = true;
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IsSellectFreeSpin)
            {
                m_ControlMgr.m_DBMgr.m_slotsDB.V_IsSellectFreeSpin = false;
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.SelectFreeSpin, string.Empty, this.gameObject, "CheckSelectFreeSpinInStart", true);

                if (m_NoSpecShow)
                {
                    m_NoSpecShow = false;
                }
                return false;
            }
            return true;
        }
        return true;
    }

    void CheckSelectFreeSpinInStart()
    {
        // Callback of the startup free spin selection alert; it restarts the chain.
        CheckSpecInStart();
    }

    /// <summary>
    /// 检查是否播放将图标变成mash的动画
    /// </summary>
    /// <returns><c>true</c>, if change icon to wild was checked, <c>false</c> otherwise.</returns>
    bool CheckChangeIconToWild()
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IsNeedChangeWild)
        {
            // IconToWildOnce is public, so code outside this class can also set or clear the guard
            // that PlayEndChangeAnim checks.
            IconToWildOnce = true;
            SlotsReward.F_StartChangeWildAnim(this.gameObject, "PlayEndChangeAnim");
            return true;
        }
        else
        {
            return false;
        }
    }

    void PlayEndChangeAnim()
    {
        // Acts only while the guard is set, so only the first completion reruns the pass.
        if (IconToWildOnce)
        {
            IconToWildOnce = false;
            SpinEndShowWinRule();
        }
    }

    bool CheckChangeIconToWild2()
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IsNeedChangeWild2)
        {
            // Second icon-to-wild animation, used in the turntable and diamond part of
            // CheckSpecEvent.
            m_IconToWildOnce2 = true;
            SlotsReward.F_CreateIconWildMain(this.gameObject, "PlayEndChangeAnim2");
            return true;
        }
        else
        {
            return false;
        }
    }

    void PlayEndChangeAnim2()
    {
        if (m_IconToWildOnce2)
        {
            m_IconToWildOnce2 = false;
            SpinEndShowWinRule();
        }
    }

    bool CheckBigRankWild()
    {
        // Big rank wild animation, guarded by m_BigRankWild until PlayEndBigRankWild runs.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IsNeedBigRankWild)
        {
            m_BigRankWild = true;
            SlotsReward.F_CreateBigRankWildMain(this.gameObject, "PlayEndBigRankWild");
            return true;
        }
        else
        {
            return false;
        }
    }

    void PlayEndBigRankWild()
    {
        if (m_BigRankWild)
        {
            m_BigRankWild = false;
            SpinEndShowWinRule();
        }
    }

    void ShowBlockIcon()
    {
        // Not part of the chain: it starts after the line setup, and its animation has no
        // callback.
        EM_IconBlockType _type = m_ControlMgr.m_DBMgr.m_slotsDB.V_IconBlock;
        if (_type != EM_IconBlockType.rien)
        {
            SlotsReward.F_StartBlockIconAnim(_type);
        }
    }

    bool BigIconAdminPlay()
    {
        // A type other than rien starts the big icon animation; its callback is MoviePlayEnd,
        // which reruns the pass.
        EM_BigAdminType _type = m_ControlMgr.m_DBMgr.m_slotsDB.V_BigIconAdminType;
        if (_type != EM_BigAdminType.rien)
        {
            m_BigIconAdminOnce = true;
            SlotsReward.F_StartBigIconAnim(_type, this.gameObject, "MoviePlayEnd");
            return true;
        }
        return false;
    }

    void BigIconAdminEnd()
    {
        // Reruns the pass only while m_BigIconAdminOnce is set.
        if (m_BigIconAdminOnce)
        {
            m_BigIconAdminOnce = false;
            SpinEndShowWinRule();
        }
    }

    /// <summary>
    /// 收集影片
    /// </summary>
    /// <returns><c>true</c>, if movie play was checked, <c>false</c> otherwise.</returns>
    bool CheckMovieNeedPlay()
    {
        // The combination movie's callback, MoviePlayEnd, reruns the pass.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCombMovie)
        {
            SlotsReward.F_StartMoviePlay(this.gameObject, "MoviePlayEnd");
            return true;
        }

        return false;
    }

    void MoviePlayEnd()
    {
        SpinEndShowWinRule();
    }

    bool CheckStandIconNeedPlay()
    {
        // Plays when a stand-wild position is set for this spin, guarded by m_StandWildOnce.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_StandWildPos != string.Empty)
        {
            m_StandWildOnce = true;
            this.SlotsReward.F_PlayStandWildAnim(this.gameObject, "StandWildPlayFirstEnd");
            return true;
        }

        return false;
    }

    void StandWildPlayFirstEnd()
    {
        if (m_StandWildOnce)
        {
            m_StandWildOnce = false;
            SpinEndShowWinRule();
        }
    }

    bool CheckJackPotPlay()
    {
        // The jackpot flag is cleared after the animation starts; JackPotEnd stops the win sound
        // for winning spins and reruns the pass.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_JackPotValue)
        {
            m_JackPotOnce = true;
            SlotsReward.F_PlayJackPot(this.gameObject, "JackPotEnd");
            m_ControlMgr.m_DBMgr.m_slotsDB.V_JackPotValue = false;
            return true;
        }

        return false;
    }

    void JackPotEnd()
    {
        if (m_JackPotOnce)
        {
            m_JackPotOnce = false;
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.noReward)
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StopWinSound, null, null);
            }
            SpinEndShowWinRule();
        }
    }

    bool CheckDragonsPlay()
    {
        // Same pattern as the jackpot: the dragons flag is cleared after the animation starts, and
        // DragonsEnd resumes the chain.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DragonsValue)
        {
            m_DragonsOnce = true;
            SlotsReward.F_PlayDragons(this.gameObject, "DragonsEnd");
            m_ControlMgr.m_DBMgr.m_slotsDB.V_DragonsValue = false;
            return true;
        }

        return false;
    }

    void DragonsEnd()
    {
        if (m_DragonsOnce)
        {
            m_DragonsOnce = false;
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.noReward)
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StopWinSound, null, null);
            }
            SpinEndShowWinRule();
        }
    }

    bool CheckRespinPlay()
    {
        // A respin mission's first respin takes priority and is consumed.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.IfRespin)
        {
            m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.IfRespin = false;
            m_RespinOnce = true;
            SlotsReward.F_PlayRespin(this.gameObject, "RespinEnd",false);
            return true;
        }
        else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfRespin)
        {
            // When no respins are left, the per-spin flag is cleared, the count set to -1 so this
            // zero check does not repeat, and the respin state cleaned. It returns false so the
            // chain goes on without an animation.
            if(m_ControlMgr.m_DBMgr.m_slotsDB.V_RespinNum == 0)
            {
                m_ControlMgr.m_DBMgr.m_slotsDB.V_IfRespin = false;

                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.noReward)
                {
                    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StopWinSound, null, null);
                }
                m_ControlMgr.m_DBMgr.m_slotsDB.V_RespinNum = -1;
                SlotsReward.CleanAllRespin();
                return false;

            }
            else
            {
                m_RespinOnce = true;
                m_ControlMgr.m_DBMgr.m_slotsDB.V_IfRespin = false;
                SlotsReward.F_PlayRespin(this.gameObject, "RespinEnd",true);
                return true;
            }

        }

        return false;
    }

    void RespinEnd()
    {
        // After the animation, a count of 0 gets the same -1 and cleanup as in CheckRespinPlay.
        if (m_RespinOnce)
        {
            m_RespinOnce = false;
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.noReward)
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StopWinSound, null, null);
            }
            SpinEndShowWinRule();

            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RespinNum == 0)
            {
                m_ControlMgr.m_DBMgr.m_slotsDB.V_RespinNum = -1;
                SlotsReward.CleanAllRespin();
            }
        }
    }

    bool CheckCollectMis()
    {
        // Dropped collect mission alert, consumed before showing; CheckCollectMisEnd reruns the
        // pass.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfDropCollect)
        {
            m_ControlMgr.m_DBMgr.m_slotsDB.V_IfDropCollect = false;
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.DropCollectMis, string.Empty, this.gameObject, "CheckCollectMisEnd", true);
            return true;
        }
        return false;
    }

    void CheckCollectMisEnd()
    {
        SpinEndShowWinRule();
    }

    /// <summary>
    /// 收集任务奖励
    /// </summary>
    /// <returns><c>true</c>, if collect mis bonus was checked, <c>false</c> otherwise.</returns>
    bool CheckCollectMisBonus()
    {
        // Collect mission bonus alert, consumed before showing; CheckCollectMisBonusEnd reruns the
        // pass.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfCollectMissionBonus)
        {
            m_ControlMgr.m_DBMgr.m_slotsDB.V_IfCollectMissionBonus = false;
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.CollectMission, string.Empty, this.gameObject, "CheckCollectMisBonusEnd", true);
            return true;
        }

        return false;
    }

    void CheckCollectMisBonusEnd()
    {
        SpinEndShowWinRule();
    }

    bool CheckSendCoin()
    {
        // Free coin alert, consumed before showing; SendCoinEnd reruns the pass.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SendCoinWithoutBuy)
        {
            m_ControlMgr.m_DBMgr.m_slotsDB.V_SendCoinWithoutBuy = false;
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.SendCoin, string.Empty, this.gameObject, "SendCoinEnd", true);
            return true;
        }
        return false;
    }

    void SendCoinEnd()
    {
        SpinEndShowWinRule();
    }

    /// <summary>
    /// amazon升级获得隙缝ui
    /// </summary>
    /// <returns><c>true</c>, if add prop was checked, <c>false</c> otherwise.</returns>
    bool CheckAddProp()
    {
        // Only for the Amazon platform type; the flag is consumed before the alert.
        if (m_ControlMgr.PlatformType == EM_PlatformType.Amazon)
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfStartAddProp)
            {
                m_ControlMgr.m_DBMgr.m_slotsDB.V_IfStartAddProp = false;
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.AddProp, string.Empty, this.gameObject, "AddPropEnd", true);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 移动bar柠檬bonus
    /// </summary>
    /// <returns></returns>
    bool CheckTimeBarBonus()
    {
        // Shown while the time bar total is non-zero. The callback is SpinEndShowWinRule itself.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_TimeBarBonusAll != 0)
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.TimeBarBonus, string.Empty, this.gameObject, "SpinEndShowWinRule", true);
            return true;
        }

        return false;
    }

    bool CheckDailyBarBonus()
    {
        // Same as the time bar bonus, for the daily bar total.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DailyBarBonusAll != 0)
        {
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.DailyBarBonus, string.Empty, this.gameObject, "SpinEndShowWinRule", true);
            return true;
        }

        return false;
    }

    void AddPropEnd()
    {
        SpinEndShowWinRule();
    }

    bool CheckHotSymbolPlay()
    {
        // Needs both a hot symbol string and its once-flag. The flag is cleared after the
        // animation starts, and HotSymbolEnd resumes the chain.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_HotSymbol != string.Empty)
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfHotSymbolOnce)
            {
                m_HotSymbolOnce = true;
                SlotsReward.F_PlayHotSymbol(this.gameObject, "HotSymbolEnd");
                m_ControlMgr.m_DBMgr.m_slotsDB.V_IfHotSymbolOnce = false;
                return true;
            }
            else
            {
                return false;
            }
        }
        {
            return false;
        }
    }

    void HotSymbolEnd()
    {
        if (m_HotSymbolOnce)
        {
            m_HotSymbolOnce = false;
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.noReward)
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StopWinSound, null, null);
            }
            SpinEndShowWinRule();
        }
    }

    bool CheckPositionBonus()
    {
        // Position bonus; same pattern as the hot symbol check, ending in PositionBonusEnd.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_PositionBonus != string.Empty)
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfPositionBonusOnce)
            {
                m_PositionBonusOnce = true;
                SlotsReward.F_PlayPositionBonus(this.gameObject, "PositionBonusEnd");
                m_ControlMgr.m_DBMgr.m_slotsDB.V_IfPositionBonusOnce = false;
                return true;
            }

            return false;
        }
        return false;
    }

    void PositionBonusEnd()
    {
        if (m_PositionBonusOnce)
        {
            m_PositionBonusOnce = false;
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.noReward)
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StopWinSound, null, null);
            }
            SpinEndShowWinRule();
        }
    }

    bool CheckCompassWildPlay()
    {
        // Compass wild; same pattern, ending in CompassWildEnd.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_CompassWild != string.Empty)
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfCompassWild)
            {
                m_CompassWildOnce = true;
                SlotsReward.F_PlayCompassWild(this.gameObject, "CompassWildEnd");
                m_ControlMgr.m_DBMgr.m_slotsDB.V_IfCompassWild = false;
                return true;
            }

            return false;
        }
        return false;
    }

    void CompassWildEnd()
    {
        if (m_CompassWildOnce)
        {
            m_CompassWildOnce = false;
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.noReward)
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StopWinSound, null, null);
            }
            SpinEndShowWinRule();
        }
    }

    bool CheckNtoNWildPlay()
    {
        // NtoN wild; same pattern, ending in NtoNWildEnd.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NtoNWild != string.Empty)
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfNtoNWild)
            {
                m_NtoNWildOnce = true;
                SlotsReward.F_PlayNtoNWild(this.gameObject, "NtoNWildEnd");
                m_ControlMgr.m_DBMgr.m_slotsDB.V_IfNtoNWild = false;
                return true;
            }

            return false;
        }
        return false;
    }

    void NtoNWildEnd()
    {
        if (m_NtoNWildOnce)
        {
            m_NtoNWildOnce = false;
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.noReward)
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StopWinSound, null, null);
            }
            SpinEndShowWinRule();
        }
    }

    bool CheckRevealPlay()
    {
        // Reveal; same pattern, ending in RevealEnd.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_Reveal != string.Empty)
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfReveal)
            {
                m_RevealOnce = true;
                SlotsReward.F_PlayReveal(this.gameObject, "RevealEnd");
                m_ControlMgr.m_DBMgr.m_slotsDB.V_IfReveal = false;
                return true;
            }

            return false;
        }
        return false;
    }

    void RevealEnd()
    {
        if (m_RevealOnce)
        {
            m_RevealOnce = false;
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.noReward)
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StopWinSound, null, null);
            }
            SpinEndShowWinRule();
        }
    }

    bool CheckWildPropPlay()
    {
        // Wild prop; the flag is cleared after the animation starts, and WildPropEnd resumes the
        // chain.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfWildProp)
        {
            m_WildPropOnce = true;
            SlotsReward.F_PlayWildProp(this.gameObject, "WildPropEnd");
            m_ControlMgr.m_DBMgr.m_slotsDB.V_IfWildProp = false;
            return true;
        }

        return false;
    }

    void WildPropEnd()
    {
        if (m_WildPropOnce)
        {
            m_WildPropOnce = false;
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.noReward)
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StopWinSound, null, null);
            }
            SpinEndShowWinRule();
        }
    }

    bool CheckMiddleBigIconPlay()
    {
        // Middle big icon; this flag is cleared before the animation starts, and MiddleBigIconEnd
        // resumes the chain without stopping the win sound.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_MiddleBigIcon != string.Empty)
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfMiddleBigIcon)
            {
                m_MiddleBigIconOnce = true;
                m_ControlMgr.m_DBMgr.m_slotsDB.V_IfMiddleBigIcon = false;
                SlotsReward.F_PlayMiddleBigIconEff(this.gameObject, "MiddleBigIconEnd");
                return true;
            }

            return false;

        }
        return false;
    }

    void MiddleBigIconEnd()
    {
        if (m_MiddleBigIconOnce)
        {
            m_MiddleBigIconOnce = false;
            SpinEndShowWinRule();
        }
    }

    void CheckFreeFpinAniNeedPlay()
    {
        // Plays the free spin animation once per position string, which is emptied right after.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAniPos != string.Empty)
        {
            SlotsReward.F_PlayFreeSpinAniAnim();
            m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAniPos = string.Empty;
        }
    }

    void FreeSpinAniPlayFirstEnd()
    {
        // Callback of the login bonus alert at the top of CheckSpecEvent; it reruns the pass.
        SpinEndShowWinRule();
    }

    void initMultiWildSoundEff()
    {
        // Clip used by the MultiWildSound event, loaded from the current mission's resource pack.
        string name = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        m_MultiWildSound = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(name, "RandWild");
    }

    void InitGetAudio()
    {
        string name = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;

        // Loads the scatter clip once; the bonus clip is loaded only when V_NoBonus is empty.
        if (m_ScatterAudio == null)
        {
            m_ScatterAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(name, "RandScatter");
        }

        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NoBonus == string.Empty && m_BounsAudio == null)
        {
            m_BounsAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(name, "RandBonus");
        }
    }

    void StopSoundScattar()
    {
        // Stops the bonus and scatter sources if they are still playing; both stay null until
        // PlayBonusSound or PlayScatterSound runs.
        if (m_BounsSource != null)
        {
            if (m_BounsSource.isPlaying == true)
                m_BounsSource.Stop();
        }

        if (m_ScatterSource != null)
        {
            if (m_ScatterSource.isPlaying == true)
                m_ScatterSource.Stop();
        }
    }

    public void PlayBonusSound()
    {
        // The bonus clip plays only when effects are not set to Close, but the spin sound is
        // stopped in every case.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != (int)SettingDB.EM_SetStyle.Close)
        {
            m_BounsSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_BounsAudio);
        }

        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SpinSound, (int)EM_SpinSoundType.stop, null);
    }

    public void PlayScatterSound()
    {
        // Same as PlayBonusSound, for the scatter clip.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != (int)SettingDB.EM_SetStyle.Close)
        {
            m_ScatterSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_ScatterAudio);
        }
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SpinSound, (int)EM_SpinSoundType.stop, null);
    }
}
