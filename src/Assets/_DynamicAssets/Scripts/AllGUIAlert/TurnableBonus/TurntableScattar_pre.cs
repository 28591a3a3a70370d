/*
 * Scatter wheel bonus alert. Start picks an intro effect from V_TurntableType, skins the wheel
 * from the mission resource pack and starts a 4.5 second intro. When the intro ends, Update fills
 * the ten wheel labels and shows the wheel. Setting m_IfStart launches OnClickSpin, which fits an
 * arctangent easing curve so the wheel turns m_dRotateAngle degrees in m_dwRotateTime seconds. Two
 * seconds after the spin stops, OnClickClose either credits the diamond counter or plays the tween
 * back. TurnTableMove's second call then reports Cancel and frees the "TurnTable" images.
 */
using UnityEngine;
using System.Collections.Generic;

public class TurntableScattar_pre : ViewBase, AlertHandler, EventHandler
{
    public GameObject EffObj;
    public GameObject EffStart;

    public TweenPosition TurnTableTween;
    public UISprite TurnTableMain;
    public UISprite TurnTableMainSpin;
    public UISprite TurnTableMainSRaw;

    public GameObject TurntableObj;
    public GameObject[] EffList;
    /// <summary>
    /// Holds the slotsDB list after InitTurntable; only its first five entries are displayed.
    /// </summary>
    List<int> m_TurntableList = new List<int>();
    public List<UILabel> TurntableList;
    public Transform TurntablePre;
    bool m_IfEffSound0 = false;
    /// <summary>
    /// Intro duration in seconds; OnClickEnd skips the rest of it.
    /// </summary>
    float m_EffTimeSound0 = 4.5f;
    float m_EffTimeSoundGo0 = 0;
    bool m_IfEffSound1 = false;
    /// <summary>
    /// Delay in seconds between the wheel stopping and OnClickClose.
    /// </summary>
    float m_EffTimeSound1 = 2f;
    float m_EffTimeSoundGo1 = 0;
    /// <summary>
    /// Parsed from V_TurntableType. It selects the intro effect, and a value below 3 allows the
    /// diamond payout in OnClickClose.
    /// </summary>
    int m_EffInde;
    /***********转盘UI**********/
    public GameObject StartObj;

    /**********旋转处理效果***********/
    float m_dCurAngle = 0.0f;
    float m_dTime = 0;
    float m_dCurveScale = 0;
    float m_dCurveOffset = 0;
    /***********旋转控制参数*************/
    public float m_dCurveMid = 7;
    public float m_dCurveParam = 1;
    /// <summary>
    /// Base turn in degrees; OnClickSpin adds the result offset to this field in place.
    /// </summary>
    public float m_dRotateAngle = 3600;
    public float m_dwRotateTime = 15;
    /*************转盘标志**************/
    public bool m_IfStartRotation = false;
    public bool m_IfStart = false;
    //音效
    public AudioClip WheelSound;
    AudioSource m_wheelSound;
    AudioClip m_IconAudio;
    AudioSource m_IconSource;
    /// <summary>
    /// True until the first TurnTableMove call.
    /// </summary>
    bool m_IfMoveStart = true;
	void Start () 
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        RegisterEventHandle(EM_GAMEEVENT.DiamondPoint, this);
        // int.Parse throws on non-numeric text, and the value must be a valid EffList index.
        m_EffInde = int.Parse(m_ControlMgr.m_DBMgr.m_slotsDB.V_TurntableType);
        EffList[m_EffInde].SetActive(true);

        // Screens at 1.65:1 or narrower, for example 1600x1000 (1.6), move the effect down 40
        // units.
        if (((float)m_ControlMgr.m_DBMgr.V_ScreenW / (float)m_ControlMgr.m_DBMgr.V_ScreenH) <= 1.65f)
        {
            this.EffObj.transform.localPosition = new Vector3(0, -40, 0);
        }
        string turnTableMainRes = "Turntable";
        string turnTableSpinMainRes = "TurntableSpin";
        string turnTableRawMainRes = "TurntableRow";
        string missionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;

        Texture2D turnTableMainTexture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(missionName, turnTableMainRes);
        if (turnTableMainTexture != null)
        {
            // Each skin image is optional and tagged "TurnTable", so TurnTableMove's cleanup
            // removes all three.
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(TurnTableMain, turnTableMainRes, turnTableMainTexture, "AllPngWH", "TurnTable");
            this.TurnTableMain.transform.localScale = new Vector3(1104, 1093, 1);
        }
        turnTableMainTexture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(missionName, turnTableSpinMainRes);
        if (turnTableMainTexture != null)
        {
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(TurnTableMainSpin, turnTableSpinMainRes, turnTableMainTexture, "AllPngWH", "TurnTable");
            TurnTableMainSpin.MakePixelPerfect();
        }
        turnTableMainTexture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(missionName, turnTableRawMainRes);
        if (turnTableMainTexture != null)
        {
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(TurnTableMainSRaw, turnTableRawMainRes, turnTableMainTexture, "AllPngWH", "TurnTable");
            TurnTableMainSRaw.MakePixelPerfect();
        }
        initSoundEff();
        m_IfEffSound0 = true;
        PlayIconSound();
    }

    public void F_ShowAlert(string Parameter)
    {
        safeUseDB();

    }
    public void F_ClosedAlert()
    { }


    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        switch (EventId)
        {
            // Esc is registered but has no effect here.
            case EM_GAMEEVENT.EscCloseAlert:
                break;
            case EM_GAMEEVENT.DiamondPoint:
                {
                    // Parameter1 must be a boxed int. A value of 1 finishes the diamond path by
                    // playing the tween back, which OnClickClose otherwise does directly.
                    if ((int)Parameter1 == 1)
                    {
                        this.TurnTableTween.Play(false);
                    }
                }
                break;
        }
    }

    void OnClickClose()
    {
        // Result 4 with an effect index below 3 adds the fifth wheel value to V_IconNowNum instead
        // of closing at once. The count wraps once: with 8 collected, a value of 5 and a full
        // count of 10, 13 becomes 3.
        if (m_EffInde < 3 && m_ControlMgr.m_DBMgr.m_slotsDB.V_TurntableScattarResult == 4)
        {
            m_ControlMgr.m_DBMgr.m_slotsDB.V_IconNowNum += m_ControlMgr.m_DBMgr.m_slotsDB.V_TurntableScattarList[4];
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IconNowNum >= m_ControlMgr.m_DBMgr.m_slotsDB.V_IconFullNum)
            {
                m_ControlMgr.m_DBMgr.m_slotsDB.V_IconNowNum -= m_ControlMgr.m_DBMgr.m_slotsDB.V_IconFullNum;
            }
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.DiamondPoint, 0, null);
            m_ControlMgr.m_AlertMgr.F_SetAlertBackAlpha(0.1f);
        }
        else
        {
            this.TurnTableTween.Play(false);
        }
    }

	void Update ()
    {
        // m_IfStart is public and not set in this class; it acts as a one-shot start request.
        if (m_IfStart)
        {
            m_IfStart = false;
            OnClickSpin();
        }
        if (m_IfEffSound0)
        {
            m_EffTimeSoundGo0+=Time.deltaTime;
            // The comparison is strict, so after OnClickEnd sets the counter to the limit, the
            // intro ends on the next frame.
            if (m_EffTimeSoundGo0 > m_EffTimeSound0)
            {
                m_EffTimeSoundGo0 = 0;
                m_IfEffSound0 = false;
                StopIconSound();
                // Destroys the intro effect chosen in Start, then shows the filled wheel.
                Destroy(EffList[m_EffInde]);
                InitTurntable();
                TurntableObj.SetActive(true);
            }
        }
        if (m_IfEffSound1)
        {
            m_EffTimeSoundGo1 += Time.deltaTime;
            if (m_EffTimeSoundGo1 > m_EffTimeSound1)
            {
                m_EffTimeSoundGo1 = 1;
                m_IfEffSound1 = false;
                OnClickClose();
            }
        }
        if (m_IfStartRotation)
        {
            m_dTime += Time.deltaTime;
            // Within the spin time, the angle follows the curve. Once the time is passed, the spin
            // stops and the transform keeps the last angle applied.
            if (m_dTime <= m_dwRotateTime)
            {
                // At t = 0 the bracket is atan(-mid/param) - offset = 0. At t = m_dwRotateTime it
                // equals the span used in OnClickSpin, so the angle reaches m_dRotateAngle.
                m_dCurAngle = m_dCurveScale * (Mathf.Atan((m_dTime -m_dCurveMid) / m_dCurveParam) - m_dCurveOffset);
                // Negated so the wheel turns toward negative z angles.
                m_dCurAngle = -m_dCurAngle;
                TurntablePre.localEulerAngles = new Vector3(0, 0, m_dCurAngle);
            }
            else
            {
                m_IfStartRotation = false;
                m_dTime = 0;
                m_dCurAngle = 0;
                m_IfEffSound1 = true;
                if (m_wheelSound != null && m_wheelSound.isPlaying)
                {
                    m_wheelSound.Stop();
                }
                EffStart.SetActive(true);
            }
        }
	}

    /// <summary>
    /// The first call reveals StartObj. Every later call unregisters events, reports Cancel and
    /// deletes the "TurnTable" images.
    /// </summary>
    void TurnTableMove()
    {
        if (m_IfMoveStart)
        {
            m_IfMoveStart = false;
            StartObj.SetActive(true);
        }
        else
        {
            UnregisterObjEvent(this);
            m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
            m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("TurnTable", false);
        }
       
    }
    void InitTurntable()
    {
        m_TurntableList = m_ControlMgr.m_DBMgr.m_slotsDB.V_TurntableScattarList;
        // The ten labels show the five values twice, with labels i and i+5 sharing value i. The
        // list therefore needs at least five entries and TurntableList needs ten.
        for (int i = 0; i < 5; i++)
        {
            TurntableList[i].text = m_TurntableList[i].ToString("n0");
        }
        for (int i = 0; i < 5; i++)
        {
            TurntableList[i+5].text = m_TurntableList[i].ToString("n0");
        }
    }
    /// <summary>
    /// Jumps the intro timer to its limit.
    /// </summary>
    void OnClickEnd() {
        m_EffTimeSoundGo0 = m_EffTimeSound0;
    }

    void OnClickSpin()
    {
        StartObj.SetActive(false);
        // Each result step is 36 degrees off a 180 degree base, so with the default 3600, index 0
        // gives 3780 and index 4 gives 3636. The sum is stored back into the field, so it grows
        // with each spin.
        int index = m_ControlMgr.m_DBMgr.m_slotsDB.V_TurntableScattarResult;
        //初始化
        m_dRotateAngle += ((180 - index * 36));
        //开始旋转
        m_IfStartRotation = true;
        // The offset makes the curve start at 0 degrees, and the scale makes it reach
        // m_dRotateAngle at m_dwRotateTime. With the defaults 7, 1 and 15, the offset is about
        // -1.429 and the span about 2.875, so a 3636 degree turn gives a scale of about 1265.
        m_dCurveOffset = Mathf.Atan(-m_dCurveMid / m_dCurveParam);
        m_dCurveScale = m_dRotateAngle / (Mathf.Atan((m_dwRotateTime -m_dCurveMid) / m_dCurveParam) - m_dCurveOffset);
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close)
        {
            m_wheelSound = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(WheelSound, false);
        }
    }
    void initSoundEff()
    {
        string missionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        // The clip is optional; m_IconAudio stays null when the mission pack has no
        // TurntableSound.
        if (m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, "TurntableSound") != null)
        {
            m_IconAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(missionName, "TurntableSound");
        }
        else
        {
            m_IconAudio = null;
        }
    }
    void PlayIconSound()
    {
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close)
        {
            m_IconSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_IconAudio, false);
        }
    }
    void StopIconSound()
    {
        if (m_IconSource != null)
        {
            if (m_IconSource.isPlaying)
            {
                m_IconSource.Stop();
            }
        }
    }
}
