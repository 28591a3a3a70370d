/*
 * Runs the jackpot reward popup in one of two modes chosen in Start. The pick game (a 4×4 grid) is
 * used when a bonus type is set and F_ShowAlert has supplied a non-empty parameter; otherwise the
 * win is shown directly. Both modes share Update, which drives flag-and-timer pairs. One second
 * in, the win amount counts up on a label for up to NumSpeed seconds. Closing hides the panel
 * after m_DelayTime2 and sends the coin event for a positive win. m_DelayTime3 later, the popup
 * unregisters and returns forgo to the alert manager. In the pick game, cells report clicks
 * through SendMessage, and the third pick of one type ends the game.
 */
using UnityEngine;
using System.Collections.Generic;

public class AllJackPotReward_pre : ViewBase, AlertHandler, EventHandler
{
    public UISprite JackpotBonus;
    public GameObject AllJackPotReward1;

    public GameObject AllJackPotReward2;
    public GameObject AllJackpotValue;
    public GameObject AllJackpotValueFather;
    public GameObject AllJackpotDia;
    public GameObject AllJackpotDiaFather;
    private int m_AlljackpotAdd = 0;
    /// <summary>
    /// Diamond cells in creation order, so list position matches cell index 0–15 when every
    /// instance has the component; OnClickDiamond relies on this.
    /// </summary>
    private List<AllJackPotDiamond_pre> m_DiaScpList = new List<AllJackPotDiamond_pre>();
    /// <summary>
    /// Value rows in creation order: element 0 is the row created with Index 1, which shows the
    /// last entry of V_JackPotOld.
    /// </summary>
    private List<AllJackPotValue_pre> m_ValueScpList = new List<AllJackPotValue_pre>();
    private bool m_StartGame = true;
    /// <summary>
    /// Number of picks per jackpot type, indexed by type minus one; one zero is added for each
    /// value row created.
    /// </summary>
    private List<int> m_JackpotValus = new List<int>();
    public GameObject AllObj;
    public BoxCollider bigBox;
    private int m_ThisRewardType;
    private MissionDB.MissionInfo m_myMission;
    public GameObject WinCollectGo;
    public UILabel WinBouns_Lab;
    public GameObject[] WinAni_RewardObj;
    public UISprite WinAni_RewardMain;
    public GameObject WinAni_RewardObj2;
    private double m_WinBouns;

    private double m_HalfWinBouns;

    private bool m_WaitTime_f;
    private double m_WaitGo;


    private float m_DelayTime = 1f;//开启动画
    private float m_DelayTime2 = 1f;//关闭动画
    private float m_DelayTime3 = 3f;//派发事件
    private float m_DelayTime4 = 4f;
    private float m_DelayTime5 = 3f;
    /// <summary>
    /// Serves as both the count-up duration in seconds and the divisor for the per-second step, so
    /// the label reaches the full win after about this many seconds.
    /// </summary>
    private double NumSpeed = 15;

    private bool m_IfDelay;
    private float m_DelayGo;

    private bool m_IfDelay2;
    private float m_DelayGo2;

    private bool m_IfDelay3;
    private float m_DelayGo3;

    private bool m_IfDelay4;
    private float m_DelayGo4;

    private bool m_IfDelay5;
    private float m_DelayGo5;

    public AudioClip[] WinSoundEff;
    private AudioSource m_EffSource;


    AudioClip BGAudio;
    AudioSource BGAudioSource;

    /// <summary>
    /// Filled by F_ShowAlert. Start reads it to choose the pick game, so it only has an effect if
    /// set before Start runs.
    /// </summary>
    string m_EndDia = string.Empty;
    void Start()
    {
        safeUseDB();

        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        RegisterEventHandle(EM_GAMEEVENT.slotsResultOk, this);

        m_myMission = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission;

        string asset = m_myMission.name;

        BGAudio=m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(asset, "JackPotBG");
        
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_AllJackPotBonusType != string.Empty && m_EndDia != string.Empty)
        {
            AllJackPotReward2.SetActive(true);
            AllJackPotBonusInit();
            if (BGAudio!=null && BGAudioSource==null)
            {
                BGAudioSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(BGAudio,true);
            }
            
            
        }
        else
        {
            AllJackPotReward1.SetActive(true);
            EndJackPot();
            if (BGAudio != null && BGAudioSource == null)
            {
                BGAudioSource=m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(BGAudio,true);
            }
            if (BGAudioSource!=null)
            {
                BGAudioSource.Stop();
            }
            
        }
    }

    public void F_ShowAlert(string Parameter)
    {
        m_EndDia = Parameter;
    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }

    /// <summary>
    /// Starts the close chain in Update: m_IfDelay2 fires after m_DelayTime2 and then arms
    /// m_IfDelay3.
    /// </summary>
    void OnClickClose()
    {
        bigBox.enabled = false;
        m_IfDelay2 = true;
        if (m_EffSource!=null)
        {
            m_EffSource.Stop();
        }
        // If the count-up is still running, it is stopped and the label jumps straight to the full
        // win.
        if (m_WaitTime_f)
        {
            m_WaitTime_f = false;
            WinBouns_Lab.text = ((int)m_WinBouns).ToString("n0");
        }
        m_ControlMgr.m_DBMgr.m_slotsDB.allJackPotPlaying = false;
        
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {

        }
    }

    public void EndJackPot()
    {

        // Empty and "0" both take the reward from the mission, and "1" takes the single-jackpot
        // values. Any other string leaves both the type and the win at zero.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_AllJackPotBonusType == "0"
            || m_ControlMgr.m_DBMgr.m_slotsDB.V_AllJackPotBonusType == string.Empty)
        {
            m_ThisRewardType = m_myMission.AllJackPotType;
            m_WinBouns = m_myMission.AllJackPotBonus;
        }
        else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_AllJackPotBonusType == "1")
        {
            m_ThisRewardType = m_ControlMgr.m_DBMgr.m_slotsDB.V_OneJackPotBonusType;
            m_WinBouns = m_ControlMgr.m_DBMgr.m_slotsDB.V_OneJackPotBonusValue;
        }

        // Panel type 0 has one prepared object per type 1–3. Other panel types reuse one object
        // and swap its sprite to AllJackpot1–AllJackpot5. A type outside the matching range shows
        // nothing.
        if (m_myMission.AllJackPotPanelType == 0)
        {
            WinBouns_Lab.transform.localPosition = new Vector3(0, -344, -1);
            switch (m_ThisRewardType)
            {
                case 1:
                   
                    WinAni_RewardObj[0].SetActive(true);
                    break;
                case 2:
                    
                    WinAni_RewardObj[1].SetActive(true);
                    break;
                case 3:
                   
                    WinAni_RewardObj[2].SetActive(true);
                    break;
                default:
                    break;
            }
        }
        else
        {
            switch (m_ThisRewardType)
            {
                case 1:
                    WinAni_RewardMain.spriteName = "AllJackpot1";
                    WinAni_RewardObj2.SetActive(true);
                    break;
                case 2:
                    WinAni_RewardMain.spriteName = "AllJackpot2";
                    WinAni_RewardObj2.SetActive(true);
                    break;
                case 3:
                    WinAni_RewardMain.spriteName = "AllJackpot3";
                    WinAni_RewardObj2.SetActive(true);
                    break;
                case 4:
                    WinAni_RewardMain.spriteName = "AllJackpot4";
                    WinAni_RewardObj2.SetActive(true);
                    break;
                case 5:
                    WinAni_RewardMain.spriteName = "AllJackpot5";
                    WinAni_RewardObj2.SetActive(true);
                    break;
                default:
                    break;
            }
        }
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close)
        {
            // Kept in m_EffSource so that closing, or the end of the pick game, can stop it early.
            m_EffSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(WinSoundEff[0], false);
        }
    }

    void Update()
    {
        if (m_WaitTime_f)
        {
            // Per-second step. For example, a 3000 win with NumSpeed 15 adds 200 per second; after
            // 15 s the value is set to exactly 3000, which absorbs frame rounding.
            double halfbonus = m_WinBouns / NumSpeed;
            m_WaitGo += Time.deltaTime;
            m_HalfWinBouns += Time.deltaTime * halfbonus;
            if (m_WaitGo > NumSpeed)
            {
                m_WaitTime_f = false;
                m_HalfWinBouns = m_WinBouns;
            }
            WinBouns_Lab.text = ((int)m_HalfWinBouns).ToString("n0");
        }
        // Runs once, m_DelayTime after the popup starts, in both modes. It enables bigBox and
        // starts the count-up from 0.
        if (!m_IfDelay)
        {
            m_DelayGo += Time.deltaTime;
            if (m_DelayGo > m_DelayTime)
            {

                m_IfDelay = true;
                bigBox.enabled = true;
                m_WaitTime_f = true;
                m_HalfWinBouns = 0f;
                WinBouns_Lab.text = ((int)m_HalfWinBouns).ToString("n0");
                WinBouns_Lab.enabled = true;

            }
        }
        if (m_IfDelay2)
        {
            m_DelayGo2 += Time.deltaTime;
            if (m_DelayGo2 > m_DelayTime2)
            {
                m_IfDelay2 = false;
                m_IfDelay3 = true;
                AllObj.SetActive(false);
                if (m_WinBouns > 0)
                {
                    m_ControlMgr.m_AlertMgr.F_SetAlertBackAlpha(0);
                    m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.OnlyAddCoinAdmin2, (long)m_WinBouns,  false);
                    
                }
            }

        }
        // Last step of the close chain: it clears the mission's AllJackPotType, returns forgo, and
        // sends OneJackPot with 1.
        if (m_IfDelay3)
        {
            m_DelayGo3 += Time.deltaTime;
            if (m_DelayGo3 > m_DelayTime3)
            {
                m_IfDelay3 = false;
                UnregisterObjEvent(this);
                m_myMission.AllJackPotType = 0;
                m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty,string.Empty);
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.OneJackPot,  1);
            }
        }
        // Armed when a pick-game type reaches three picks. After m_DelayTime4 it closes with
        // forgo, without sending the coin event and without clearing the mission type.
        if (m_IfDelay4)
        {
            m_DelayGo4 += Time.deltaTime;
            if (m_DelayGo4 > m_DelayTime4)
            {
                m_IfDelay4 = false;
                UnregisterObjEvent(this);
                m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
            }
        }
        if (m_IfDelay5)
        {
            m_DelayGo5 += Time.deltaTime;
            if (m_DelayGo5 > m_DelayTime5)
            {
                m_IfDelay5 = false;
                UnregisterObjEvent(this);
                m_myMission.AllJackPotType = 0;
                m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
            }
        }
    }

    private void AllJackPotBonusInit()
    {

        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_AllJackPotBonusType == "0")
        {
            m_WinBouns = m_myMission.AllJackPotBonus;
        }
        else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_AllJackPotBonusType == "1")
        {
            m_WinBouns = m_ControlMgr.m_DBMgr.m_slotsDB.V_OneJackPotBonusValue;
        }

        InitAllJackpotDia();
        InitAllJackpotValus();


        string spriteName = "JackpotBonus";
        string NowMission = m_myMission.name;
        Texture2D texture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(NowMission, spriteName);
        if (texture != null)
        {
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(JackpotBonus, spriteName, texture, "AllPngWH", "AllJackpot");
            JackpotBonus.MakePixelPerfect();
        }
    }
    private void InitAllJackpotValus()
    {
        float PosX = 0;
        float PosY = 350;

        float ScalX = 0;
        float ScalY = 0;

        int jackpotCount = 0;

        // Mode "1" always uses three rows; mode "0" uses one row per entry in the mission's
        // AllJackPot.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_AllJackPotBonusType == "0")
        {
            jackpotCount = m_myMission.AllJackPot.Count;
        }
        else if (m_ControlMgr.m_DBMgr.m_slotsDB.V_AllJackPotBonusType == "1")
        {
            jackpotCount = 3;
        }

        for (int i = 1; i <= jackpotCount; i++)
        {
            m_JackpotValus.Add(0);
            // With three rows, x is fixed at 385 and y accumulates from 350 to 150, −30 and −190.
            // Scale goes 1.2, 1.0, 0.8 from top to bottom.
            if (jackpotCount == 3)
            {
                PosX = 385;
                PosY = PosY - 200 + (i-1) * 20;
                ScalX = (float)(1.4-0.2*i);
                ScalY = (float)(1.4 - 0.2 * i);
            }
            else if (jackpotCount == 4)
            {
                // Four or five rows alternate between x 300 and x 475, and y steps down by 75 from
                // 150, all at scale 0.8. Any other count keeps x 0, y 350 and a scale of zero.
                PosX = 300 + ((i - 1) % 2) * 175;
                PosY = 225 - i * 75;
                ScalX = 0.8f;
                ScalY = 0.8f;
            }
            else if (jackpotCount == 5)
            {
                PosX = 300 + ((i - 1) % 2) * 175;
                PosY = 225 - i * 75;
                ScalX = 0.8f;
                ScalY = 0.8f;
            }
            CreateAllJackpotValue(i, PosX, PosY, ScalX, ScalY);
        }
    }

    private void InitAllJackpotDia()
    {
        // The grid has 16 cells, so the mission's AllJackPotDia must hold at least 16 entries.
        for (int i = 0; i < 16; i++)
        {
            CreateAllJackpotDia(i);
        }
    }

    private void CreateAllJackpotValue(int Index,float PosX,float PosY,float ScalX,float ScalY)
    {
        // Index counts from the end of V_JackPotOld: Index 1 reads the last entry and Index 3 the
        // third from last. The value is formatted with two decimals.
        string strValue = m_ControlMgr.m_DBMgr.m_slotsDB.V_JackPotOld[m_ControlMgr.m_DBMgr.m_slotsDB.V_JackPotOld.Count-Index].ToString("n2");

        GameObject obj = (GameObject)Instantiate(AllJackpotValue);
        obj.name = "DiaSon";
        obj.transform.parent = AllJackpotValueFather.transform;
        obj.transform.localPosition = new Vector3(PosX, PosY, -1f);
        obj.transform.localScale = new Vector3(ScalX, ScalY, 1f);
        AllJackPotValue_pre Scp = obj.GetComponent<AllJackPotValue_pre>();

        if (Scp != null)
        {
            Scp.InitAllJackpotValue(this.gameObject, Index, strValue);
            m_ValueScpList.Add(Scp);
        }
        else
        {
            Debug.LogError("没有找到CreateAllJackpotDia");
        }
    }

    private void CreateAllJackpotDia(int Index)
    {
        // Column and row in a 4×4 grid, spaced 133 units apart starting at (-400, 160). For
        // example, Index 6 is column 2, row 1, at (-134, 27).
        int PosX = Index % 4;
        int PosY = Index / 4;

        string DiaName = m_myMission.AllJackPotDia[Index].ToString();

        GameObject obj = (GameObject)Instantiate(AllJackpotDia);
        obj.name = "DiaSon";
        obj.transform.parent = AllJackpotDiaFather.transform;
        obj.transform.localPosition = new Vector3(-400+PosX * 133, 160-PosY * 133, -1f);
        obj.transform.localScale = new Vector3(1f, 1f, 1f);
        AllJackPotDiamond_pre Scp = obj.GetComponent<AllJackPotDiamond_pre>();
        if (Scp != null)
        {
            Scp.InitAllJackpotDia(this.gameObject, Index, DiaName);
            m_DiaScpList.Add(Scp);
        }
        else
        {
            Debug.LogError("没有找到CreateAllJackpotDia");
        }
    }

    void OnClickDiamond(int index)
    {
        if (m_StartGame)
        {
            // The revealed type comes from the mission's sequence in click order, not from the
            // clicked cell's position: the n-th click shows AllJackPotDia[n].
            int TypeIndex = m_myMission.AllJackPotDia[m_AlljackpotAdd] - 1;
            m_JackpotValus[TypeIndex] = m_JackpotValus[TypeIndex] + 1;
            m_DiaScpList[index].DiamondResult(true, m_myMission.AllJackPotDia[m_AlljackpotAdd]);
            m_AlljackpotAdd++;
            // Rows are stored in reverse order of type. With three rows, type 1 (TypeIndex 0)
            // lights list element 2, and its pick count minus one selects the marker, so the first
            // pick lights marker 0.
            m_ValueScpList[m_ValueScpList.Count - TypeIndex - 1].SetValueTrue(m_JackpotValus[TypeIndex] - 1);
            // Three picks of one type end the game. All cells are then revealed dimmed, except
            // cells already opened, which ignore the second DiamondResult call. m_IfDelay4 then
            // starts the closing timer.
            if (m_JackpotValus[TypeIndex] >= 3)
            {
                m_StartGame = false;
                for (int i = 0; i < 16; i++)
                {
                    m_DiaScpList[i].DiamondResult(false, m_myMission.AllJackPotDia[i]);
                }
                m_IfDelay4 = true;
                if (m_EffSource != null)
                {
                    m_EffSource.Stop();
                }
            }
        }
    }
}
