/*
 * Drives the slot machine's bottom control bar. It reacts to the game events registered in Start,
 * switches button colliders and sprites on and off, rolls the shown balance and win toward target
 * values each frame, and plays background and spin audio. A manual spin runs from OnClickSpin
 * through the release handlers to ShortPressSpin, which deducts the bet, sends StartSpin and
 * starts the reel panel; free spins enter through StartFreeSpin instead. When CanSpin arrives the
 * buttons unlock, the balance is re-targeted and, during auto spin, a delay is armed after which
 * Update starts the next spin. Most timed behavior is a bool flag plus an elapsed-time field that
 * Update advances and clears, and these flags are the state shared between the event handlers and
 * the frame loop.
 */
using UnityEngine;

public class GameConsole_pre : ViewBase, EventHandler
{
    /// <summary>
    /// Set when a spin starts in the Close novice-tips mode. The CanSpin handler then adds
    /// V_LastWin on top of the shown balance and arms the m_onSpinOK timer, instead of re-reading
    /// the stored balance.
    /// </summary>
    private bool m_ifNoviceTips = false;
    /// <summary>
    /// Countdown for the novice-tips spin: Update subtracts frame time from m_noviceTipsTime and,
    /// once it drops below zero, asks the slots database for a result and resets the countdown to 4
    /// seconds.
    /// </summary>
    private bool m_noviceTipsStart = false;
    private float m_noviceTipsTime = 4f;
    /// <summary>
    /// Gold per second for the balance roll. Update multiplies it by the frame time, so 500 at 60
    /// frames per second moves about 8 per frame. StartGoldChange and the bonus handlers overwrite
    /// it, and the big-win paths multiply it by 5.
    /// </summary>
    private long m_GoldChangeSpeed = 500;
    /// <summary>
    /// True while Update is rolling m_GoldNum toward m_newGoldNum; cleared when the target is
    /// reached or when a spin snaps the balance to its target.
    /// </summary>
    private bool m_StartChange = false;
    /// <summary>
    /// Seconds the previous win stays on the label after a StartSpin event, before Update clears it
    /// and re-targets the balance.
    /// </summary>
    private float m_WinStayCount = 1;
    /// <summary>
    /// Lock flag for the reel run. ChangeBtnState enables the controls exactly when it is false,
    /// and ShortPressSpin and the bet handlers skip spinning or changing the bet while it is true.
    /// Start sets it, so every control begins disabled until the first CanSpin event clears it.
    /// </summary>
    private bool m_isSpinRoll = false;
    /// <summary>
    /// True while Update counts m_ChangeWinNum up to m_NewWinNum at m_WinChangeSpeed per second.
    /// </summary>
    private bool m_IsWinChange = false;
    private long m_WinChangeSpeed = 400;
    /// <summary>
    /// One-frame trigger set by the free-spin cool timer; Update consumes it and calls
    /// StartFreeSpin.
    /// </summary>
    private bool m_ISCanNextFreeSpin = false;
    /// <summary>
    /// Sprite names for the enabled and disabled look of each button. The spin sprite name also
    /// works as state: OnClickSpinRelease checks for m_CanAutoSpin to tell that a press should end
    /// auto spin.
    /// </summary>
    private string m_CanSpin = "spin";
    private string m_SpinStop = "spinStop";
    private string m_NotSpin = "spinNot";
    private string m_FreeSpinCanSpin = "spinFree";
    private string m_CanAutoSpin = "AutoStop";
    private string m_NotAutoSpin = "AutoSpinNot";
    private string m_CanMaxBet = "MaxBet";
    private string m_NotMaxBet = "MaxBetNot";
    private string m_CanAdd = "add";
    private string m_NotAdd = "addNot";
    private string m_CanMin = "minus";
    private string m_NotMin = "minusNot";
    private string m_CanBuy = "buy_icon";
    private string m_NotBuy = "NotBuyIcon";
    private string m_CanPlayTable = "PlayTable";
    private string m_NotPlayTable = "PlayTableGray";
    /// <summary>
    /// Balance shown on GoldNum. m_newGoldNum is the value it rolls toward, m_ChangeGoldNum the
    /// signed distance of the current roll, and m_ChangeingGold the running value that Update
    /// advances before copying it into m_GoldNum.
    /// </summary>
    private long m_GoldNum = 0;
    private long m_newGoldNum = 0;
    private long m_ChangeGoldNum = 0;
    private long m_ChangeingGold = 0;
    /// <summary>
    /// Direction of the balance roll: true counts up and false counts down. It decides both the
    /// minimum step and the stop test in Update.
    /// </summary>
    private bool m_NewGoldAddNum = false;
    /// <summary>
    /// Win shown on WinNum. m_NewWinNum is the value the win roll ends at, and m_ChangeWinNum the
    /// running value that Update raises toward it.
    /// </summary>
    private long m_winNum = 0;
    private long m_NewWinNum = 0;
    private long m_ChangeWinNum = 0;
    /// <summary>
    /// Set by the StartSpin event so that, once m_WinTimeCount reaches m_WinStayCount seconds, the
    /// old win is cleared and the balance re-targeted.
    /// </summary>
    private bool m_ShowAllWinNum = false;
    private float m_WinTimeCount = 0;
    /// <summary>
    /// Short delay between a CanSpin event with free spins or respins left and the automatic
    /// StartFreeSpin call made from Update.
    /// </summary>
    private bool m_IfFreeSpinCool = false;
    private float m_FreeSpinCoolGo = 0;
    private float m_FreeSpinCoolTime = 0.1f;
    /// <summary>
    /// Delay used by the GoldChangeSpec event: the balance re-target waits m_IfDelayoldNumTime
    /// seconds, then Update runs StartGoldChange and, for a big win, speeds the roll up five times.
    /// </summary>
    private bool m_IfDelayoldNum = false;
    private float m_IfDelayoldNumGo = 0;
    private float m_IfDelayoldNumTime = 0.5f;
    /// <summary>
    /// Wait between auto spins. CanSpin picks m_AutoSpinTime from these values and sets
    /// m_IfAutoSpinGo, and Update counts m_AutoSpinGo up to it. A tiny win with V_TinyWinTime 2
    /// waits 3 seconds, a larger gold win waits 7 seconds, and other results wait 0.2 seconds.
    /// </summary>
    private bool m_IfAutoSpinGo = false;
    private float m_AutoSpinGo = 0;
    private float m_AutoSpinTime = 3f;
    private float m_AutoSpinCoolTime = 0.2f;
    private float m_AutoSpinCoolTimeLong = 7f;
    /// <summary>
    /// Timer after which Update sends AddCoinAnimEnd; the level-up and race-end coin events start
    /// it.
    /// </summary>
    private float m_addCoinAnim = 2f;
    private float m_addCoinAnimCount = 0f;
    private bool m_ifAddCoinAnimStart = false;
    /// <summary>
    /// Clips are loaded in InitScenceSpinEff. Each AudioSource field holds what the sound manager
    /// returned when its looping clip was first played, so later code can change its volume, pause,
    /// stop or replay it.
    /// </summary>
    private AudioClip m_SpinAudio;
    private AudioSource m_SpinSource;
    public AudioClip m_SpinAudioEff;
    public AudioClip m_AutoSpinAudioEff;
    private AudioClip m_PlusBtnAudio;
    private AudioClip m_MinusBtnAudio;
    private AudioClip m_FreeSpinAudio;
    private AudioSource m_FreeSpinSource;
    private AudioClip m_BGSoundAudio;
    private AudioSource m_BGSoundSource;
    private AudioClip m_BGFreeAudio;
    private AudioSource m_BGFreeSource;
    /// <summary>
    /// After a spin starts in Show mode, Update waits m_spiningTime seconds and then asks the slots
    /// database for the result; the wait is frozen while either jackpot flag is set.
    /// </summary>
    private bool m_ifSpining = false;
    private float m_spiningTime = 1f;
    private float m_spiningTimeGo = 0f;
    /// <summary>
    /// Novice-tips step: two seconds after a tip spin has paid out, Update calls
    /// NoviceTipScr.OnSpinOK, as long as the Close mode still holds.
    /// </summary>
    private bool m_onSpinOK = false;
    private float m_onSpinOKTimeGo = 0f;
    private float m_onSpinOKTime = 2f;
    /// <summary>
    /// Four seconds after a DiamondBonus event, Update sends DiamondBonusEnd.
    /// </summary>
    private bool m_IfStartDiaBonus = false;
    private float m_StartDiaBonusTimeGo = 0;
    private float m_StartDiaBonusTime = 4f;
    /// <summary>
    /// Hold detection for the spin button. OnClickSpin starts it and, if the press lasts
    /// m_StartPressSpinTime seconds, Update treats it as a long press that opens the auto-spin
    /// choice.
    /// </summary>
    private bool m_IfStartPressSpin = false;
    private float m_StartPressSpinTimeGo = 0;
    private float m_StartPressSpinTime = 1f;
    /// <summary>
    /// Set when the hold timer fires, so the release logic knows the press was long and nothing
    /// more happens when the finger lifts.
    /// </summary>
    private bool m_IfAutoSpin = false;
    /// <summary>
    /// True while an auto-spin series is running and more spins are due.
    /// </summary>
    private bool m_IfAutoSpinGoing = false;
    /// <summary>
    /// Set by the auto-spin timer and consumed later in the same Update call to start the next
    /// spin.
    /// </summary>
    private bool m_IfStartNextAutoSpin = false;
    /// <summary>
    /// Set when auto spin is stopped mid-spin. The running spin finishes, CanSpin arms a zero wait,
    /// and m_IfAutoSpinLastTimeEnd then makes Update restore the normal button state.
    /// </summary>
    private bool m_IfAutoSpinLastTime = false;
    private bool m_IfAutoSpinLastTimeEnd = false;
    public GameObject BuyEffect;
    /// <summary>
    /// True while the spin button acts as a stop button; pressing it then sends SpinStop.
    /// </summary>
    private bool m_CanStop = false;
    /// <summary>
    /// Set by FreeSpinClickSpinStart so the next spin press during free spins forwards
    /// FreeSpinClickSpin; StartFreeSpin clears it.
    /// </summary>
    private bool m_IfFreeSpinClickSpin = false;
    /// <summary>
    /// One-shot request: the next positive StartGoldChange plays the coin animation and floating
    /// amount, then clears it.
    /// </summary>
    private bool m_IsNeedAddCoinAnim = false;
    /// <summary>
    /// Spin-sound pause timer: Update counts m_DelayPauseGo up to m_DelayPauseAll, lowers the spin
    /// volume two seconds before the end while m_DelayPause3 is set, and pauses the spin sound at
    /// the end. m_DelayPause2 is a separate four-second timer from Start to the background music.
    /// </summary>
    private bool m_DelayPause = false;
    private bool m_DelayPause3 = false;
    private float m_DelayPauseGo = 0.0f;
    private float m_DelayPauseAll = 3.0f;
    private bool m_DelayPause2 = false;
    private float m_DelayPauseGo2 = 0.0f;
    private float m_DelayPauseAll2 = 4.0f;
    /// <summary>
    /// Multiplier on the bet for the money-not-enough check after a spin. With 1, the flag is set
    /// when the remaining balance is below one bet.
    /// </summary>
    public float testSpinS = 1.0f;
    public GameObject NotClickSpinObj;
    /// <summary>
    /// Tutorial hint: while m_StartNotClickSpin is set, NotClickSpinObj is toggled every
    /// m_NotClickSpinAll seconds, and the first spin turns it off.
    /// </summary>
    private bool m_StartNotClickSpin = false;
    private bool m_StartNotClickBool = false;
    private float m_NotClickSpinGo = 0;
    private float m_NotClickSpinAll = 5f;
    public GameObject BackHomenObj;
    /// <summary>
    /// Counts spins while both new-tutorial values are 0. At 3, CanSpin shows BackHomenObj, and the
    /// next spin hides it and restarts the count, so the count cycles 1, 2, 3.
    /// </summary>
    private int m_SpinTimes = 0;
    /// <summary>
    /// Fast-mode toggle; each press flips it and sends FastMode with 1 or 0.
    /// </summary>
    private bool m_ClickFast = false;
    
    
    public GameObject BtnDouble;
    public GameObject noMoneyRed;
    public GameObject ActivityBuyButton;
    public UILabel BetTitle;
    public SlotsWinLineMgr SlotsWinLineMgr;
    public SlotsRewardMgr SlotsRewardMgr;
    /// <summary>
    /// Four reel panels of the same type; StartSpin starts only the one that matches V_SlotPanel.
    /// </summary>
    public Slots_5_3Pre Slots_5_3Pre;
    public Slots_5_3Pre Slots_5_4Pre;
    public Slots_5_3Pre Slots_3_4_5Pre;
    public Slots_5_3Pre Slots_3_3_3Pre;

    public GameObject NoviceTipsActiveObj;
    public NoviceTipsGame_pre NoviceTipsObj;

    
    public PropPanel_pre SlotPropPanel;
    public UILabel PlayLine;
    
    public UILabel GoldNum;
    public UILabel Bet;
    public UILabel TotalBet;
    public UILabel WinNum;
    public BoxCollider SpinBox;
    /// <summary>
    /// Second spin collider kept in step with SpinBox; Start activates its object only when the
    /// phone helper reports IfTouchSpin.
    /// </summary>
    public BoxCollider SpinBox2;
    public  UISprite SpinBG;
    public BoxCollider AddBox;
    public UISprite AddBG;
    public UISprite FastClick;
    public BoxCollider MaxBetBox;
    public UISprite MaxBetBG;
    public UISprite MaxClick;
    public BoxCollider MinBox;
    public UISprite MinBG;
    public BoxCollider BuyBox;
    public UISprite BuyBG;
    public BoxCollider PlayTableBox;
    public UISprite PlayTableBG;
    public ScenceAddCoins_pre AddCoinAnim;
    
    public NoviceTipsGame_pre NoviceTipScr;
    /// <summary>
    /// Highlight sprites for the auto-spin count buttons, shown while the matching button is held.
    /// </summary>
    public UISprite Auto500Pic;
    public UISprite Auto100Pic;
    public UISprite Auto50Pic;
    public UISprite Auto10Pic;
    public UISprite Auto5Pic;
    
    public GameObject AutoSpinPlane;
    public UILabel AutoSpinNum;
    
    /// <summary>
    /// Tweens for the floating "+amount" label; each use resets and re-enables them so the effect
    /// replays from the start.
    /// </summary>
    public TweenAlpha EffPreAlpha;
    public TweenScale EffPreScale;
    public UILabel MoveGoldNum;
    public GameObject GoleNumFather;
    public GameObject BuyEff;
    public GameObject InfoNotice;
    public GameObject Eff;
    public GameObject PropDoubleEff;
    public GameObject PropDoubleFather;
    public GameObject Hand;

    /// <summary>
    /// Awake runs before Start, so in the Close novice-tips mode the tips object is active and
    /// initialized before Start registers events and sets the first button state.
    /// </summary>
    private void Awake()
    {
        // safeUseDB is called ahead of every database read in this class.
        safeUseDB();
        
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Close)
        {
            NoviceTipsActiveObj.SetActive(true);
            NoviceTipsObj.F_Init();
        }
    }
    
    /// <summary>
    /// Registers every event that HandleEventMsg handles, then builds the initial display. The
    /// order matters: ShowAllInfo fills the labels before CheckMaxBetTitle compares Bet.text, and
    /// m_isSpinRoll is set before ChangeBtnState so all controls start locked.
    /// </summary>
    private void Start()
    {
        RegisterEventHandle(EM_GAMEEVENT.CanSpin, this);
        RegisterEventHandle(EM_GAMEEVENT.slotsResultOk, this);
        RegisterEventHandle(EM_GAMEEVENT.slotsInfoChange, this);
        RegisterEventHandle(EM_GAMEEVENT.slotsInfoChangeFirst, this);
        RegisterEventHandle(EM_GAMEEVENT.FreeSpin, this);
        RegisterEventHandle(EM_GAMEEVENT.SpinEnd, this);
        RegisterEventHandle(EM_GAMEEVENT.StartSpin, this);
        RegisterEventHandle(EM_GAMEEVENT.CheckPay, this);
        RegisterEventHandle(EM_GAMEEVENT.EndFreeSpin, this);
        RegisterEventHandle(EM_GAMEEVENT.LevelUpAddCoinAinm, this);
        RegisterEventHandle(EM_GAMEEVENT.RaceEndAddCoinAinm, this);
        RegisterEventHandle(EM_GAMEEVENT.DelayCoinsAdd, this);
        RegisterEventHandle(EM_GAMEEVENT.DiamondBonus, this);
        RegisterEventHandle(EM_GAMEEVENT.GoldChangeSpec, this);
        RegisterEventHandle(EM_GAMEEVENT.StopWinSound, this);
        RegisterEventHandle(EM_GAMEEVENT.PlayTableInfo, this);
        RegisterEventHandle(EM_GAMEEVENT.FreeSpinShowSpin, this);
        RegisterEventHandle(EM_GAMEEVENT.OnlyAddCoinAdmin, this);
        RegisterEventHandle(EM_GAMEEVENT.OnlyAddCoinAdmin2, this);
        RegisterEventHandle(EM_GAMEEVENT.OnlyAddCoinAdminFloat, this);
        RegisterEventHandle(EM_GAMEEVENT.Respin, this);
        RegisterEventHandle(EM_GAMEEVENT.FreeSpinClickSpinStart, this);
        RegisterEventHandle(EM_GAMEEVENT.StopAutoSpinOutSide, this);
        RegisterEventHandle(EM_GAMEEVENT.SpinSound, this);
        RegisterEventHandle(EM_GAMEEVENT.AddCoin, this);
        
        m_GoldNum = m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowPoint - m_ControlMgr.m_DBMgr.m_RedoubleDB.V_PlayMiniGameGet;
        // The pending mini-game gain is zeroed once it has been read, so the subtraction above
        // happens only once.
        if (m_ControlMgr.m_DBMgr.m_RedoubleDB.V_PlayMiniGameGet > 0)
        {
            m_ControlMgr.m_DBMgr.m_RedoubleDB.V_PlayMiniGameGet = 0;
        }
        // The buy effect is shown only when the shop value is the string "1"; ChangeBtnState and
        // the auto-spin methods apply the same test when they hide or show it.
        if (m_ControlMgr.m_DBMgr.m_ShopDB.V_BuyEffect == "1")
        {
            BuyEffect.SetActive(true);
        }
        ShowAllInfo();
        CheckMaxBetTitle();
        m_isSpinRoll = true;
        ChangeBtnState();
        
         InitScenceSpinEff();

        // Starts the four-second timer after which Update calls PlayBGMusicWhenEnterGame.
        m_DelayPause2 = true;
        InitInStart();

        // First entry with the new tutorial unfinished: the _0 value is set to 1 so this branch
        // runs once, the idle-spin hint starts blinking, and tutorial step 5 is tracked once.
        // Later entries track step 10 once instead.
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NewNoviceTips == 0 && m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_0 == 0)
        {
            m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_0 = 1;
            m_StartNotClickSpin = true;
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NewNoviceTips == 0 && m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_5 == 0)
            {
                m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_5 = 1;
                m_ControlMgr.m_PhoneHelper.GetEventTrack("5_FirstMission", "TutorialStepNew", "TutorialNew", 1);
            }

        }
        else
        {
            m_StartNotClickSpin = false;

            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NewNoviceTips == 0 && m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_10 == 0)
            {
                m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_10 = 1;
                m_ControlMgr.m_PhoneHelper.GetEventTrack("10_FirstMission", "TutorialStepNew", "TutorialNew", 1);
            }
        }
        // Touch-spin devices get the second collider; each method that toggles SpinBox applies the
        // same change to SpinBox2.
        if (m_ControlMgr.m_PhoneHelper.IfTouchSpin)
        {
            SpinBox2.gameObject.SetActive(true);
        }
        
    }
    
    /// <summary>
    /// Only sets the running flag. Unlike StartAutoSpin(int), it sets no counter, label or button
    /// state.
    /// </summary>
    public void StartAutoSpin()
    {
        m_IfAutoSpinGoing = true;
    }
    
    
    /// <summary>
    /// Shows result at once, without a roll. Setting m_NewWinNum as well stops the StartSpin
    /// handler, which copies m_NewWinNum into m_winNum, from bringing back an older value.
    /// </summary>
    public void AddCoins(long result)
    {
        Debuger.Log("AddCoins:" + result);
        
      
        m_winNum = result;

        m_NewWinNum = m_winNum;
        ShowWinNum();
    }
    
    /// <summary>
    /// Showing the double-game button needs V_IfDoubleGame and no auto spin running or finishing;
    /// hiding it has no conditions.
    /// </summary>
    private void SetDoubleGameBtn(bool Result)
    {
        if (Result)
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfDoubleGame && !m_IfAutoSpinGoing && !m_IfAutoSpinLastTime)
            {
                BtnDouble.SetActive(Result);
            }    
        }
        else
        {
            BtnDouble.SetActive(Result);
        }
        
    }
    /// <summary>
    /// Clears the level-up, rank and spin-bonus markers so that StartGoldChange() does not subtract
    /// stale bonuses from the target balance, then sets the intro text and the bet lock.
    /// </summary>
    private void InitInStart()
    {
        m_ControlMgr.m_DBMgr.m_LvDB.V_GetLvUpBonue = false;
        m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRankBonus = false;
        m_ControlMgr.m_DBMgr.m_slotsDB.v_SpinBonus.Clear();
        // An OpenRule above 1000 selects string 10290, otherwise string 10282; both take OpenRule
        // as their only format argument.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.OpenRule > 1000)
        {
            PlayLine.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10290), m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.OpenRule.ToString());
        }
        else
        {
            PlayLine.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10282), m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.OpenRule.ToString());
        }

        // Missions whose isNew is 4 or 6 keep the bet buttons locked. ChangeBtnState,
        // ChangeBtnStateAfterPlayTable and ChangeStopAutoSpinState repeat this check after
        // re-enabling buttons, so the lock survives them.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.isNew == 4 || m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.isNew == 6)
        {
            MaxBetBox.enabled = false;
            AddBox.enabled = false;
            MinBox.enabled = false;
            MaxBetBG.spriteName = m_NotMaxBet;
            AddBG.spriteName = m_NotAdd;
            MinBG.spriteName = m_NotMin;
        }
    }
    
    /// <summary>
    /// Extends or starts the spin-sound pause timer. If it is already running the time is added, so
    /// DelaySpin(3) during an 8-second wait gives 11 seconds. Otherwise the spin sound starts,
    /// unless money is short, and the timer runs for tempTime seconds, with the volume drop two
    /// seconds before the end.
    /// </summary>
    public void DelaySpin(int tempTime)
    {
        if (m_DelayPause)
        {
            m_DelayPauseAll += tempTime;
        }
        else
        {
            if (!m_ControlMgr.m_DBMgr.m_slotsDB.V_MoneyNotEnough)
            {
                PlaySpinEff();    
            }
            
            m_DelayPause = true;
            m_DelayPause3 = true;
            m_DelayPauseAll = tempTime;
        }
    }
    
    /// <summary>
    /// Dispatches the events registered in Start. The parameter casts are unchecked, so each event
    /// must carry the types used here, such as an int for SpinSound, a long and a bool for
    /// OnlyAddCoinAdmin, or a string for LevelUpAddCoinAinm; any other type throws
    /// InvalidCastException.
    /// </summary>
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        switch(EventId)
        {
        case EM_GAMEEVENT.slotsInfoChange:
            ShowAllInfo();
            CheckMaxBetTitle();
            break;
        case EM_GAMEEVENT.slotsInfoChangeFirst:
            ShowAllInfo2();
            break;
        // Ends auto spin after the current spin when asked from elsewhere; does nothing if no
        // series is running.
        case EM_GAMEEVENT.StopAutoSpinOutSide:
            if (m_IfAutoSpinGoing)
            {
                
                StopAutoSpin();    
            }
            break;
        case EM_GAMEEVENT.FreeSpinClickSpinStart:
            m_IfFreeSpinClickSpin = true;
            break;
        // Parameter1 is a volume level on a 0 to 10 scale: Update sends 3 for 0.3 and 10 for full
        // volume. It is applied to each loop source that exists.
        case EM_GAMEEVENT.SpinSound:
            if (m_SpinSource != null)
            {
                m_SpinSource.volume = (int)Parameter1/10.0f;
            }
            if (m_BGSoundSource != null)
            {
                m_BGSoundSource.volume = (int)Parameter1/10.0f;
            }
            if (m_BGFreeSource != null)
            {
                m_BGFreeSource.volume = (int)Parameter1/10.0f;
            }
            break;
        // Reels have stopped and the next spin may begin. With free spins or respins left, Close
        // mode unlocks the controls, while Show mode keeps them locked and arms the short cool
        // timer that calls StartFreeSpin. Otherwise the controls unlock and the info notice is
        // shown at most once.
        case EM_GAMEEVENT.CanSpin:
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0)
            {
                if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Close)
                {
                    m_isSpinRoll = false;        
                }
                else
                {
                    m_isSpinRoll = true;
                    m_IfFreeSpinCool = true;//这个东西延迟 是因为直接调用StartFreeSpin会出问题   
                }
                
            }
            else
            {
                // A non-empty V_Respin means respin mode, and only a positive V_RespinNum keeps
                // the automatic chain going.
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_Respin != string.Empty)
                {
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RespinNum > 0)
                    {
                        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Close)
                        {
                            m_isSpinRoll = false;        
                        }
                        else
                        {
                            m_isSpinRoll = true;
                            m_IfFreeSpinCool = true;//这个东西延迟 是因为直接调用StartFreeSpin会出问题   
                        }
                    }
                    else
                    {
                        m_isSpinRoll = false;
                        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Show)
                        {
                            // V_InfoNotice is set to 1 after the first showing, so the notice
                            // appears once for the saved setting.
                            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_InfoNotice == 0)
                            {
                                if (InfoNotice)
                                {
                                    InfoNotice.SetActive(true);    
                                }
                                m_ControlMgr.m_DBMgr.m_SettingDB.V_InfoNotice = 1;
                            }    
                        }
                    }
                }
                else
                {
                    
                    // Under the new tutorial, three spins bring up BackHomenObj; ShortPressSpin
                    // hides it on the next spin.
                    if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NewNoviceTips == 0 && m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_00 == 0)
                    {
                        if (m_SpinTimes >= 3)
                        {
                            BackHomenObj.SetActive(true);
                        }
                    }

                    m_isSpinRoll = false;
                    if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Show)
                    {
                        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_InfoNotice == 0)
                        {
                            if (InfoNotice)
                            {
                                InfoNotice.SetActive(true);    
                            }
                            m_ControlMgr.m_DBMgr.m_SettingDB.V_InfoNotice = 1;
                        }
                    }
                }
                
            }
            // In Close mode after a tip spin, the last win is added on top of the shown balance
            // and the OnSpinOK timer starts; otherwise the target is recomputed from the stored
            // points.
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Close && m_ifNoviceTips)
            {
                m_onSpinOK = true;
                StartGoldChange(m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin);
            }
            else
            {
                StartGoldChange();
            }
            //-----Auto Spin
            if (m_IfAutoSpinGoing || m_IfAutoSpinLastTime)
            {
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IsStartFreeSpin || m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0 || m_ControlMgr.m_DBMgr.m_slotsDB.V_RespinNum > 0)
                {
                    if (!m_isSpinRoll)
                    {
                        SlotPropPanel.InitBox();
                    }
                    ChangeBtnState();
                    if (AutoSpinNum.enabled)
                    {
                        AutoSpinNum.enabled = false;
                    }
                }
                else
                {
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_Respin != string.Empty)
                    {
                        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RespinNum > 0)
                        {
                            if (!m_isSpinRoll)
                            {
                                SlotPropPanel.InitBox();
                            }
                            ChangeBtnState();
                            if (AutoSpinNum.enabled)
                            {
                                AutoSpinNum.enabled = false;
                            }
                        }
                        else
                        {
                            if (m_IfAutoSpinGoing && !AutoSpinNum.enabled)
                            {
                                AutoSpinNum.enabled = true;
                                SpinBox.enabled = true;
                                SpinBox2.enabled = true;
                                SpinBG.spriteName = m_CanAutoSpin;
                            }
                            // Picks the wait before the next auto spin from the size of the gold
                            // win, with the values listed at the m_IfAutoSpinGo field;
                            // V_FirstEndFreeSpin2 and non-gold results use the short 0.2-second
                            // wait.
                            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle == EM_RewardStyle.goldReward ||
                                m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle == EM_RewardStyle.multiGoldReward
                                )
                            {
                                if (!m_ControlMgr.m_DBMgr.m_slotsDB.V_FirstEndFreeSpin2)
                                {
                                    EM_WinRewardAudioStyle AudioStyle = SlotsWinLineMgr.CheckWinRewardNumUseAudio(m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin);
                                    switch(AudioStyle)
                                    {
                                        case EM_WinRewardAudioStyle.tinyWin:
                                            m_AutoSpinTime = m_ControlMgr.m_DBMgr.m_slotsDB.V_TinyWinTime + 1;
                                            break;
                                        default:
                                            m_AutoSpinTime = m_AutoSpinCoolTimeLong;
                                            break;
                                    }
                                    
                                }
                                else
                                {
                                    m_AutoSpinTime = m_AutoSpinCoolTime;
                                }

                                m_IfAutoSpinGo = true;
                            }
                            else
                            {
                                m_AutoSpinTime = m_AutoSpinCoolTime;
                                m_IfAutoSpinGo = true;
                            }
                        } 
                    }
                    else
                    {
                        // Normal result: restores the counter and the auto-stop sprite in case a
                        // free-spin round hid them.
                        if (!AutoSpinNum.enabled)
                        {
                            AutoSpinNum.enabled = true;
                            SpinBox.enabled = true;
                            SpinBox2.enabled = true;
                            SpinBG.spriteName = m_CanAutoSpin;
                        }
                        if (m_IfAutoSpinGoing)
                        {
                            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle == EM_RewardStyle.goldReward ||
                                m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle == EM_RewardStyle.multiGoldReward
                                )
                            {
                                if (!m_ControlMgr.m_DBMgr.m_slotsDB.V_FirstEndFreeSpin2)
                                {
                                    EM_WinRewardAudioStyle AudioStyle = SlotsWinLineMgr.CheckWinRewardNumUseAudio(m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin);
                                    switch(AudioStyle)
                                    {
                                        case EM_WinRewardAudioStyle.tinyWin:
                                            m_AutoSpinTime = m_ControlMgr.m_DBMgr.m_slotsDB.V_TinyWinTime + 1;
                                            break;
                                        default:
                                            m_AutoSpinTime = m_AutoSpinCoolTimeLong;
                                            break;
                                    }
                                    
                                }
                                else
                                {
                                    m_AutoSpinTime = m_AutoSpinCoolTime;
                                }
                                m_IfAutoSpinGo = true;
                            }
                            else
                            {
                                m_AutoSpinTime = m_AutoSpinCoolTime;
                                m_IfAutoSpinGo = true;
                            }
                        }
                        else
                        {
                            // Stopping after a final spin: a zero wait lets Update end auto mode
                            // on the next frame that has elapsed time.
                            if (m_IfAutoSpinLastTime)
                            {
                                m_AutoSpinTime = 0;
                                m_IfAutoSpinGo = true;
                            }    
                        }    
                    }     
                }   
            }
            else
            {
                // Manual path: missions with IfRespin stay locked; otherwise the prop panel boxes
                // are reset before the buttons unlock.
                if (AutoSpinNum.enabled)
                {
                    AutoSpinNum.enabled = false;
                }
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.IfRespin)
                {
                    m_isSpinRoll = true;
                }
                if (!m_isSpinRoll)
                {
                    SlotPropPanel.InitBox();    
                }
                
                
                ChangeBtnState();
            }
            // A nonzero V_GetScoreNumTemp skips the win display once and is reset. Otherwise,
            // unless V_FirstEndFreeSpin2 is set, a big win jumps straight to V_LastWin while the
            // balance rolls five times faster, and a normal win rolls up from zero.
            if (m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetScoreNumTemp == 0)
            {
                if (!m_ControlMgr.m_DBMgr.m_slotsDB.V_FirstEndFreeSpin2)
                {
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.m_BigWinShow)
                    {
                        m_NewWinNum = m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin;
                        if (m_NewWinNum != m_winNum)
                        {
                            m_winNum = m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin;
                            ShowWinNum();    
                        }
                        
                        // A speed of 1000 per second becomes 5000, so the same distance is covered
                        // in a fifth of the time.
                        m_GoldChangeSpeed = m_GoldChangeSpeed * 5;
                    }
                    else
                    {
                        WinNumChange();    
                    }   
                }
            }
            else
            {
                m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetScoreNumTemp = 0;
            }
            
           
            break;
        // Free-spin trigger: starts the free spin at once, re-targets the balance and shows the
        // win the same way CanSpin does, but without the V_GetScoreNumTemp check.
        case EM_GAMEEVENT.FreeSpin:
            StartFreeSpin();
            StartGoldChange();
            if (m_ControlMgr.m_DBMgr.m_slotsDB.m_BigWinShow)
            {
                m_NewWinNum = m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin;
                if (m_NewWinNum != m_winNum)
                {
                    m_winNum = m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin;
                    ShowWinNum();    
                }
                m_GoldChangeSpeed = m_GoldChangeSpeed * 5;
            }
            else
            {
                WinNumChange();    
            }   
            break;
        // Sent by ShortPressSpin and StartFreeSpin. It records whether the spin began with free
        // spins left, starts the spin sound unless money is short or respins remain, and commits
        // the last win to the label while arming the one-second clear.
        case EM_GAMEEVENT.StartSpin:
            if(m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0)
            {
                m_ControlMgr.m_DBMgr.m_slotsDB.V_SpinInFreeSpin = true;
            }
            else
            {
                m_ControlMgr.m_DBMgr.m_slotsDB.V_SpinInFreeSpin = false;
            }
            // During a respin with count left, no spin sound is started here.
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_Respin != string.Empty)
            {
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RespinNum > 0)
                {
                    
                }
                else
                {
                    if (!m_ControlMgr.m_DBMgr.m_slotsDB.V_MoneyNotEnough)
                    {
                        PlaySpinEff();    
                    } 
                }    
            }
            else
            {
                
                if (!m_ControlMgr.m_DBMgr.m_slotsDB.V_MoneyNotEnough)
                {
                    PlaySpinEff();    
                }     
            }
            
            m_ControlMgr.m_DBMgr.m_RedoubleDB.V_IsPlayedMiniGame = false;
            m_ControlMgr.m_DBMgr.m_slotsDB.m_BigWinShow = false;
            // Finishing an unfinished win roll at once stops the label from still counting while
            // the new spin runs.
            m_winNum = m_NewWinNum;
                if (m_IsWinChange)
                {
                    ShowWinNum();
                    m_IsWinChange = false;
                }
            m_ShowAllWinNum = true;
            break;
        // Reels finished: the stop button turns off and the spin-sound pause timer is armed. With
        // V_NoWin "0", a noReward result waits 5 seconds and a reward waits 8, except that a set
        // diamond bar with V_IfGetDiamond true, or a set V_JackPotValue or V_IfReveal, arms
        // nothing. Any other V_NoWin waits 8.
        case EM_GAMEEVENT.SpinEnd:
            if (m_CanStop)
            {
                Debuger.Log("m_CanStop = false");
                m_CanStop = false;
                SpinBox.enabled = false;
                SpinBox2.enabled = false;
                SpinBG.spriteName = m_NotSpin;
            }
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NoWin == "0")
            {
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle != EM_RewardStyle.noReward)
                {
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName != string.Empty)
                    {
                        if (!m_ControlMgr.m_DBMgr.m_slotsDB.V_IfGetDiamond)
                        {
                            m_DelayPause = true;
                            m_DelayPause3 = true;
                            m_DelayPauseGo = 0;
                            m_DelayPauseAll = 8.0f;
                        }

                    }
                    else
                    {
                        if (!m_ControlMgr.m_DBMgr.m_slotsDB.V_JackPotValue)
                        {
                            if (!m_ControlMgr.m_DBMgr.m_slotsDB.V_IfReveal)
                            {
                                m_DelayPause = true;
                                m_DelayPause3 = true;
                                m_DelayPauseGo = 0;
                                m_DelayPauseAll = 8.0f;
                            }
                        }
                    }
                   
                }
                else
                {
                    m_DelayPause = true;
                    m_DelayPause3 = true;
                    m_DelayPauseGo = 0;
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0 || m_ControlMgr.m_DBMgr.m_slotsDB.V_FirstEndFreeSpin)
                    {
                        m_DelayPauseAll = 5.0f;
                    }
                    else
                    {
                        m_DelayPauseAll = 5.0f;
                    }
                }
            }
            else
            {
                m_DelayPause = true;
                m_DelayPause3 = true;
                m_DelayPauseGo = 0;
                m_DelayPauseAll = 8.0f;
            }
            break;
        // The result has arrived. If money ran out, auto spin ends at once and the spin sounds
        // stop; otherwise a stoppable spin gets its stop button enabled.
        case EM_GAMEEVENT.slotsResultOk:
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NotEnoughMoney)
            {
                MoneyNotEnoughInAutoSpin();
                StopSpinEff();
            }    
            else
            {
                if (m_CanStop)
                {
                    SpinBox.enabled = true;
                    SpinBox2.enabled = true;
                    SpinBG.spriteName = m_SpinStop;    
                }
            }
            break;
        case EM_GAMEEVENT.CheckPay:
            break;
        // Update defers the balance re-target by m_IfDelayoldNumTime seconds, while the win label
        // is updated now.
        case EM_GAMEEVENT.GoldChangeSpec:
            m_IfDelayoldNum = true;
            m_IfDelayoldNumGo = 0;
            if (m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetScoreNumTemp == 0)
            {
                if (m_ControlMgr.m_DBMgr.m_slotsDB.m_BigWinShow)
                {
                    m_NewWinNum = m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin;
                    if (m_NewWinNum != m_winNum)
                    {
                        m_winNum = m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin;
                        ShowWinNum();    
                    }
                }
                else
                {
                    WinNumChange();    
                }    
            }
            break;
        // A Parameter1 of 1 stops the free-spin background and both spin loops.
        case EM_GAMEEVENT.EndFreeSpin:
            
            if ((int)Parameter1 == 1)
            {
                StopFreeSpinBGEff();
                StopSpinEff();
            }
            break;
        // Level-up coins: "0" starts the two-second AddCoinAnimEnd timer and "1" cancels it. The
        // flag is cleared before StartGoldChange, so later StartGoldChange() calls stop
        // subtracting this bonus, and the bonus is then added on top of the shown balance.
        case EM_GAMEEVENT.LevelUpAddCoinAinm:

            if ((string)Parameter1 == "0")
            {
                m_ifAddCoinAnimStart = true;     
            }
            else
            {
                if ((string)Parameter1 == "1")
                {
                    m_ifAddCoinAnimStart = false;
                }
            }
            m_IsNeedAddCoinAnim = true;
            m_ControlMgr.m_DBMgr.m_LvDB.V_GetLvUpBonue = false;
            StartGoldChange(m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpGetBonus);
            
            // Overrides the tier-based speed with half the amount per second, so the roll lasts
            // about two seconds: 10,000 rolls at 5,000 per second.
            m_GoldChangeSpeed = ChangeGoldSpeedByValueFloat2(m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpGetBonus);
            
            WinNumChange2(m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpGetBonus);
            break;
        case EM_GAMEEVENT.RaceEndAddCoinAinm:
            m_IsNeedAddCoinAnim = true;
            
            m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRankBonus = false;
            // Both race fields are strings; long.Parse throws FormatException if either is not a
            // whole number.
            long result = long.Parse(m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo.VipMore) + long.Parse(m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo.Reward);    
            StartGoldChange(result);
            m_GoldChangeSpeed = ChangeGoldSpeedByValueFloat2(result);
            
            m_ifAddCoinAnimStart = true;
            WinNumChange2(result);
            break;
        // Parameter1 is the coin amount as a long and Parameter2 a bool; false also plays the coin
        // animation and rolls the win label up to the amount.
        case EM_GAMEEVENT.OnlyAddCoinAdmin:
            if (!(bool)Parameter2)
            {
                m_IsNeedAddCoinAnim = true;
                WinNumChange2((long)Parameter1);
            }
            StartGoldChange((long)Parameter1);
            m_GoldChangeSpeed = ChangeGoldSpeedByValueFloat2((long)Parameter1);
            break;
        case EM_GAMEEVENT.OnlyAddCoinAdmin2:
            m_IsNeedAddCoinAnim = true;
            StartGoldChange((long)Parameter1);
            m_GoldChangeSpeed = ChangeGoldSpeedByValueFloat2((long)Parameter1);
            if (!(bool)Parameter2)
            {
                WinNumChange2((long)Parameter1);     
            }
            break;
        // Plays the floating amount here, with Parameter2 choosing the F_StartPlay argument, and
        // clears m_IsNeedAddCoinAnim so that StartGoldChange does not play it a second time.
        case EM_GAMEEVENT.OnlyAddCoinAdminFloat:
            
            m_IsNeedAddCoinAnim = false;
            
            if ((int)Parameter2 == 0)
            {
                AddCoinAnim.F_StartPlay(false);
            }
            else
            {
                AddCoinAnim.F_StartPlay(true);    
            }
            EffPreAlpha.Reset();
            EffPreAlpha.enabled = true;
            
            EffPreScale.Reset();
            EffPreScale.enabled = true;
            
            MoveGoldNum.text = "+" + ((long)Parameter1).ToString("n0");
            GoleNumFather.SetActive(true); 

            StartGoldChange((long)Parameter1);
            m_GoldChangeSpeed = ChangeGoldSpeedByValueFloat2((long)Parameter1);
            WinNumChange2((long)Parameter1);
            break;
        case EM_GAMEEVENT.Respin:
            if ((int) Parameter1 == 1)
            {
                StopSpinEff();
            }
            break;
        // Sets both rolls to cover their full amount in about ten seconds: a 50,000 balance change
        // moves 5,000 per second.
        case EM_GAMEEVENT.DelayCoinsAdd:
            m_GoldChangeSpeed = m_ChangeGoldNum / 10;
            m_WinChangeSpeed = m_NewWinNum / 10;
            break;
        // Diamond bonus coins from V_IconColl, with the four-second DiamondBonusEnd timer started
        // alongside.
        case EM_GAMEEVENT.DiamondBonus:
            
            m_IsNeedAddCoinAnim = true;
            m_IfStartDiaBonus = true;
            StartGoldChange(m_ControlMgr.m_DBMgr.m_slotsDB.V_IconColl);
            
            m_GoldChangeSpeed = ChangeGoldSpeedByValueFloat2(m_ControlMgr.m_DBMgr.m_slotsDB.V_IconColl);
            
            WinNumChange2(m_ControlMgr.m_DBMgr.m_slotsDB.V_IconColl);
            
            break;
        // Same as AddCoins: sets the win label directly, without rolling.
        case EM_GAMEEVENT.AddCoin:
            m_winNum = (long)Parameter1;

            m_NewWinNum = m_winNum;
            ShowWinNum();
            break;
        case EM_GAMEEVENT.StopWinSound:
            if (m_SpinSource != null)
            {
                m_SpinSource.Stop();    
            }
            
            break;
        case EM_GAMEEVENT.PlayTableInfo:
            if (((bool) Parameter1))
            {
                ChangeBtnStateAfterPlayTable(true);    
            }
            else
            {
                ChangeBtnStateAfterPlayTable(false);    
            }
            break;
        // Free spins waiting for a press: true enables the spin button with the free-spin sprite,
        // false disables it.
        case EM_GAMEEVENT.FreeSpinShowSpin:
            if (((bool) Parameter1))
            {
                SpinBox.enabled = true;
                SpinBox2.enabled = true;
                SpinBG.spriteName = m_FreeSpinCanSpin;
            }
            else
            {
                SpinBox.enabled = false;
                SpinBox2.enabled = false;
                SpinBG.spriteName = m_NotSpin;
            }
            break;
        }
    }
    /// <summary>
    /// Per-frame polling and timers. Several steps hand off through flags that are read later in
    /// the same call, such as the auto-spin timer setting m_IfStartNextAutoSpin and the free-spin
    /// cool setting m_ISCanNextFreeSpin, so moving a block changes whether the follow-up runs this
    /// frame or the next.
    /// </summary>
    private void Update()
    {

        // Polled each frame: the activity buy button follows the shop's extra value.
        if (m_ControlMgr.m_DBMgr.m_ShopDB.V_ShopInfoExtra != 0)
        {
            ActivityBuyButton.SetActive(true);
        }
        else
        {
            ActivityBuyButton.SetActive(false);
        }
        
        // Shows the low-money warning while the shown balance is under five bets; with a bet of
        // 200 it appears below 1,000.
        if (m_GoldNum < m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost * 5)
        {
            noMoneyRed.SetActive(true);
        }
        else
        {
           noMoneyRed.SetActive(false);
        }
        
        if (m_IfDelayoldNum)
        {
            m_IfDelayoldNumGo += Time.deltaTime;
            if (m_IfDelayoldNumGo >= m_IfDelayoldNumTime)
            {
                m_IfDelayoldNum = false;
                m_IfDelayoldNumGo = 0;
                StartGoldChange();
                if (m_ControlMgr.m_DBMgr.m_slotsDB.m_BigWinShow)
                {
                    m_GoldChangeSpeed = m_GoldChangeSpeed * 5;
                }
            }
        }

        if (m_StartNotClickSpin)
        {
            m_NotClickSpinGo += Time.deltaTime;
            if (m_NotClickSpinGo >= m_NotClickSpinAll)
            {
                m_NotClickSpinGo = 0;
                m_StartNotClickBool = !m_StartNotClickBool;
                if (m_StartNotClickBool)
                {
                    NotClickSpinObj.SetActive(true);        
                }
                else
                {
                    NotClickSpinObj.SetActive(false);    
                }
            }    
        }

        // With m_DelayPauseAll at 8: after 6 seconds the spin volume drops to 0.3 through
        // SpinSound 3, and after 8 it returns to full and the spin loop pauses.
        if (m_DelayPause)
        {
            m_DelayPauseGo += Time.deltaTime;
            if (m_DelayPause3)
            {
                if (m_DelayPauseGo > (m_DelayPauseAll-2.0f))
                {
                    m_DelayPause3 = false;
                    
                    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SpinSound, 3);
                }
            }
            if (m_DelayPauseGo > m_DelayPauseAll)
            {
                m_DelayPauseGo = 0;
                m_DelayPause = false;
                m_DelayPause3 = false;
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SpinSound, 10);
                PauseSpinEff();
            }
        }
        if (m_DelayPause2)
        {
            m_DelayPauseGo2 += Time.deltaTime;
            if (m_DelayPauseGo2 > m_DelayPauseAll2)
            {
                m_DelayPauseGo2 = 0;
                m_DelayPause2 = false;
                PlayBGMusicWhenEnterGame();
            }
        }
        
        if (m_IfAutoSpinGo)
        {
            m_AutoSpinGo += Time.deltaTime;
            if (m_AutoSpinGo > m_AutoSpinTime)
            {
                m_AutoSpinGo = 0;
                m_IfAutoSpinGo = false;
                // GameObject.Find searches the scene by name on each call; the jackpot bar's
                // collected sprite is cleared only if that object exists.
                if (GameObject.Find("OnceJackpotBarObj"))
                {
                    GameObject.Find("OnceJackpotBarObj").GetComponent<OnceJackPotBar_pre>().CleanCollectSprite();
                }
                
                // If the series ended during the wait, the last-time flag becomes the end flag,
                // which is handled further down in this same call.
                if (m_IfAutoSpinGoing)
                {
                    m_IfStartNextAutoSpin = true;
                }
                else
                {
                    if (m_IfAutoSpinLastTime)
                    {
                        m_IfAutoSpinLastTime = false;
                        m_IfAutoSpinLastTimeEnd = true;
                    }
                }
            }
        }
        if (m_IfFreeSpinCool)
        {
            m_FreeSpinCoolGo += Time.deltaTime;
            if (m_FreeSpinCoolGo > m_FreeSpinCoolTime)
            {
                m_IfFreeSpinCool = false;
                m_FreeSpinCoolGo = 0;
                m_ISCanNextFreeSpin = true;
            }
        }
        // Restores the normal buttons once the final auto spin has settled.
        if (m_IfAutoSpinLastTimeEnd)
        {
            m_IfAutoSpinLastTimeEnd = false;
            ChangeStopAutoSpinState();
        }
        
        // Starts the next spin only while the series is still running.
        if (m_IfStartNextAutoSpin)
        {
            m_IfStartNextAutoSpin = false;
            if (m_IfAutoSpinGoing)
            {
                StartNextAutoSpin();    
            }
        }
        
        // A press held for one second is marked long and the release logic runs now, opening the
        // auto-spin panel. The real release then finds m_IfStartPressSpin cleared and does
        // nothing.
        if (m_IfStartPressSpin)
        {
            m_StartPressSpinTimeGo += Time.deltaTime;
            if (m_StartPressSpinTimeGo >= m_StartPressSpinTime)
            {
                m_StartPressSpinTimeGo = 0;
                m_IfAutoSpin = true;
                
                OnClickSpinRelease();
            }
        }
        
        if (m_IfStartDiaBonus)
        {
            m_StartDiaBonusTimeGo += Time.deltaTime;
            if (m_StartDiaBonusTimeGo > m_StartDiaBonusTime)
            {
                m_StartDiaBonusTimeGo = 0;
                m_IfStartDiaBonus = false;
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.DiamondBonusEnd, null);
            }
        }
        if (m_noviceTipsStart)
        {
            m_noviceTipsTime -= Time.deltaTime;
            if (m_noviceTipsTime < 0.0f)
            {
                m_noviceTipsStart = false;
                m_noviceTipsTime = 4f;
                m_ControlMgr.m_DBMgr.m_slotsDB.F_RandFromServer();    
            }
            
        }
        
        if (m_onSpinOK)
        {
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Close)
            {
                m_onSpinOKTimeGo += Time.deltaTime;
                if (m_onSpinOKTimeGo > m_onSpinOKTime)
                {
                    m_onSpinOK = false;
                    m_onSpinOKTimeGo = 0;
                    NoviceTipScr.OnSpinOK();
                }
            }
        }
        // Frozen while a jackpot is playing or collecting, so the result request waits for both to
        // finish.
        if (m_ifSpining)
        {
            if(!m_ControlMgr.m_DBMgr.m_slotsDB.allJackPotPlaying)
            {
                if(!m_ControlMgr.m_DBMgr.m_slotsDB.jackPotCollectFlag)
                {
                    m_spiningTimeGo += Time.deltaTime;
                    if (m_spiningTimeGo > m_spiningTime)
                    {
                        m_ifSpining = false;
                        m_spiningTimeGo = 0;
                        m_ControlMgr.m_DBMgr.m_slotsDB.F_RandFromServer();    
                    }
                }
            }
        }
        
        
        
        
        // Balance roll. Casting to long drops fractions, so a slow speed could give a zero step;
        // the step is forced to at least 1 up or 1 down per frame. With speed 30 and 0.016-second
        // frames the raw step is 0.48 and becomes 1; with 5000 it is 80. Reaching or passing the
        // target snaps to it and ends the roll.
        if (m_StartChange)
        {
            float tempSpeed = Time.deltaTime * m_GoldChangeSpeed;
            if (m_NewGoldAddNum)
            {
                if (tempSpeed < 1)
                {
                    tempSpeed = 1;
                }
            }
            else if (tempSpeed > -1)
            {
                tempSpeed = -1;
            }
            m_ChangeingGold += (long)tempSpeed;
            m_GoldNum = m_ChangeingGold;
            if (m_NewGoldAddNum)
            {
                if (m_GoldNum >= m_newGoldNum)
                {
                    m_GoldNum = m_newGoldNum;
                    m_StartChange = false;
                }
            }
            else
            {
                if (m_GoldNum <= m_newGoldNum)
                {
                    m_GoldNum = m_newGoldNum;
                    m_StartChange = false;
                }
            }
            ShowGoldChange();
        }

        // Win roll, upward only, with the same minimum step of 1; a zero running value leaves the
        // label empty.
        if (m_IsWinChange)
        {
            float tempSpeed = Time.deltaTime * m_WinChangeSpeed;
            if (tempSpeed < 1)
            {
                tempSpeed = 1;
            }
            m_ChangeWinNum += (long)tempSpeed;
            if (m_ChangeWinNum >= m_NewWinNum)
            {
                m_ChangeWinNum = m_NewWinNum;
                m_IsWinChange = false;
            }
            if (m_ChangeWinNum > 0)
            {
                m_winNum = m_ChangeWinNum;
                WinNum.text = "$"+m_winNum.ToString("n0");
            }
            else
            {
                WinNum.text = string.Empty;
            }
        }
        
        // Starts the free spin requested by the cool timer above, in the same frame that the timer
        // expires.
        if (m_ISCanNextFreeSpin)
        {
            m_ISCanNextFreeSpin = false;
            StartFreeSpin();
        }

        // One second after StartSpin the old win is cleared and the balance is re-targeted from
        // the stored points.
        if (m_ShowAllWinNum)
        {
            m_WinTimeCount += Time.deltaTime;
            if (m_WinTimeCount >= m_WinStayCount)
            {
                m_WinTimeCount = 0;
                m_ShowAllWinNum = false;
                m_winNum = 0L;
                ShowWinNum();
                StartGoldChange();
            }
        }
        
        if (m_ifAddCoinAnimStart)
        {
            m_addCoinAnimCount += Time.deltaTime;
            if (m_addCoinAnimCount >= m_addCoinAnim)
            {
                m_addCoinAnimCount = 0;
                m_ifAddCoinAnimStart = false;
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.AddCoinAnimEnd,null);
            }
        }
    }
    /// <summary>
    /// Hides the floating "+amount" group shown by StartGoldChange and OnlyAddCoinAdminFloat.
    /// </summary>
    private void AlphaEnd()
    {
        GoleNumFather.SetActive(false);
    }
    /// <summary>
    /// Negative balances show as $0; "n0" adds group separators, so 1234567 shows as 1,234,567
    /// under an English culture.
    /// </summary>
    private void ShowGoldChange()
    {
        if (m_GoldNum < 0L)
        {
            GoldNum.text= "$0";
        }
        else
        {
            GoldNum.text = "$" + m_GoldNum.ToString("n0");    
        }
        
    }
    /// <summary>
    /// Sets a new balance target and starts the roll toward it. With Bonus 0 the target comes from
    /// the stored points; with a nonzero Bonus the amount is added to the current shown balance.
    /// Rising balances roll, while falling ones snap unless a roll is already running.
    /// </summary>
    public void StartGoldChange(long Bonus = 0)
    {
        if (Bonus == 0)
        {
            // Stored points of 50,000 with a 5,000 level-up bonus still flagged give a target of
            // 45,000; the level-up event later adds the 5,000 on top with StartGoldChange(5000).
            m_newGoldNum = m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowPoint;
            if (m_ControlMgr.m_DBMgr.m_LvDB.V_GetLvUpBonue)
            {
                m_newGoldNum -= m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpGetBonus;
            }
            if (m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRankBonus)
            {
                long result = long.Parse(m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo.VipMore) + long.Parse(m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo.Reward);
                m_newGoldNum -= result;
            }
            if (m_ControlMgr.m_DBMgr.m_slotsDB.v_SpinBonus.Count > 0 && m_ControlMgr.m_DBMgr.m_slotsDB.V_SpinBonus != string.Empty)
            {
                // Subtracts the first value of v_SpinBonus entry 1 while that list is non-empty
                // and V_SpinBonus is set.
                long bonus = m_ControlMgr.m_DBMgr.m_slotsDB.v_SpinBonus[1][0];
                m_newGoldNum -= bonus;
            }
            m_ChangeGoldNum = m_newGoldNum - m_GoldNum;    
        }
        else
        {
            // A roll still running is finished at once so that bonuses stack: rolling toward 3,000
            // and adding 500 snaps to 3,000 and targets 3,500.
            if (m_StartChange)
            {
                m_GoldNum = m_newGoldNum; 
            }
            
            m_newGoldNum = Bonus + m_GoldNum;
            m_ChangeGoldNum = Bonus;
        }
        
        // A zero change does nothing and leaves any current roll untouched.
        if (m_ChangeGoldNum != 0)
        {
            if (m_ChangeGoldNum > 0)
            {
                m_NewGoldAddNum = true;
                // Rising balances roll at the tier speed from the current shown value.
                m_GoldChangeSpeed = ChangeGoldSpeedByValue(m_ChangeGoldNum);
                m_ChangeingGold = m_GoldNum;
                m_StartChange = true;
                if (m_IsNeedAddCoinAnim)
                {
                    m_IsNeedAddCoinAnim = false;
                    AddCoinAnim.F_StartPlay(true);

                    EffPreAlpha.Reset();
                    EffPreAlpha.enabled = true;
                    
                    EffPreScale.Reset();
                    EffPreScale.enabled = true;
                    
                    if (m_ChangeGoldNum - (int)m_ChangeGoldNum > 0)
                    {
                        MoveGoldNum.text = "+"+m_ChangeGoldNum.ToString("n2");   
                    }
                    else
                    {
                        MoveGoldNum.text = "+"+m_ChangeGoldNum.ToString("n0");    
                    }
                    
                    GoleNumFather.SetActive(true);
                }
            }
            else
            {
                // A decrease shows at once when nothing is rolling; during a roll, the balance
                // rolls down from its current value instead.
                m_NewGoldAddNum = false;
                m_GoldChangeSpeed = -1 * ChangeGoldSpeedByValue(m_ChangeGoldNum);
                if (!m_StartChange)
                {
                    m_GoldNum = m_newGoldNum;
                    ShowGoldChange();
                }
                else
                {
                    m_ChangeingGold = m_GoldNum;
                    m_StartChange = true;
                }
            }
        }
    }
    /// <summary>
    /// Speed for a balance roll: the absolute change divided by a duration in seconds chosen from
    /// V_LastWin against the bet. A win of at least five bets uses V_MidWinTime or 3; more than one
    /// bet but under five uses V_SmallWinTime or 2; anything else uses V_TinyWinTime or 1. With bet
    /// 100, last win 800 and no mid time, 800 over 3 gives 266 per second. A zero change gives 0.
    /// </summary>
    private long ChangeGoldSpeedByValue(long ChangeNum)
    {
        long result = 0L;
        long realChangeCount = 0L;
        
        if (ChangeNum < 0)
        {
            ChangeNum = -ChangeNum;
        }
        
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost * 5 <= m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin)
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_MidWinTime != 0)
            {
                realChangeCount = m_ControlMgr.m_DBMgr.m_slotsDB.V_MidWinTime;
            }
            else
            {
                realChangeCount = 3;
            }
        }
        else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost < m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin && m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost * 5 > m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin)
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SmallWinTime != 0)
            {
                realChangeCount = m_ControlMgr.m_DBMgr.m_slotsDB.V_SmallWinTime;
            }
            else
            {
                realChangeCount = 2;
            }
        }
        else
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_TinyWinTime != 0)
            {
                realChangeCount = m_ControlMgr.m_DBMgr.m_slotsDB.V_TinyWinTime;
            }
            else
            {
                realChangeCount = 1;
            }
        }
        if (ChangeNum != 0 && realChangeCount != 0)
        {
            result = ChangeNum / realChangeCount;    
        }
        return result;
    }
    
    /// <summary>
    /// Same tiers for the win label, dividing directly. A win exactly equal to the bet lands in the
    /// small tier here but in the tiny tier in ChangeGoldSpeedByValue.
    /// </summary>
    private long ChangeGoldSpeedByValueFloat(long ChangeNum)
    {
        long result = 0L;
        
        if (ChangeNum < 0)
        {
            ChangeNum = -ChangeNum;
        }
        
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost * 5 <= m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin)
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_MidWinTime != 0)
            {
                result = ChangeNum / m_ControlMgr.m_DBMgr.m_slotsDB.V_MidWinTime;
            }
            else
            {
                result = ChangeNum / 3;
            }
        }
        else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost <= m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin && m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost * 5 > m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin)
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SmallWinTime != 0)
            {
                result = ChangeNum / m_ControlMgr.m_DBMgr.m_slotsDB.V_SmallWinTime;
            }
            else
            {
                result = ChangeNum / 2;
            }
        }
        else
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_TinyWinTime != 0)
            {
                result = ChangeNum / m_ControlMgr.m_DBMgr.m_slotsDB.V_TinyWinTime;
            }
            else
            {
                result = ChangeNum / 1;
            }
        }
        
        return result;
    }
    
    /// <summary>
    /// Fixed two-second pace: half the absolute amount per second, using integer division, so 7
    /// gives 3.
    /// </summary>
    private long ChangeGoldSpeedByValueFloat2(long ChangeNum)
    {
        if (ChangeNum < 0)
        {
            ChangeNum = -ChangeNum;
        }


        return ChangeNum / 2;
    }
    
    /// <summary>
    /// Snaps the balance to the stored points without changing m_newGoldNum, and fills the bet
    /// labels with two decimals only when the value has a fraction: 0.5 shows as 0.50, and 2000 as
    /// 2,000.
    /// </summary>
    private void ShowAllInfo()
    {
        m_GoldNum = m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowPoint;
        if (m_GoldNum < 0L)
        {
            GoldNum.text = "$0";
        }
        else
        {
            GoldNum.text = "$" + m_GoldNum.ToString("n0");
        }
        
        float tempIfPoint = m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost - (int)m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost;
        
        if (tempIfPoint > 0)
        {
            TotalBet.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost.ToString("n2");    
        }
        else
        {
            TotalBet.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost.ToString("n0");    
        }
        tempIfPoint = m_ControlMgr.m_DBMgr.m_slotsDB.V_SelMult - (int)m_ControlMgr.m_DBMgr.m_slotsDB.V_SelMult;
        
        if (tempIfPoint > 0)
        {
            Bet.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_SelMult.ToString("n2");    
        }
        else
        {
            Bet.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_SelMult.ToString("n0");    
        }
        ShowWinNum();
    }
    
    
    /// <summary>
    /// Same labels, but the balance is shown 999 below the stored points and m_newGoldNum is set to
    /// match, so no roll starts from the difference.
    /// </summary>
    private void ShowAllInfo2()
    {
        m_GoldNum = m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowPoint - 999;
        m_newGoldNum = m_GoldNum;
        if (m_GoldNum < 0L)
        {
            GoldNum.text = "$0";
        }
        else
        {
            GoldNum.text = "$" + m_GoldNum.ToString("n0");
        }
        
        float tempIfPoint = m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost - (int)m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost;
        
        if (tempIfPoint > 0)
        {
            TotalBet.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost.ToString("n2");    
        }
        else
        {
            TotalBet.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost.ToString("n0");    
        }
        tempIfPoint = m_ControlMgr.m_DBMgr.m_slotsDB.V_SelMult - (int)m_ControlMgr.m_DBMgr.m_slotsDB.V_SelMult;
        
        if (tempIfPoint > 0)
        {
            Bet.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_SelMult.ToString("n2");    
        }
        else
        {
            Bet.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_SelMult.ToString("n0");    
        }
        ShowWinNum();
    }
    /// <summary>
    /// Opens the purchase flow through the phone helper after removing any open info notice.
    /// </summary>
    private void OnClickBuy()
    {
        if (InfoNotice)
        {
            // The notice is destroyed rather than hidden, so later presses find the reference
            // empty and skip it.
            if (InfoNotice.activeSelf)
            {
                Destroy(InfoNotice.gameObject);    
            }
        }
        
        
        m_ControlMgr.m_PhoneHelper.F_GooglePlayPay();
    }
    /// <summary>
    /// The bet changes only while the reels are idle. The sound is chosen before F_SetSlotsMult, so
    /// PlayChangeBet sees the old bet. The tracking event and title refresh run on every press.
    /// </summary>
    private void OnClickMinus()
    {
        
        if (InfoNotice)
        {
            if (InfoNotice.activeSelf)
            {
                Destroy(InfoNotice.gameObject);    
            }
        }
        
        
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Close)
        {
            NoviceTipScr.OnMinusOK();        
        }
        if (!m_isSpinRoll)
        {
            PlayChangeBet(false);
            m_ControlMgr.m_DBMgr.m_slotsDB.F_SetSlotsMult(false);
        }
        
        m_ControlMgr.m_PhoneHelper.GetEventTrack("click_minus_bet", "CLICK", "UI", 1);
        CheckMaxBetTitle();
        CheckMaxBetBG();
    }
    /// <summary>
    /// Mirror of OnClickMinus for raising the bet.
    /// </summary>
    private void OnClickAdd()
    {
        
        if (InfoNotice)
        {
            if (InfoNotice.activeSelf)
            {
                Destroy(InfoNotice.gameObject);    
            }
        }

        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Close)
        {
            NoviceTipScr.OnAddOK();        
        }
        if (!m_isSpinRoll)
        {
            PlayChangeBet(true);
            m_ControlMgr.m_DBMgr.m_slotsDB.F_SetSlotsMult(true);    
        }
        m_ControlMgr.m_PhoneHelper.GetEventTrack("click_add_bet", "CLICK", "UI", 1);
        CheckMaxBetTitle();
        CheckMaxBetBG();
    }
    /// <summary>
    /// Max bet uses the add sound, so pressing it when already at the maximum plays the minus
    /// sound.
    /// </summary>
    private void OnClickMaxBet()
    {
        if (!m_isSpinRoll)
        {
            PlayChangeBet(true);
            m_ControlMgr.m_DBMgr.m_slotsDB.F_SetMaxBet();    
        }
        
        m_ControlMgr.m_PhoneHelper.GetEventTrack("click_Max_bet", "CLICK", "UI", 1);
        CheckMaxBetTitle();
    }
    private void CheckMaxBetBG()
    {
    }
    private void OnClickFast()
    {
        m_ClickFast = !m_ClickFast;
        if (m_ClickFast)
        {
            FastClick.enabled = true;
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.FastMode, 1);
        }
        else
        {
            FastClick.enabled = false;
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.FastMode, 0);
        }
        m_ControlMgr.m_PhoneHelper.GetEventTrack("click_fast", "CLICK", "UI", 1);
    }
    /// <summary>
    /// Compares the Bet label text with the max bet formatted with n0, so the title depends on
    /// Bet.text being current; the slotsInfoChange handler calls this again right after ShowAllInfo
    /// refreshes the label.
    /// </summary>
    private void CheckMaxBetTitle()
    {
        if (Bet.text == m_ControlMgr.m_DBMgr.m_LvDB.V_MaxBet.ToString("n0"))
        {
            BetTitle.text = m_ControlMgr.m_DBMgr.F_GetStrById(60060);

            MaxClick.enabled = true;

        }
        else
        {
            BetTitle.text = m_ControlMgr.m_DBMgr.F_GetStrById(60059);
            MaxClick.enabled = false;
        }
    }
    /// <summary>
    /// Press of the spin button: clears the jackpot bar's collected sprite, stops the tutorial
    /// hint, removes the info notice and starts the hold timer. The spin itself is decided on
    /// release or when the hold timer fires.
    /// </summary>
    private void OnClickSpin()
    {
        if (GameObject.Find("OnceJackpotBarObj"))
        {
            GameObject.Find("OnceJackpotBarObj").GetComponent<OnceJackPotBar_pre>().CleanCollectSprite();
        }
        if (m_StartNotClickSpin)
        {
            m_StartNotClickSpin = false;
            NotClickSpinObj.SetActive(false);
        }
        
        if (InfoNotice)
        {
            if (InfoNotice.activeSelf)
            {
                Destroy(InfoNotice.gameObject);    
            }
        }
        
        m_IfStartPressSpin = true;
    }
    /// <summary>
    /// Release of the spin button. After a long press the hold timer has already run the release
    /// logic, so nothing happens; otherwise the timer is reset and the press is handled as short.
    /// </summary>
    private void OnClickedSpinRelease()
    {
        if (!m_IfAutoSpin)
        {
            m_StartPressSpinTimeGo = 0;
            OnClickSpinRelease();    
        }
        
    }
    /// <summary>
    /// Same as the StopAutoSpinOutSide event: ends the series after the current spin.
    /// </summary>
    private void StopAutoSpinOutSide()
    {
        if (m_IfAutoSpinGoing)
        {
            StopAutoSpin();
        }
    }
    /// <summary>
    /// Decides what a completed press does. m_IfStartPressSpin guards it so each press acts once,
    /// and both press flags are cleared at the end.
    /// </summary>
    private void OnClickSpinRelease()
    {
        if (m_IfStartPressSpin)
        {
            // Free-spin context: free spins left, the first-end flag, or a V_RespinNum of 0 or
            // more; -1 means no respin round.
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0 || m_ControlMgr.m_DBMgr.m_slotsDB.V_FirstEndFreeSpin || m_ControlMgr.m_DBMgr.m_slotsDB.V_RespinNum > -1)
            {
                if (m_CanStop)
                {
                    m_CanStop = false;
                    SpinBox.enabled = false;
                    SpinBox2.enabled = false;
                    SpinBG.spriteName = m_NotSpin;
                    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SpinStop, null);
                }
                else
                {
                    
                    // The auto-stop sprite marks an auto series on screen, and the press ends it.
                    if (SpinBG.spriteName == m_CanAutoSpin)
                    {
                        if (m_IfAutoSpinGoing)
                        {
                            m_IfAutoSpinGoing = false;
                            // Unlike StopAutoSpin, this does not set the last-time flag, so the
                            // next CanSpin takes the manual path.
                            m_ControlMgr.m_DBMgr.m_slotsDB.V_AutoSpinNum = 0;
                            AutoLastTime();    
                        }
                    }
                    else
                    {
                        if (m_IfFreeSpinClickSpin)
                        {
                            m_IfFreeSpinClickSpin = false;
                            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle == EM_RewardStyle.goldReward ||
                                m_ControlMgr.m_DBMgr.m_slotsDB.V_RewardStyle == EM_RewardStyle.multiGoldReward ||
                                m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Close)
                            {
                                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.FreeSpinClickSpin, null);    
                            }
                            
                        }
                        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Close)
                        {
                            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.FreeSpinClickSpin, null);    
                        }             
                    }    
                }
                   
            }
            else
            {
                // Normal context. A press during auto spin ends the series; a long press opens the
                // auto panel in Show mode or spins directly in Close mode; a short press stops a
                // stoppable spin or starts a new one.
                if (m_IfAutoSpinGoing)
                {
                    StopAutoSpin();    
                }
                else
                {
                    if (m_IfAutoSpin)
                    {
                        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Close)
                        {
                            ShortPressSpin();    
                            HideAutoSpin();
                        }
                        else
                        {
                            // A long press in Show mode opens the auto-count panel and plays its
                            // sound when effects are on.
                            AutoSpinPlane.SetActive(true);
                            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close)
                            {
                                m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_AutoSpinAudioEff, false);    
                            }
                            // Only the buy, double and table buttons lock while the panel is open,
                            // so the bet buttons stay usable.
                            ChangeBtnWithoutSpin(false);
                        }
                        
                    }
                    else
                    {
                        if (m_CanStop)
                        {
                            m_CanStop = false;
                            SpinBox.enabled = false;
                            SpinBox2.enabled = false;
                            SpinBG.spriteName = m_NotSpin;
                            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SpinStop, null);
                        }
                        else
                        {
                            ShortPressSpin();
                            HideAutoSpin();
                        }
                    }    
                }
                
            }
            m_IfStartPressSpin = false;
            m_IfAutoSpin = false;
        }
        
    }
    /// <summary>
    /// Release handler without hold detection: it spins only outside free spins and respins, with
    /// no auto series, no long press pending and nothing to stop.
    /// </summary>
    private void OnClickSpinRelease2()
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum <= 0 && !m_ControlMgr.m_DBMgr.m_slotsDB.V_FirstEndFreeSpin && m_ControlMgr.m_DBMgr.m_slotsDB.V_RespinNum <= -1)
        {
            if (!m_IfAutoSpinGoing && !m_IfAutoSpin && !m_CanStop)
            {
                ShortPressSpin();
                HideAutoSpin();
            }    
        }
        
    }
    
    /// <summary>
    /// Ends auto spin at once with no final spin and restores the normal buttons immediately.
    /// </summary>
    private void MoneyNotEnoughInAutoSpin()
    {
        m_IfAutoSpinGoing = false;
        m_ControlMgr.m_DBMgr.m_slotsDB.V_AutoSpinNum = 0;
        m_IfAutoSpinLastTime = false;
        m_IfAutoSpinLastTimeEnd = false;
        ChangeStopAutoSpinState();
    }
    
    /// <summary>
    /// Ends auto spin gracefully: the running spin completes, CanSpin arms a zero wait for the
    /// last-time flag, and Update then restores the buttons. Until then the spin button is disabled
    /// with the no-auto sprite.
    /// </summary>
    private void StopAutoSpin()
    {
        m_IfAutoSpinGoing = false;
        m_ControlMgr.m_DBMgr.m_slotsDB.V_AutoSpinNum = 0;
        m_IfAutoSpinLastTime = true;
        AutoLastTime();
    }
    
    /// <summary>
    /// Starts a paid spin. The m_isSpinRoll guard blocks a second spin while the reels run. A
    /// running balance roll is finished first, so the bet deduction applies to the final value.
    /// </summary>
    private void ShortPressSpin()
    {
        if (Hand.activeSelf)
        {
            Hand.SetActive(false);    
        }
        
        if (!m_isSpinRoll)
        {
            Debuger.Log("EM_GAMEEVENT.CanSpinSpin");
            // Here only Show-mode spins outside an auto series become stoppable.
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Show)
            {
                if (m_IfAutoSpinGoing || m_IfAutoSpinLastTime)
                {
                    m_CanStop = false;
                }
                else
                {
                    m_CanStop = true;
                }
            }
            else
            {
                m_CanStop = false;        
            }
            
            
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Close)
            {
                NoviceTipScr.OnSpin();
                m_ifNoviceTips = true;
                m_noviceTipsStart = true;         
            }
            m_isSpinRoll = true;
            
            // During auto spin the buttons stay in the state set by ChangeStartAutoSpinState, so
            // they are not reset here.
            if (!m_IfAutoSpinGoing && !m_IfAutoSpinLastTime)
            {
                ChangeBtnState();
            }
            
            m_NewGoldAddNum = false;
            m_GoldNum = m_newGoldNum;
            m_StartChange = false;
                        
            ShowGoldChange();
            
            // The bet is deducted in Show mode; in Close mode no points are taken.
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Show)
            {
                m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPoint(-m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost);    
            }
            
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Show)
            {
                m_ifSpining = true;    
            }
            // With testSpinS 1 and a bet of 100, 150 points left clears the flag and 80 sets it;
            // StartSpin and DelaySpin skip the spin sound while it is set.
            if (m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowPoint < m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost * testSpinS)
            {
                    m_ControlMgr.m_DBMgr.m_slotsDB.V_MoneyNotEnough = true;   
            }
            else
            {
                m_ControlMgr.m_DBMgr.m_slotsDB.V_MoneyNotEnough = false;
            }
            // This class registered for StartSpin in Start; its handler here starts the spin sound
            // and commits the last win.
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StartSpin, null);

            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NewNoviceTips == 0 && m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_6 == 0)
            {
                m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_6 = 1;
                m_ControlMgr.m_PhoneHelper.GetEventTrack("6_ClickSpin", "TutorialStepNew", "TutorialNew", 1);
            }
            
            // The count is reset before it is raised, so it runs 1, 2, 3 and then back to 1.
            if (m_SpinTimes >= 3)
            {
                
                m_SpinTimes = 0;
                BackHomenObj.SetActive(false);
            }

            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NewNoviceTips == 0 && m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_00 == 0)
            {
                m_SpinTimes++;
            }

            StartSpin();
            if (PlayLine.text != "WIN")
            {
                PlayLine.text = "WIN";    
            }
            
            SlotPropPanel.StartSpin();

            // A new spin cancels any pending spin-sound pause and resets its length to 8 seconds.
            m_DelayPause = false;
            m_DelayPause3 = false;
            m_DelayPauseGo = 0;
            m_DelayPauseAll = 8.0f;
        }
    }
    
    /// <summary>
    /// Starts the reel panel that matches V_SlotPanel, then the win-line and reward managers; if no
    /// panel type matches, only those two start. All loop volumes return to full, undoing the 0.3
    /// set before a pause.
    /// </summary>
    private void StartSpin()
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SlotPanel == EM_SlotPanelType.FiveToThree)
        {
            Slots_5_3Pre.StartSpin();    
        }
        else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SlotPanel == EM_SlotPanelType.FourToFive)
        {
            Slots_5_4Pre.StartSpin();
        }
        else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SlotPanel == EM_SlotPanelType.ThreeFourFiveFourThree)
        {
            Slots_3_4_5Pre.StartSpin();
        }
        else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_SlotPanel == EM_SlotPanelType.ThreeThreeThree)
        {
            Slots_3_3_3Pre.StartSpin();
        }
        
        SlotsWinLineMgr.StartSpin();
        SlotsRewardMgr.StartSpin();
        if (m_SpinSource != null)
        {
            m_SpinSource.volume = 1;
        }
            
        if (m_FreeSpinSource != null)
        {
            m_FreeSpinSource.volume = 1;
        }
        if (m_BGSoundSource != null)
        {
            m_BGSoundSource.volume = 1;
        }
        if (m_BGFreeSource != null)
        {
            m_BGFreeSource.volume = 1;
        }
    }
    
    /// <summary>
    /// Starts a free spin. It works like ShortPressSpin but has no m_isSpinRoll guard, no bet
    /// deduction and no button refresh, and in Show mode the spin is stoppable even during auto
    /// spin.
    /// </summary>
    private void StartFreeSpin()
    {
        if (Hand.activeSelf)
        {
            Hand.SetActive(false);    
        }
        
        if (m_IfFreeSpinClickSpin)
        {
            m_IfFreeSpinClickSpin = false;    
        }
        
        Debuger.Log("EM_GAMEEVENT.CanSpinFree");
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Show)
        {
            m_CanStop = true;    
        }
        else
        {
            m_CanStop = false;
        }
        
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Close)
        {
            NoviceTipScr.OnSpin();
            m_ifNoviceTips = true;
            m_noviceTipsStart = true;         
        }
        

        m_NewGoldAddNum = false;
        m_StartChange = false;
        m_GoldNum = m_newGoldNum;
        ShowGoldChange();
        
        Debuger.Log("StartSpin");

        if (m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowPoint < m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost * testSpinS)
        {
                m_ControlMgr.m_DBMgr.m_slotsDB.V_MoneyNotEnough = true;   
        }
        else
        {
            m_ControlMgr.m_DBMgr.m_slotsDB.V_MoneyNotEnough = false;
        }
        
        
         m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.StartSpin, null);

         if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NewNoviceTips == 0 && m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_6 == 0)
         {
             m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_6 = 1;

             m_ControlMgr.m_PhoneHelper.GetEventTrack("6_ClickSpin", "TutorialStepNew", "TutorialNew", 1);

         }
        
         if (m_SpinTimes >= 3)
         {
             
             m_SpinTimes = 0;
             BackHomenObj.SetActive(false);
         }

         if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NewNoviceTips == 0 && m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_00 == 0)
         {
             m_SpinTimes++;
         }

         if (m_StartNotClickSpin)
         {
             m_StartNotClickSpin = false;
             NotClickSpinObj.SetActive(false);
         }
         
        StartSpin();

        m_DelayPause = false;
        m_DelayPause3 = false;
        m_DelayPauseGo = 0;
        m_DelayPauseAll = 8.0f;
        
        if (PlayLine.text != "WIN")
        {
            PlayLine.text = "WIN";    
        }
        
        SlotPropPanel.StartSpin();
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Show)
        {
            m_ifSpining = true;    
        }
    }
    
    private void HideAutoSpin()
    {
        AutoSpinPlane.SetActive(false);
    }
    
    /// <summary>
    /// Sets every control from m_isSpinRoll: enabled with the normal sprites while the reels are
    /// idle, disabled with the grey ones while they spin. The mission bet lock is then applied
    /// again.
    /// </summary>
    private void ChangeBtnState()
    {
        bool tempCanUse = !m_isSpinRoll;
        
        SpinBox.enabled = tempCanUse;
        SpinBox2.enabled = tempCanUse;
        MaxBetBox.enabled = tempCanUse;
        AddBox.enabled = tempCanUse;
        MinBox.enabled = tempCanUse;
        BuyBox.enabled = tempCanUse;
        
        SetDoubleGameBtn(tempCanUse);
        
        if (m_ControlMgr.m_DBMgr.m_ShopDB.V_BuyEffect == "1")
        {
            BuyEffect.SetActive(tempCanUse);    
        }
        
        PlayTableBox.enabled = tempCanUse;

        if (tempCanUse)
        {
            SpinBG.spriteName = m_CanSpin;
            MaxBetBG.spriteName = m_CanMaxBet;
            AddBG.spriteName = m_CanAdd;
            MinBG.spriteName = m_CanMin;
            BuyBG.spriteName = m_CanBuy;
            PlayTableBG.spriteName = m_CanPlayTable;
           
        }
        else
        {
            SpinBG.spriteName = m_NotSpin;
            MaxBetBG.spriteName = m_NotMaxBet;
            AddBG.spriteName = m_NotAdd;
            MinBG.spriteName = m_NotMin;
            BuyBG.spriteName = m_NotBuy;
            PlayTableBG.spriteName = m_NotPlayTable;
        }
        
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.isNew == 4 || m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.isNew == 6)
        {
            MaxBetBox.enabled = false;
            AddBox.enabled = false;
            MinBox.enabled = false;
            MaxBetBG.spriteName = m_NotMaxBet;
            AddBG.spriteName = m_NotAdd;
            MinBG.spriteName = m_NotMin;
        }
        
    }

    /// <summary>
    /// Used when the pay-table view opens or closes; the buy button, double button and spin sprite
    /// are left as they were.
    /// </summary>
    public void ChangeBtnStateAfterPlayTable(bool CanUseState)
    {
        
        SpinBox.enabled = CanUseState;
        SpinBox2.enabled = CanUseState;
        MaxBetBox.enabled = CanUseState;
        AddBox.enabled = CanUseState;
        MinBox.enabled = CanUseState;
        PlayTableBox.enabled = CanUseState;
        
        if (CanUseState)
        {
            MaxBetBG.spriteName = m_CanMaxBet;
            AddBG.spriteName = m_CanAdd;
            MinBG.spriteName = m_CanMin;
            PlayTableBG.spriteName = m_CanPlayTable;
           
        }
        else
        {
            MaxBetBG.spriteName = m_NotMaxBet;
            AddBG.spriteName = m_NotAdd;
            MinBG.spriteName = m_NotMin;
            PlayTableBG.spriteName = m_NotPlayTable;
        }
        
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.isNew == 4 || m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.isNew == 6)
        {
            MaxBetBox.enabled = false;
            AddBox.enabled = false;
            MinBox.enabled = false;
            MaxBetBG.spriteName = m_NotMaxBet;
            AddBG.spriteName = m_NotAdd;
            MinBG.spriteName = m_NotMin;
        }
    }

    
    /// <summary>
    /// Used while the auto-spin panel is open: only the buy, double and table controls change, and
    /// the spin and bet buttons keep their state.
    /// </summary>
    public void ChangeBtnWithoutSpin(bool CanUseState)
    {
        BuyBox.enabled = CanUseState;
        
        SetDoubleGameBtn(CanUseState);
        
        PlayTableBox.enabled = CanUseState;
        
        if (m_ControlMgr.m_DBMgr.m_ShopDB.V_BuyEffect == "1")
        {
            BuyEffect.SetActive(CanUseState);    
        }

        if (CanUseState)
        {
            BuyBG.spriteName = m_CanBuy;
            PlayTableBG.spriteName = m_CanPlayTable;
        }
        else
        {
            BuyBG.spriteName = m_NotBuy;
            PlayTableBG.spriteName = m_NotPlayTable;
        }
    }
    
    /// <summary>
    /// Rolls the win label from zero up to V_LastWin at the tier speed; a zero win, or one already
    /// shown, does nothing. A doubled result plays a sound when effects are on, and spawns a copy
    /// of PropDoubleEff at the origin of PropDoubleFather with unit scale.
    /// </summary>
    private void WinNumChange()
    {
        
        m_NewWinNum = m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin;
        if (m_NewWinNum > 0 && m_NewWinNum != m_winNum)
        {
            m_winNum = 0;
            m_ChangeWinNum = m_winNum;
            m_WinChangeSpeed = ChangeGoldSpeedByValueFloat(m_NewWinNum);
            m_IsWinChange = true;
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_UseDoubleCoinResult > 0)
            {
                if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close)
                {
                    m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_SpinAudioEff, false);    
                }
                
                
                GameObject propDoubleEffObj = (GameObject)Instantiate(PropDoubleEff);
                propDoubleEffObj.transform.parent = PropDoubleFather.transform;
                propDoubleEffObj.transform.localPosition = Vector3.zero;
                
                propDoubleEffObj.transform.localScale = new Vector3(1,1,1);
                
            }
            // Deactivating and then activating Eff restarts it even if it was already showing.
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_Multiply > 1)
            {
                Eff.SetActive(false);    
                Eff.SetActive(true);    
            }
        }
    }
    /// <summary>
    /// Same roll toward a given amount, but at the fixed two-second pace and without the effects.
    /// </summary>
    private void WinNumChange2(long NewWinNum)
    {
        
        m_NewWinNum = NewWinNum;
        if (m_NewWinNum > 0 && m_NewWinNum != m_winNum)
        {
            m_winNum = 0;
            m_ChangeWinNum = m_winNum;
            m_WinChangeSpeed = ChangeGoldSpeedByValueFloat2(m_NewWinNum);
            m_IsWinChange = true;
            
        }
    }
    
    /// <summary>
    /// An empty label also resets the color, which EndDoubleGame sets to yellow after a won double
    /// game.
    /// </summary>
    private void ShowWinNum()
    {
        if (m_winNum > 0)
        {
            WinNum.text = "$" + m_winNum.ToString("n0");
        }
        else
        {
            WinNum.text = string.Empty;
            WinNum.color = Color.white;
        }
    }
    
    /// <summary>
    /// Stops the win roll where it is; the label keeps its current value.
    /// </summary>
    private void OnChangeEnd()
    {
        m_IsWinChange = false;
    }
    
    /// <summary>
    /// Clips load from the resource pack named after the current mission; the background clips stay
    /// null when their names are empty.
    /// </summary>
    private void InitScenceSpinEff()
    {
        m_PlusBtnAudio = m_ControlMgr.m_SoundMgr.F_GetResAudioClip("Sound/UI/ClickPlus");
        m_MinusBtnAudio = m_ControlMgr.m_SoundMgr.F_GetResAudioClip("Sound/UI/ClickMinus");
        
        string ResPackStr = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        
        m_SpinAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(ResPackStr, "Spin");
        m_FreeSpinAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(ResPackStr, "FreeSpin");
        
        string BGSoundStr = m_ControlMgr.m_DBMgr.m_slotsDB.V_BGSound;
        if (BGSoundStr != string.Empty)
        {
            m_BGSoundAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(ResPackStr, BGSoundStr);    
        }
        
        BGSoundStr = m_ControlMgr.m_DBMgr.m_slotsDB.V_BGFreeSound;
        if (BGSoundStr != string.Empty)
        {
            m_BGFreeAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(ResPackStr, BGSoundStr);    
        }
        
    }
    
    /// <summary>
    /// Starts background music when the entry timer ends, except for turntable free spins. In a
    /// free-spin round in Show mode the free background replaces the normal one; otherwise the
    /// normal background starts. A clip that is already playing is not restarted.
    /// </summary>
    private void PlayBGMusicWhenEnterGame()
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfTurntableFreeSpin)
        {
            return;
        }
        
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close)
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0 || m_ControlMgr.m_DBMgr.m_slotsDB.V_FirstEndFreeSpin)
            {
                
                if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Show)
                {
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_BGFreeSound != string.Empty)
                    {
                        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_BGSound != string.Empty && m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_BGSoundAudio))
                        {
                            if (m_BGSoundSource != null)
                            {
                                m_BGSoundSource.Stop();
                            }
                                
                        }
                        
                        if (!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_BGFreeAudio))
                        {
                            m_BGFreeSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_BGFreeAudio, true);
                        }
                        	
                    }
                    return;
                }
            }
            
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_BGSound != string.Empty)
            {
                if(!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_BGSoundAudio))
                {
                    m_BGSoundSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_BGSoundAudio, true);
                }
            }
        }
        
    }
    
    /// <summary>
    /// Starts the looping spin sound for a new spin when effects are on. With free spins in Show
    /// mode, the free background is started if needed and the free-spin clip is preferred, falling
    /// back to the normal spin clip. Otherwise the normal background is started if needed and the
    /// spin clip plays. Sources are created on first use and replayed afterwards.
    /// </summary>
    private void PlaySpinEff()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close)
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0 && m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Show)
            {
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_BGFreeSound != string.Empty)
                {
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_BGSound != string.Empty && m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_BGSoundAudio))
                    {
                        if (m_BGSoundSource)
                        {
                            m_BGSoundSource.Stop();    
                        }
                        
                    }
                    
                    if (!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_BGFreeAudio))
                    {
                        m_BGFreeSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_BGFreeAudio, true);
                    }
                    	
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_BGAndSpinMusic != string.Empty)
                    {
                        if (m_FreeSpinAudio)
                        {
                            if (!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_FreeSpinAudio))
                            {
                                StopSpinEff();
                                if (m_FreeSpinSource == null)
                                {
                                    m_FreeSpinSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_FreeSpinAudio, true);
                                }
                                else
                                {
                                    m_FreeSpinSource.Play();
                                }
                            }
                        }
                        else
                        {
                            if (!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_SpinAudio))
                            {
                                // StopFreeSpinBGEff does nothing while free spins remain, so here
                                // the free background keeps playing under the normal spin clip.
                                StopFreeSpinBGEff();
                                if (m_SpinSource == null)
                                {
                                    m_SpinSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_SpinAudio, true);
                                }
                                else
                                {
                                    m_SpinSource.Play();
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (m_FreeSpinAudio)
                    {
                        if (!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_FreeSpinAudio))
                        {
                            StopSpinEff();
                            if (m_FreeSpinSource == null)
                            {
                                m_FreeSpinSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_FreeSpinAudio, true);
                            }
                            else
                            {
                                m_FreeSpinSource.Play();
                            }
                        }
                    }
                    else
                    {
                        if (!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_SpinAudio))
                        {
                            StopFreeSpinBGEff();
                            if (m_SpinSource == null)
                            {
                                m_SpinSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_SpinAudio, true);
                            }
                            else
                            {
                                m_SpinSource.Play();
                            }
                        }
                    }
                    
                }

                return;
            }

            // Normal spins: with a background clip, the spin clip is added only when
            // V_BGAndSpinMusic is set; without one, the spin clip plays alone.
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_BGSound != string.Empty)
            {
                if(!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_BGSoundAudio))
                {
                    m_BGSoundSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_BGSoundAudio, true);
                }
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_BGAndSpinMusic != string.Empty)
                {
                    
                    if (!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_SpinAudio))
                    {
                        StopFreeSpinBGEff();
                        if (m_SpinSource == null)
                        {
                            m_SpinSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_SpinAudio, true);
                        }
                        else
                        {
                            m_SpinSource.Play();
                        }
                    }
                }
            }
            else
            {
                if (!m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_SpinAudio))
                {
                    StopFreeSpinBGEff();
                    if (m_SpinSource == null)
                    {
                        m_SpinSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_SpinAudio, true);
                    }
                    else
                    {
                        m_SpinSource.Play();
                    }
                }
            }
            
        }
    }
    
    /// <summary>
    /// Stops both spin loops if their sources exist; the background loops are untouched.
    /// </summary>
    private void StopSpinEff()
    {   
        if (m_FreeSpinSource != null)
        {
            m_FreeSpinSource.Stop();    
        }
        if (m_SpinSource != null)
        {
            m_SpinSource.Stop();    
        }
        
    }

    /// <summary>
    /// Pauses the spin loop only when the sound manager reports its clip as playing.
    /// </summary>
    private void PauseSpinEff()
    {
        if (m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_SpinAudio))
        {
            if (m_SpinSource != null)
            {
                m_SpinSource.Pause();    
            }
        }
        
    }
    
    /// <summary>
    /// Picks the button sound from the bet before it changes. Adding at the maximum plays the minus
    /// sound and subtracting at the minimum plays the plus sound, signaling that the bet cannot
    /// move. The float bet is compared exactly with the limits.
    /// </summary>
    private void PlayChangeBet(bool isAddBet)
    {
        float curBet = m_ControlMgr.m_DBMgr.m_LvDB.V_UseBet;
        
        if (isAddBet)
        {
            if (curBet == m_ControlMgr.m_DBMgr.m_LvDB.V_MaxBet)
            {
                m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_MinusBtnAudio, false);        
            }
            else
            {
                m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_PlusBtnAudio, false);        
            }
           
        }
        else
        {
            if (curBet == m_ControlMgr.m_DBMgr.m_LvDB.V_MinBet)
            {
                m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_PlusBtnAudio, false);        
            }
            else
            {
                m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_MinusBtnAudio, false);        
            }
        }
        
        
    }
    
    /// <summary>
    /// Stops the free-spin background once no free spins remain and its clip is playing.
    /// </summary>
    private void StopFreeSpinBGEff()
    {
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum <= 0)
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_BGFreeSound != string.Empty && m_ControlMgr.m_SoundMgr.F_IsPlayingSoundEff(m_BGFreeAudio))
            {
                m_BGFreeSource.Stop();
            }
        }
    }
    /// <summary>
    /// Auto-count buttons: pressing lights the matching picture, releasing hides it, and clicking
    /// starts that many auto spins.
    /// </summary>
    private void OnPress100()
    {
        Auto100Pic.enabled = true;
    }
    private void OnRelease100()
    {
        Auto100Pic.enabled = false;
    }
    private void OnClick100()
    {
        StartAutoSpin(100);
    }
    
    /// <summary>
    /// Opens the double game. The win label commits to its final value, the balance roll stops and
    /// snaps to the stored points, and the last win becomes the stake. The alert receives this
    /// object and the name EndDoubleGame, the method below that reads its result.
    /// </summary>
    private void OnClickDouble()
    {
        
        m_winNum = m_NewWinNum;
        if (m_IsWinChange)
        {
            m_IsWinChange = false;
        }
        ShowWinNum();//显示原始本次赢钱数
        m_NewGoldAddNum = false;
        m_StartChange = false;
        m_newGoldNum = m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowPoint;
        m_GoldNum = m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowPoint;
        ShowGoldChange();
        
        m_ControlMgr.m_DBMgr.m_slotsDB.V_DoubleGameValue = m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin;
        
        BtnDouble.SetActive(false);
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.DoubleGame, string.Empty, base.gameObject, "EndDoubleGame", true);
    }
    /// <summary>
    /// Applies the double-game outcome unless it was forgone. Win: with last win 1,000, stored
    /// points 10,000 and result 2,000, the balance shows 9,000, the stored points gain 1,000, and
    /// the balance rolls up by 2,000 to 11,000 with a yellow win label. Loss: the balance shows
    /// 9,000, the 1,000 win is removed from the stored points and the label clears.
    /// </summary>
    private void EndDoubleGame()
    {
        if (m_ControlMgr.m_AlertMgr.V_getLastAlertRetVal == EM_AlertRetVal.forgo)
        {
            
        }
        else
        {
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_DoubleGameValue > 0L)
            {
                m_newGoldNum = m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowPoint - m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin;
                m_GoldNum = m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowPoint - m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin;
                ShowGoldChange();
                m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPoint(m_ControlMgr.m_DBMgr.m_slotsDB.V_DoubleGameValue - m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin);
                // OnlyAddCoinAdmin2 with false also plays the coin animation and rolls the win
                // label.
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.OnlyAddCoinAdmin2, m_ControlMgr.m_DBMgr.m_slotsDB.V_DoubleGameValue, false);
                WinNum.color = Color.yellow;
            }
            else
            {
                
                m_winNum = 0;
                ShowWinNum();//显示原始本次赢钱数
                m_newGoldNum = m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowPoint - m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin;
                m_GoldNum = m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowPoint - m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin;
                ShowGoldChange();
                m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPoint(-m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin);
            } 
        }
    }
    private void OnPress50()
    {
        Auto50Pic.enabled = true;
    }
    private void OnRelease50()
    {
        Auto50Pic.enabled = false;
    }
    private void OnClick50()
    {
        StartAutoSpin(50);
    }
    
    private void OnPress500()
    {
        Auto500Pic.enabled = true;
    }
    private void OnRelease500()
    {
        Auto500Pic.enabled = false;
    }
    private void OnClick500()
    {
        StartAutoSpin(500);
    }    
    
    private void OnPress10()
    {
        Auto10Pic.enabled = true;
    }
    private void OnRelease10()
    {
        Auto10Pic.enabled = false;
    }
    private void OnClick10()
    {
        StartAutoSpin(10);
    }
    
    private void OnPress5()
    {
        Auto5Pic.enabled = true;
    }
    private void OnRelease5()
    {
        Auto5Pic.enabled = false;
    }
    private void OnClick5()
    {
        StartAutoSpin(5);
    }
    /// <summary>
    /// Starts an auto series of SpinNum spins: the label shows SpinNum, and the counter is
    /// decreased once for the spin started here. With 5, four more spins follow through
    /// StartNextAutoSpin.
    /// </summary>
    private void StartAutoSpin(int SpinNum)
    {
        m_ControlMgr.m_DBMgr.m_slotsDB.V_AutoSpinNum = SpinNum;
        HideAutoSpin();
        ChangeStartAutoSpinState();
        m_IfAutoSpinGoing = true;
        ShowAutoLab();
        m_ControlMgr.m_DBMgr.m_slotsDB.V_AutoSpinNum--;
        ShortPressSpin();
    }
    
    private void ShowAutoLab()
    {
        AutoSpinNum.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_AutoSpinNum.ToString();
    }
    
    /// <summary>
    /// Locks the bet, buy, double and table controls and switches the spin sprite to auto-stop. The
    /// spin collider keeps its state, so a press can still end the series.
    /// </summary>
    private void ChangeStartAutoSpinState()
    {
        ShowAutoLab();
        AutoSpinNum.enabled = true;
        
        MaxBetBox.enabled = false;
        AddBox.enabled = false;
        MinBox.enabled = false;
        BuyBox.enabled = false;
        
        SetDoubleGameBtn(false);
        
        if (m_ControlMgr.m_DBMgr.m_ShopDB.V_BuyEffect == "1")
        {
            BuyEffect.SetActive(false);    
        }
        
        PlayTableBox.enabled = false;
        
        SpinBG.spriteName = m_CanAutoSpin;
        MaxBetBG.spriteName = m_NotMaxBet;
        AddBG.spriteName = m_NotAdd;
        MinBG.spriteName = m_NotMin;
        BuyBG.spriteName = m_NotBuy;
        PlayTableBG.spriteName = m_NotPlayTable;
    }
    
    /// <summary>
    /// Disables the spin button during the last auto spin; ChangeStopAutoSpinState re-enables it.
    /// </summary>
    private void AutoLastTime()
    {
        SpinBox.enabled = false;
        SpinBox2.enabled = false;
        SpinBG.spriteName = m_NotAutoSpin;
    }
    
    /// <summary>
    /// Returns every control to its usable state and zeroes the counter, then applies the mission
    /// bet lock again.
    /// </summary>
    private void ChangeStopAutoSpinState()
    {
        m_ControlMgr.m_DBMgr.m_slotsDB.V_AutoSpinNum = 0;
        AutoSpinNum.enabled = false;
        SpinBox.enabled = true;
        SpinBox2.enabled = true;
        MaxBetBox.enabled = true;
        AddBox.enabled = true;
        MinBox.enabled = true;
        BuyBox.enabled = true;
        
        SetDoubleGameBtn(true);
        if (m_ControlMgr.m_DBMgr.m_ShopDB.V_BuyEffect == "1")
        {
            BuyEffect.SetActive(true);    
        }
        
        PlayTableBox.enabled = true;

        SlotPropPanel.InitBox();
        
        SpinBG.spriteName = m_CanSpin;
        MaxBetBG.spriteName = m_CanMaxBet;
        AddBG.spriteName = m_CanAdd;
        MinBG.spriteName = m_CanMin;
        BuyBG.spriteName = m_CanBuy;
        PlayTableBG.spriteName = m_CanPlayTable;
        
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.isNew == 4 || m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.isNew == 6)
        {
            MaxBetBox.enabled = false;
            AddBox.enabled = false;
            MinBox.enabled = false;
            MaxBetBG.spriteName = m_NotMaxBet;
            AddBG.spriteName = m_NotAdd;
            MinBG.spriteName = m_NotMin;
        }
    }
    /// <summary>
    /// The label shows the counter before it is decreased. When the decrease reaches zero,
    /// StopAutoSpin marks this spin as the last, so a series of 5 runs spins labelled 5, 4, 3, 2
    /// and 1.
    /// </summary>
    private void StartNextAutoSpin()
    {
        ShowAutoLab();
        m_ControlMgr.m_DBMgr.m_slotsDB.V_AutoSpinNum--;
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_AutoSpinNum == 0)
        {
            StopAutoSpin();
        }
        ShortPressSpin();
    }
}
