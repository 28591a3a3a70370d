/*
 * Runs a two-stage daily bonus alert built around two prize wheels. The first wheel shows day
 * bonus slots and VIP multipliers. Spinning it requests a result, and CollectOk with value 2 finds
 * the won slot and starts an arctangent-eased spin; collecting then pays Bonus times the VIP
 * multiplier. Three seconds later the paid second wheel is set up. A purchase raises CheckPay,
 * which spins to the granted gold divided by the VIP bonus, or closes the alert when no gold was
 * granted. Both wheels share the same easing maths, the same sound sources and the event handlers
 * registered in Start.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using static LevelDB;

public class DayBonusNew_pre : ViewBase, AlertHandler, EventHandler {
    public GameObject[] Effs;
    public GameObject amin;
    public GameObject First;
    public GameObject Second;
    public GameObject Third;
    public UILabel ThirdLab1;
    public UILabel ThirdLab2;
    public GameObject StartPre;
    public GameObject FirstPre;
    public GameObject SecondPre;
    public Transform TurntablePre;
    public GameObject ArrawPre;
    public BoxCollider SpinBox;
    public TweenPosition EndTween;
    public UILabel BonusText;
    public UILabel VipBonusText;
    public UILabel AllBonusText;
    public List<UILabel> TurntableList;
    public List<UILabel> VipNameList;
    public List<UILabel> VipValueList;
    float m_dCurAngle;
    float m_dTime;
    /// <summary>
    /// Easing settings for the first wheel: the spin is fastest m_dCurveMid seconds in,
    /// m_dCurveParam sets how sharp that peak is, and the spin lasts m_dwRotateTime seconds.
    /// </summary>
    public float m_dCurveMid = 7;
    public float m_dCurveParam = 1;
    /// <summary>
    /// Total turn in degrees. Each spin adds 360 minus 24 per slot index to this value, and the
    /// value is never reset here.
    /// </summary>
    public float m_dRotateAngle = 3600;
    public float m_dwRotateTime = 15;
    float m_dCurveScale;
    float m_dCurveOffset;
    public bool m_IfStartRotation;
    bool m_IfStart;
    public AudioClip WheelSound;
    AudioSource m_wheelSound;
    public AudioClip EndWheelSound;
    AudioSource m_EndWheelSound;
    /// <summary>
    /// When set, Update waits m_DelaySecondTime seconds (3 by default) and then builds the second
    /// wheel.
    /// </summary>
    bool m_IfDelaySecond;
    float m_DelaySecondGo;
    float m_DelaySecondTime = 3;
    DayBonusPay m_PlayerDayBonus = new DayBonusPay();
    Dictionary<string, string> m_VipWheel = new Dictionary<string, string>();
    Dictionary<string, List<int>> m_VipWheel2 = new Dictionary<string, List<int>>();
    void Start() {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        RegisterEventHandle(EM_GAMEEVENT.CollectOk, this);
        RegisterEventHandle(EM_GAMEEVENT.CheckPay, this);
        RegisterEventHandle(EM_GAMEEVENT.PayOver, this);
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.ChangeSound, 0);
        PlayBGSound();
        DisableLoading();
    }
    void Update() {
        if (m_IfDelaySecond) {
            m_DelaySecondGo += Time.deltaTime;
            if (m_DelaySecondGo > m_DelaySecondTime) {
                m_DelaySecondGo = 0;
                m_IfDelaySecond = false;
                InitSecond();
            }
        }
        if (m_IfStartRotation) {
            m_dTime += Time.deltaTime; // 当前时间
            if (m_dTime <= m_dwRotateTime) {
                // Angle(t) = scale * (atan((t - mid) / param) - offset), which is 0 at t = 0 and
                // exactly m_dRotateAngle at t = m_dwRotateTime. With mid 7, param 1, time 15 and
                // index 0, offset = atan(-7) ≈ -1.429 and atan(8) ≈ 1.446, so scale ≈ 3960 / 2.875
                // ≈ 1377.
                m_dCurAngle = m_dCurveScale * (Mathf.Atan((m_dTime - m_dCurveMid) / m_dCurveParam) - m_dCurveOffset);
                // The sign is flipped so the wheel turns in the negative z direction.
                m_dCurAngle = -m_dCurAngle;
                TurntablePre.localEulerAngles = new Vector3(0, 0, m_dCurAngle);
            } else {
                m_IfStartRotation = false;
                m_dTime = 0;
                m_dCurAngle = 0;
                // Once the time is used up, the spin stops, the end tween is enabled and the wheel
                // sound gives way to the end sound.
                EndTween.enabled = true;
                if (m_wheelSound != null && m_wheelSound.isPlaying) {
                    m_wheelSound.Stop();
                }
                if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close) {
                    m_EndWheelSound = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(EndWheelSound, false);
                }
            }
        }
        // The paid wheel uses the same easing, with its own settings, time and tween but the
        // shared sound sources.
        if (m_IfStartRotation2) {
            m_dTime2 += Time.deltaTime;
            if (m_dTime2 <= m_dwRotateTime2) {
                m_dCurAngle2 = m_dCurveScale2 * (Mathf.Atan((m_dTime2 - m_dCurveMid2) / m_dCurveParam2) - m_dCurveOffset2);
                m_dCurAngle2 = -m_dCurAngle2;
                TurntablePre2.localEulerAngles = new Vector3(0, 0, m_dCurAngle2);
            } else {
                m_IfStartRotation2 = false;
                m_dTime2 = 0;
                m_dCurAngle2 = 0;
                EndTween2.enabled = true;
                if (m_wheelSound != null && m_wheelSound.isPlaying) {
                    m_wheelSound.Stop();
                }
                if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close) {
                    m_EndWheelSound = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(EndWheelSound, false);
                }
            }
        }
    }
    /// <summary>
    /// Restarts the looping background clip, stopping any earlier one, unless effects are turned
    /// off.
    /// </summary>
    void PlayBGSound() {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close) {
            if (m_BGSound != null && m_BGSound.isPlaying) {
                m_BGSound.Stop();
            }
            m_BGSound = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(BGSound, true);
        }
    }
    void StopBGSound() {
        if (m_BGSound != null && m_BGSound.isPlaying) {
            m_BGSound.Stop();
        }
    }
    void OnDelayWheel() {
        FirstPre.SetActive(false);
        SecondPre.SetActive(true);
    }
    public void F_ShowAlert(string Parameter) {
        safeUseDB();
        // Parameter "1" skips the first wheel. It requests collect data with 0 and shows the
        // loading object until CollectOk with value 1 arrives.
        if (Parameter == "1") {
            m_ControlMgr.m_DBMgr.m_LvDB.F_GetUserCollect(0);
            amin.SetActive(true);
        } else {
            First.SetActive(true);
            InitFirst();
        }
    }
    void InitFirst() {
        int index = 0;
        float vipnum = 0;
        m_VipWheel = m_ControlMgr.m_DBMgr.m_LvDB.V_VipWheel;
        m_VipWheel2 = m_ControlMgr.m_DBMgr.m_LvDB.V_VipWheel2;
        // Lights the Effs entry at each key's position whose range holds the player's VIP level.
        // Two-value ranges include both ends. A one-value range counts as the lowest band at
        // position 0 (level at or below it) or the highest band at position 5 (level above it).
        foreach (string key in m_VipWheel2.Keys) {
            List<int> vipRange = m_VipWheel2[key];
            if (vipRange.Count == 1) {
                if (m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.Lv <= vipRange[0] && index == 0) {
                    Effs[index].SetActive(true);
                }
                if (m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.Lv > vipRange[0] && index == 5) {
                    Effs[index].SetActive(true);
                }

            } else if (vipRange.Count == 2) {
                if (m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.Lv >= vipRange[0] && m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.Lv <= vipRange[1]) {
                    Effs[index].SetActive(true);
                }

            }

            index++;
        }
        index = 0;
        foreach (string key in m_VipWheel.Keys) {
            VipNameList[index].text = key;
            // Parsed with the invariant culture. A fractional multiplier shows two decimals (1.5
            // gives X1.50) and a whole one shows none (2 gives X2).
            vipnum = float.Parse(m_VipWheel[key], CultureInfo.InvariantCulture);
            if (vipnum - (int)vipnum > 0) {
                VipValueList[index].text = "X" + vipnum.ToString("n2");
            } else {
                VipValueList[index].text = "X" + vipnum.ToString("n0");
            }
            index++;
        }
        m_PlayerDayBonus = m_ControlMgr.m_DBMgr.m_LvDB.V_PlayerDayPayBonus;
        for (int i = 0; i < TurntableList.Count; i++) {
            // dayBonus needs at least as many entries as TurntableList, and long.Parse throws on
            // text that is not a whole number.
            TurntableList[i].text = long.Parse(m_PlayerDayBonus.dayBonus[i]).ToString("n0");
        }
    }
    public void F_ClosedAlert() {
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2) {
        if (EventId == EM_GAMEEVENT.EscCloseAlert) {
        } else if (EventId == EM_GAMEEVENT.CollectOk) {
            // Value 1 answers the request made in F_ShowAlert and acts only while the loading
            // object is still shown.
            if ((int)Parameter1 == 1) {
                if (amin.activeSelf) {
                    amin.SetActive(false);
                    InitSecond();
                }

            } else if ((int)Parameter1 == 2) {
                int index = 0;
                m_PlayerDayBonus = m_ControlMgr.m_DBMgr.m_LvDB.V_PlayerDayPayBonus;
                m_BonusTurnTable = m_PlayerDayBonus.Bonus;
                m_VipTurnTable = m_PlayerDayBonus.VipBonus;
                // Only a spin started by OnClickSpin animates. The won slot is found by matching
                // Bonus as text against dayBonus, and index stays 0 when nothing matches.
                if (m_IfStart) {
                    for (int i = 0; i < m_PlayerDayBonus.dayBonus.Count; i++) {
                        if (m_PlayerDayBonus.dayBonus[i] == m_PlayerDayBonus.Bonus.ToString()) {
                            index = i;
                            break;
                        }
                    }
                    // Each slot spans 24 degrees, so index 3 adds 360 - 72 = 288 degrees to the
                    // total turn.
                    m_dRotateAngle += 360 - index * 24;
                    m_IfStartRotation = true;
                    // Offset and scale are set here, before Update runs the easing, so the curve
                    // starts at 0 and ends at m_dRotateAngle.
                    m_dCurveOffset = Mathf.Atan(-m_dCurveMid / m_dCurveParam);
                    m_dCurveScale = m_dRotateAngle / (Mathf.Atan((m_dwRotateTime - m_dCurveMid) / m_dCurveParam) - m_dCurveOffset);
                    BonusText.text = m_PlayerDayBonus.Bonus.ToString("n0");
                    if (m_PlayerDayBonus.VipBonus - (int)m_PlayerDayBonus.VipBonus > 0) {
                        VipBonusText.text = m_PlayerDayBonus.VipBonus.ToString("n2");
                    } else {
                        VipBonusText.text = ((int)m_PlayerDayBonus.VipBonus).ToString("n0");
                    }
                    // The VIP multiplier is cut to two decimals before the whole-number multiply:
                    // Bonus 50000 and VipBonus 1.5 give 50000 * 150 / 100 = 75000.
                    AllBonusText.text = (m_PlayerDayBonus.Bonus * (long)(m_PlayerDayBonus.VipBonus * 100) / 100L).ToString("n0");
                    if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close) {
                        m_wheelSound = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(WheelSound, false);
                    }
                }

            }
        } else if (EventId == EM_GAMEEVENT.CheckPay) {
            if (m_ControlMgr.m_DBMgr.m_ShopDB.V_GetGold > 0) {
                // If the purchase came from the third panel, the second panel is shown again
                // before the spin.
                if (m_IfBuyFormThree) {
                    Second.SetActive(true);
                    Third.SetActive(false);
                }
                // The won slot value is the granted gold divided by the VIP bonus, for example
                // 300000 / 3 = 100000. It is matched as plain digits against dayBonus2.
                long ads = m_ControlMgr.m_DBMgr.m_ShopDB.V_GetGold / m_ControlMgr.m_DBMgr.m_ShopDB.V_VipBonus;
                SpinBox2B.enabled = false;
                ArrawPre2.SetActive(false);
                int index = 0;
                if (m_IfStart2) {
                    for (int i = 0; i < m_PlayerDayBonus.dayBonus2.Count; i++) {
                        if (m_PlayerDayBonus.dayBonus2[i] == ads.ToString()) {
                            index = i;
                            break;
                        }
                    }
                    m_dRotateAngle2 += 360 - index * 24;
                    m_IfStartRotation2 = true;
                    m_dCurveOffset2 = Mathf.Atan(-m_dCurveMid2 / m_dCurveParam2);
                    m_dCurveScale2 = m_dRotateAngle2 / (Mathf.Atan((m_dwRotateTime2 - m_dCurveMid2) / m_dCurveParam2) - m_dCurveOffset2);
                    BonusText2.text = ads.ToString("n0");
                    VipBonusText2.text = m_ControlMgr.m_DBMgr.m_ShopDB.V_VipBonus.ToString("n0");
                    AllBonusText2.text = m_ControlMgr.m_DBMgr.m_ShopDB.V_GetGold.ToString("n0");
                    if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close) {
                        m_wheelSound = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(WheelSound, false);
                    } 
                }
            } else {
                // When no gold was granted, the whole alert closes.
                OnClickClose();
            }
        }else if(EventId == EM_GAMEEVENT.PayOver){
            DisableLoading();
        }
    }
    void OnClickCollect() {
        // Hides the first stage and starts the delay to the second stage before paying out.
        OnClickCloseFirst();
        // Pays the same truncated Bonus times VIP amount shown in AllBonusText, both as a coin
        // event and in the player's points.
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.OnlyAddCoinAdmin, m_PlayerDayBonus.Bonus * (long)(m_PlayerDayBonus.VipBonus * 100) / 100, true);
        m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPointOnly(m_PlayerDayBonus.Bonus * (long)(m_PlayerDayBonus.VipBonus * 100) / 100);
        m_ControlMgr.m_DBMgr.m_LvDB.m_PlayerPayInfo.m_GetPay = 0;
    }
    void OnClickCollect2() {
        // Closes the alert, then adds the gold granted by the purchase.
        OnClickClose();
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.OnlyAddCoinAdmin, m_ControlMgr.m_DBMgr.m_ShopDB.V_GetGold, true);
    }
    void OnClickCloseFirst() {
        if (m_wheelSound != null && m_wheelSound.isPlaying) {
            m_wheelSound.Stop();
        }
        if (m_EndWheelSound != null && m_EndWheelSound.isPlaying) {
            m_EndWheelSound.Stop();
        } 
        First.SetActive(false);
        m_IfDelaySecond = true;
    }

    void OnClickCloseSecond() {
        // Marks that the third panel is open, so a later CheckPay switches back to the second
        // panel.
        m_IfBuyFormThree = true;
        Second.SetActive(false);
        Third.SetActive(true);
        // m_MaxNum is the largest dayBonus2 value found in InitSecond.
        ThirdLab1.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10281), m_MaxNum.ToString("n0"));
        ThirdLab2.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10280), m_PlayerDayBonus.Price2);

    }

    void OnClickClose() {
        if (m_EndWheelSound != null && m_EndWheelSound.isPlaying) {
            m_EndWheelSound.Stop();
        }
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.ChangeSound, 1);
        StopBGSound();
        // Drops the handlers registered in Start before returning Cancel.
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
    }
    /// <summary>
    /// Does the same as OnClickClose, but also stops the wheel sound.
    /// </summary>
    void OnClickCloseForgo() {
        if (m_wheelSound != null && m_wheelSound.isPlaying) {
            m_wheelSound.Stop();
        }
        if (m_EndWheelSound != null && m_EndWheelSound.isPlaying) {
            m_EndWheelSound.Stop();
        } 
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.ChangeSound, 1);
        StopBGSound();
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
    }

    void OnClickSpin() {
        m_IfStart = true;
        // Requests the result with 1; the spin itself starts when CollectOk with value 2 arrives.
        // Disabling the collider and arrow blocks a second press.
        m_ControlMgr.m_DBMgr.m_LvDB.F_GetUserCollect(1);
        SpinBox.enabled = false;
        ArrawPre.SetActive(false);
    }
    void InitSecond() {
        Second.SetActive(true);
        m_PlayerDayBonus = m_ControlMgr.m_DBMgr.m_LvDB.V_PlayerDayPayBonus;
        for (int i = 0; i < TurntableList2.Count; i++) {
            TurntableList2[i].text = long.Parse(m_PlayerDayBonus.dayBonus2[i]).ToString("n0");
            // m_MaxNum keeps the largest slot value seen. It is not reset, so it can only grow
            // across calls.
            if (m_MaxNum <= long.Parse(m_PlayerDayBonus.dayBonus2[i])) {
                m_MaxNum = long.Parse(m_PlayerDayBonus.dayBonus2[i]);
            }
        }
        Price2B.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10140), m_PlayerDayBonus.Price2);
        // Prepares the shop item for the paid wheel's product id ahead of OnClick299's purchase.
        m_ControlMgr.m_PhoneHelper.F_InitShopItem(m_PlayerDayBonus.Pid2);
    }
    void OnClick299(){
        m_IfStart2 = true;
        // Outside the Unity editor the loading object is shown and DisableLoading is scheduled for
        // 30 seconds later. Cancelling first leaves at most one pending call.
        if(Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor){
            amin.SetActive(true);
            CancelInvoke ("DisableLoading");
            Invoke("DisableLoading", 30);
        }
        m_ControlMgr.m_PhoneHelper.F_BuyItem(m_PlayerDayBonus.Pid2, 10001, "PRODUCT_SKU_AND_USER_ID_AND_DATE", 0);
    }
    string m_AmaZonPid = string.Empty;
    void DisableLoading() {
        // Cancels any pending timed call, since this can run from PayOver before the 30 second
        // timeout.
        CancelInvoke("DisableLoading");
        amin.SetActive(false);
    }
    public Transform TurntablePre2;
    public UILabel Price2B;
    public GameObject ArrawPre2;
    public BoxCollider SpinBox2B;
    public TweenPosition EndTween2;
    public UILabel BonusText2;
    public UILabel VipBonusText2;
    public UILabel AllBonusText2;
    public List<UILabel> TurntableList2;
    float m_dCurAngle2;
    float m_dTime2;
    public float m_dCurveMid2 = 7;
    public float m_dCurveParam2 = 1;
    public float m_dRotateAngle2 = 3600;
    public float m_dwRotateTime2 = 15;
    float m_dCurveScale2;
    float m_dCurveOffset2;
    public bool m_IfStartRotation2;
    bool m_IfStart2;
    bool m_IfBuyFormThree;
    long m_MaxNum;
    public AudioClip BGSound;
    AudioSource m_BGSound;
    long m_BonusTurnTable;
    float m_VipTurnTable;
}
