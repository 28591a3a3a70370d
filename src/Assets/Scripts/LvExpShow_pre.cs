/*
 * Drives the player level panel: level number, a percentage that counts up, an experience bar that
 * slides to its new fill, VIP boost text across three label sets, a count-level pop-up and prop
 * effects. PlayerInfoChange and VipInfoOk rerun showInfo, which starts the animations that Update
 * advances, while slotsResultOk moves the bar's target. SelfLog builds the pop-up; StartSpin or,
 * in a scene, a four-second timer removes it. The bar's fill is carried by AddExpAnim, whose x
 * position stands for the fraction of the level reached and is mapped to the slider each frame.
 */
using System;
using UnityEngine;

public class LvExpShow_pre : ViewBase,EventHandler {
    
    public AudioClip m_AudioWait;
    private AudioSource m_SourceWait;
    public GameObject[] EffListList;
    public GameObject EffListFather;
    public bool IfScence = true;
    public UILabel LvNum;
    public UILabel ExpNum;
    public UILabel VipBoostNum;

    public UILabel ExpNum2;
    public UILabel VipBoostNum2;

    public UILabel ExpNum3;
    public UILabel VipBoostNum3;

    public UISlider ExpSlider;
    public TweenPosition AddExpAnim;
    public GameObject CountLevelPre;
    private GameObject m_CountLevelObj;

    /// <summary>
    /// Fraction of the level the bar last reached. The next bar tween starts from here.
    /// </summary>
    private float m_UpLevelPercent;
    /// <summary>
    /// Current exp over the exp needed for the level, clamped to 1. Update stops the bar tween once
    /// its x reaches this value.
    /// </summary>
    private float m_NeedUpInfo;
    private bool m_CountShow;
    /// <summary>
    /// m_AnimPlay drives the bar tween and m_AnimPlayValue drives the percentage count-up; the two
    /// finish independently.
    /// </summary>
    private bool m_AnimPlay;
    private bool m_AnimPlayValue;
    private double m_nowExp;
    /// <summary>
    /// Set to the whole remaining gap per second, so the count-up takes about one second whatever
    /// the gap.
    /// </summary>
    private double m_Speed;
    private bool m_IfShowHistory;
    private bool m_IfHistoryCloseCall;
    private bool m_CloseAfterHistory;
    /// <summary>
    /// Set by SelfLog in a scene. Update destroys the pop-up once m_DeleteGo reaches m_DeletaTime.
    /// </summary>
    private bool m_IfDelete;
    private float m_DeleteGo;
    private float m_DeletaTime = 4.0f;

    private void Start () {
        RegisterEventHandle(EM_GAMEEVENT.PlayerInfoChange, this);
        RegisterEventHandle(EM_GAMEEVENT.SelfLog, this);
        RegisterEventHandle(EM_GAMEEVENT.StartSpin, this);
        RegisterEventHandle(EM_GAMEEVENT.slotsResultOk, this);
        RegisterEventHandle(EM_GAMEEVENT.PropCoinDiamEff, this);
        RegisterEventHandle(EM_GAMEEVENT.VipInfoOk, this);
        // Seeding the start fraction before showInfo makes the first call set the bar directly
        // instead of animating it from empty.
        m_UpLevelPercent = (float)m_ControlMgr.m_DBMgr.m_LvDB.V_CutExpNum / (float)m_ControlMgr.m_DBMgr.m_LvDB.V_NowNeedExpNum;
        showInfo();
    }

    private void Update () {
        if (m_IfDelete) {
            m_DeleteGo += Time.deltaTime;
            if (m_DeleteGo >= m_DeletaTime) {
                m_IfDelete = false;
                m_DeleteGo = 0;
                if (m_CountLevelObj) {
                    // Flips m_CountShow, the same toggle OnClick makes, and releases the ExpIcon
                    // resources along with the pop-up.
                    m_CountShow = !m_CountShow;
                    Destroy(m_CountLevelObj.gameObject);
                    m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("ExpIcon");
                }
            }
        }
        if (m_AnimPlayValue) {
            m_nowExp += m_Speed * Time.deltaTime;
            // Percentage while counting: at 230 of 1000 needed exp, the text reads 23%.
            ExpNum.text = (((long)m_nowExp * 100) / m_ControlMgr.m_DBMgr.m_LvDB.V_NowNeedExpNum).ToString("n0") + "%";

            ExpNum2.text = (((long)m_nowExp * 100) / m_ControlMgr.m_DBMgr.m_LvDB.V_NowNeedExpNum).ToString("n0") + "%";

            ExpNum3.text = (((long)m_nowExp * 100) / m_ControlMgr.m_DBMgr.m_LvDB.V_NowNeedExpNum).ToString("n0") + "%";

            // Snaps to the exact value once the count passes it, so overshoot from a long frame
            // never shows.
            if (m_nowExp >= m_ControlMgr.m_DBMgr.m_LvDB.V_CutExpNum) {
                m_nowExp = m_ControlMgr.m_DBMgr.m_LvDB.V_CutExpNum;
                m_AnimPlayValue = false;
                ExpNum.text = ((m_ControlMgr.m_DBMgr.m_LvDB.V_CutExpNum * 100) / m_ControlMgr.m_DBMgr.m_LvDB.V_NowNeedExpNum).ToString("n0") + "%";

                ExpNum2.text = ((m_ControlMgr.m_DBMgr.m_LvDB.V_CutExpNum * 100) / m_ControlMgr.m_DBMgr.m_LvDB.V_NowNeedExpNum).ToString("n0") + "%";

                ExpNum3.text = ((m_ControlMgr.m_DBMgr.m_LvDB.V_CutExpNum * 100) / m_ControlMgr.m_DBMgr.m_LvDB.V_NowNeedExpNum).ToString("n0") + "%";
            }
        }
        if (m_AnimPlay) {
            if (IfScence) {
                // Maps the fraction onto the slider above a floor. In a scene, 0.5 gives 0.28 +
                // 0.36 = 0.64 and 0 still gives 0.28; outside a scene the floor is 0.255.
                ExpSlider.sliderValue = (AddExpAnim.transform.localPosition.x * 0.72f) + 0.28f;
            } else {
                ExpSlider.sliderValue = (AddExpAnim.transform.localPosition.x * 0.75f) + 0.255f;
            }
            // slotsResultOk can recompute m_NeedUpInfo while the tween runs, so the stop point
            // follows the latest target.
            if (AddExpAnim.transform.localPosition.x >= m_NeedUpInfo) {
                m_AnimPlay = false;
                m_UpLevelPercent = m_NeedUpInfo;
                AddExpAnim.Reset();
            }
        }
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2) {
        if (EventId == EM_GAMEEVENT.SelfLog) {
            if (IfScence) {
                m_IfDelete = true;
                m_DeleteGo = 0;
            }
            InstantiateCountLevel();
        } else if (EventId == EM_GAMEEVENT.PlayerInfoChange) {
            showInfo();
        } else if (EventId == EM_GAMEEVENT.VipInfoOk) {
            showInfo();
        } else if (EventId == EM_GAMEEVENT.PropCoinDiamEff) {
            PlayDiamondStartEffWait();
            // Parameter1 must be a boxed int indexing EffListList.
            GameObject AddEff = (GameObject)Instantiate(EffListList[(int)Parameter1]);
            AddEff.transform.parent = EffListFather.transform;
            AddEff.transform.localPosition = new Vector3(0, 0, 0);
            AddEff.transform.localScale = new Vector3(1, 1, 1);
        } else if (EventId == EM_GAMEEVENT.StartSpin) {
            // A spin closes an open pop-up through OnClick, which also flips m_CountShow.
            // Otherwise any leftover pop-up is destroyed and the flag is left as it is.
            if (m_CountShow) {
                OnClick();
            } else {
                if (m_CountLevelObj) {
                    Destroy(m_CountLevelObj.gameObject);
                    m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("ExpIcon");
                }
            }
        } else if (EventId == EM_GAMEEVENT.slotsResultOk) {
            // With free spins running or just ended and novice tips shown, the target moves only
            // when V_NewFreeSpin is one above V_FreeSpinNum or V_IsSellectFreeSpin is set. Either
            // way the handler returns inside this block.
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum > 0 || m_ControlMgr.m_DBMgr.m_slotsDB.V_FirstEndFreeSpin) {
                if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Show) {
                    if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NewFreeSpin == (m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum + 1) || m_ControlMgr.m_DBMgr.m_slotsDB.V_IsSellectFreeSpin) {
                        m_NeedUpInfo = (float)m_ControlMgr.m_DBMgr.m_LvDB.V_CutExpNum / (float)m_ControlMgr.m_DBMgr.m_LvDB.V_NowNeedExpNum;
                        if (m_NeedUpInfo > 1) {
                            m_NeedUpInfo = 1;
                        }
                    } else {
                        return;
                    }
                    return;
                }
            }
            // This only moves the stop target of a running bar tween; new tweens start only from
            // showInfo.
            m_NeedUpInfo = (float)m_ControlMgr.m_DBMgr.m_LvDB.V_CutExpNum / (float)m_ControlMgr.m_DBMgr.m_LvDB.V_NowNeedExpNum;
            if (m_NeedUpInfo > 1) {
                m_NeedUpInfo = 1;
            }
        }
    }
    private void showInfo() {
        LvNum.text = m_ControlMgr.m_DBMgr.m_LvDB.V_Level.ToString();
        // The count-up only runs upward. When current exp is not above the shown count, the text
        // jumps straight to the new value.
        if (m_nowExp < m_ControlMgr.m_DBMgr.m_LvDB.V_CutExpNum) {
            m_Speed = m_ControlMgr.m_DBMgr.m_LvDB.V_CutExpNum - m_nowExp;
            m_AnimPlayValue = true;
        } else {
            m_nowExp = m_ControlMgr.m_DBMgr.m_LvDB.V_CutExpNum;
            ExpNum.text = ((m_ControlMgr.m_DBMgr.m_LvDB.V_CutExpNum * 100) / m_ControlMgr.m_DBMgr.m_LvDB.V_NowNeedExpNum).ToString("n0") + "%";

            ExpNum2.text = ((m_ControlMgr.m_DBMgr.m_LvDB.V_CutExpNum * 100) / m_ControlMgr.m_DBMgr.m_LvDB.V_NowNeedExpNum).ToString("n0") + "%";

            ExpNum3.text = ((m_ControlMgr.m_DBMgr.m_LvDB.V_CutExpNum * 100) / m_ControlMgr.m_DBMgr.m_LvDB.V_NowNeedExpNum).ToString("n0") + "%";
        }

        m_NeedUpInfo = (float)m_ControlMgr.m_DBMgr.m_LvDB.V_CutExpNum / (float)m_ControlMgr.m_DBMgr.m_LvDB.V_NowNeedExpNum;
        if (m_NeedUpInfo > 1) {
            m_NeedUpInfo = 1;
        }
        // Only a rise is animated. An equal or lower fraction is set at once, so the bar never
        // plays backward.
        if (m_NeedUpInfo > m_UpLevelPercent) {
            AddExpAnim.from.x = m_UpLevelPercent;
            AddExpAnim.to.x = m_NeedUpInfo;
            AddExpAnim.Play(true);
            m_AnimPlay = true;
        } else {
            m_UpLevelPercent = m_NeedUpInfo;
            if (IfScence) {
                ExpSlider.sliderValue = (m_UpLevelPercent * 0.72f) + 0.28f;
            } else {
                ExpSlider.sliderValue = (m_UpLevelPercent * 0.75f) + 0.255f;
            }
        }
        // A VIP level of -1 shows zero level and zero boost. Otherwise the level and AddExp fill
        // the same format string.
        if (m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.Lv == -1) {
            VipBoostNum.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10076), "0", "0%");
            VipBoostNum2.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10076), "0", "0%");
            VipBoostNum3.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10076), "0", "0%");
        } else {
            VipBoostNum.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10076),
                m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.Lv.ToString(),
                m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.AddExp);
            VipBoostNum2.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10076),
                m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.Lv.ToString(),
                m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.AddExp);
            VipBoostNum3.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10076),
                m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.Lv.ToString(),
                m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.AddExp);
        }
    }
    /// <summary>
    /// Replaces any existing pop-up, destroying it and its ExpIcon resources first, then fills the
    /// new one from the SelfLog data held in SettingDB.
    /// </summary>
    private void InstantiateCountLevel() {
        SettingDB.WinsLog nowLog = m_ControlMgr.m_DBMgr.m_SettingDB.V_SelfLog;
        if (m_CountLevelObj) {
            Destroy(m_CountLevelObj.gameObject);
            m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("ExpIcon");
        }
        m_CountLevelObj = (GameObject)Instantiate(CountLevelPre);
        m_CountLevelObj.name = "CountLevel";
        m_CountLevelObj.transform.parent = this.transform;
        m_CountLevelObj.transform.localScale = new Vector3(1, 1, 1);
        if (IfScence) {
            m_CountLevelObj.transform.localPosition = new Vector3(20, -50, -72);
        } else {
            m_CountLevelObj.transform.localPosition = new Vector3(20, -35, -72);
        }
        CountLevel_pre mCountLevel = m_CountLevelObj.GetComponent<CountLevel_pre>();
        if (mCountLevel != null) {
            mCountLevel.InitCountLevel(nowLog.MyLevel, nowLog.LeftLevel, nowLog.RightLevel, nowLog.LeftName,
                    nowLog.RightName, nowLog.NextLevelExp, nowLog.NextLevelBonus, nowLog.NextLevelBet,false);
        }
    }
    /// <summary>
    /// Always removes the current pop-up. When closing while history is shown, it also marks
    /// history for closing.
    /// </summary>
    private void ShowCountInfo() {
        if (m_CountLevelObj) {
            Destroy(m_CountLevelObj.gameObject);
            m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("ExpIcon");
        }
        if (!m_CountShow) {
            if (m_IfShowHistory) {
                m_CloseAfterHistory = true;
                m_IfHistoryCloseCall = true;
            }
        }
    }
    private void CountInfoMoveEnd() {
    }
    /// <summary>
    /// Opening destroys any old pop-up and calls F_GetSelfLog; closing only destroys it. Every
    /// click is also sent as a tracking event.
    /// </summary>
    private void OnClick() {
        m_CountShow = !m_CountShow;
        ShowCountInfo();
        if (m_CountShow) {
            m_ControlMgr.m_DBMgr.m_SettingDB.F_GetSelfLog();
        }
        m_ControlMgr.m_PhoneHelper.GetEventTrack("click_exp", "CLICK", "UI", 1);
    }
    private void ShowCountNum() {
    }
    /// <summary>
    /// A second click while history shows sets m_IfHistoryCloseCall, which OnHistoryEnd needs
    /// before it clears the history state.
    /// </summary>
    private void OnClickHistory() {
        if (m_IfShowHistory) {
            OnClickHistoryEnd();
        } else {
            m_IfShowHistory = true;
            m_IfHistoryCloseCall = false;
        }
    }
    private void OnClickHistoryEnd() {
        m_IfHistoryCloseCall = true;
    }
    /// <summary>
    /// Acts only after a close was requested, so an end call after opening leaves history shown.
    /// </summary>
    private void OnHistoryEnd() {
        if (m_IfHistoryCloseCall) {
            m_IfHistoryCloseCall = false;
            m_IfShowHistory = false;
            if (m_CloseAfterHistory) {
                m_CloseAfterHistory = false;
            }
        }
    }
    /// <summary>
    /// Starts the clip unless effects are off, and not while a previous copy still plays, so rapid
    /// effects share one sound.
    /// </summary>
    private void PlayDiamondStartEffWait() {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close) {
            if (m_SourceWait == null) {
                m_SourceWait = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_AudioWait,false);
            } else if (!m_SourceWait.isPlaying) {
                m_SourceWait = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_AudioWait,false);
            }
        }
    }
}
