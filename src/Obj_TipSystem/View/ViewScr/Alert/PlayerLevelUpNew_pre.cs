/*
 * Shows a player level-up alert with two sets of labels for level, bonus and bet, all read from
 * the level data. Start plays the level-up sound, fills the first set, writes the share text and
 * places the Collect object by whether SpeedUp is active. F_ShowAlert fills the second set.
 * OnClickclose runs from a click or from the 30 s fallback timer in Update, sends the coin
 * animation event, and then either closes at once through OnClickClose2 or, when the top-level
 * flag is set, hides Main, sends the rank event and closes 1 s later.
 */
using System;
using UnityEngine;

// 玩家升级UI
public class PlayerLevelUpNew_pre : ViewBase, AlertHandler, EventHandler
{
    // 新样式
    public GameObject LevelUpNew;
    public GameObject Collect;
    public UILabel LvNum2;
    public UILabel BonusNum2;
    public UILabel BetNUm2;

    public GameObject Main;
    public UILabel LvNum;
    public UILabel BonusNum;
    public UILabel BetNUm;
    public UILabel ShareLab;
    //LevelUP
    public AudioClip LevelSoundEff; // 升级音效
    private AudioSource m_EffSource; // 音效的播放器

    /// <summary>
    /// Fallback close timer: once set, Update adds frame time to m_DelayCloseGo0 and calls
    /// OnClickclose when it passes m_DelayCloseTime0 (30 s).
    /// </summary>
    bool m_IfDelayClose0 = false;
    float m_DelayCloseGo0 = 0.0f;
    float m_DelayCloseTime0 = 30.0f;

    /// <summary>
    /// Timer for the top-level path only: Update calls OnClickClose2 once m_DelayGoTop passes 1 s,
    /// and m_DelayGoTop is not reset afterwards.
    /// </summary>
    bool m_IfDelayTop = false;
    float m_DelayGoTop = 0.0f;
    float m_DelayTimeTop = 1;

    // Alert
    public void F_ShowAlert(string Parameter)
    {
        LvNum2.text = m_ControlMgr.m_DBMgr.m_LvDB.V_Level.ToString();
        BonusNum2.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10285), m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpGetBonus.ToString("n0"));
        float pNewBet = m_ControlMgr.m_DBMgr.m_LvDB.V_NewBet;
        // A positive new bet is shown, and zero or less falls back to the max bet; "n0" gives
        // group separators and no decimals, so 25000 shows as 25,000 in an en-US culture.
        if (pNewBet > 0)
        {
            BetNUm2.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10050), pNewBet.ToString("n0"));
        }
        else
        {
            BetNUm2.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10050), m_ControlMgr.m_DBMgr.m_LvDB.V_MaxBet.ToString("n0"));
        }

    }
    public void F_ClosedAlert()
    {
        // 升级奖励玩家领取
        safeUseDB();
    }


    /// <summary>
    /// Arms the 30 s fallback timer and fires the coin animation event, the same first two steps as
    /// OnClickclose.
    /// </summary>
    private void MoveEnd()
    {
        m_IfDelayClose0 = true;
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.LevelUpAddCoinAinm, "1");
        Debug.LogError("动画播放完毕");
    }
    /// <summary>
    /// 升级框点掉
    /// </summary>
    public void OnClickclose()
    {
        // The fallback timer is armed here too, so when Update calls back in after 30 s it is set
        // again, and the coin animation event is sent on every call.
        m_IfDelayClose0 = true;
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.LevelUpAddCoinAinm, "1");
        if (m_EffSource != null)
        {
            m_EffSource.Stop();
        }
        // With the top-level flag set, the flag is cleared so a later call takes the direct path,
        // Main is hidden, the rank event is sent with 2, and closing waits for the 1 s timer.
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfTopLevel)
        {
            m_ControlMgr.m_DBMgr.m_slotsDB.V_IfTopLevel = false;
            Main.SetActive(false);
            m_IfDelayTop = true;
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.AddRank, 2);
        }
        else
        {
            OnClickClose2();
        }
    }
    private void OnClickClose2()
    {
        // Unregisters from events before handing the forgo return value to the alert manager.
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty); // 设置对话框的返回值
    }
    /// <summary>
    /// 点击分享
    /// </summary>
    private void OnClickShare()
    {
        // Logged in, a share setting other than "0" sends the image feed and "0" sends a link, and
        // either way the share is tracked; without a Facebook login the button only starts login.
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_IsFbLogin)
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
            m_ControlMgr.m_FbHelper.FB_CallFBLogin(null);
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

        ShowBonusNum();
        showNewBetInfo();

        if (m_ControlMgr.m_DBMgr.m_LvDB.V_FbShare != "0")
        {
            // int.Parse throws FormatException when the share setting is not a whole number.
            ShareLab.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10321), int.Parse(m_ControlMgr.m_DBMgr.m_LvDB.V_FbShare).ToString("n0"));
        }
        else
        {
            ShareLab.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10322));
        }
        m_ControlMgr.m_DBMgr.m_SettingDB.F_GetAllPreferential();
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PlayerInfoChange, null);
        // Collect sits at x 160 when an active object named SpeedUp exists, otherwise at x 30.
        if(GameObject.Find("SpeedUp") && GameObject.Find("SpeedUp").activeSelf)
        {
            Collect.transform.localPosition = new Vector3(160,-290,0);
        }
        else
        {
            Collect.transform.localPosition = new Vector3(30, -290, 0);
        }
    }

    void Update()
    {
        if (m_IfDelayClose0)
        {
            m_DelayCloseGo0 += Time.deltaTime;
            if (m_DelayCloseGo0 > m_DelayCloseTime0)
            {
                m_IfDelayClose0 = false;
                m_DelayCloseGo0 = 0f;
                OnClickclose();
            }
        }
        if (m_IfDelayTop)
        {
            m_DelayGoTop += Time.deltaTime;
            if (m_DelayGoTop > m_DelayTimeTop)
            {
                m_IfDelayTop = false;
                OnClickClose2();
            }
        }
    }
    private void ShowBonusNum()
    {
        LvNum.text = m_ControlMgr.m_DBMgr.m_LvDB.V_Level.ToString();
        BonusNum.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10285), m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpGetBonus.ToString("n0"));

    }
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {
            // 关闭Android的返回键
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
            BetNUm.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10050), pNewBet.ToString("n0"));
        }
        else
        {
            BetNUm.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10050), m_ControlMgr.m_DBMgr.m_LvDB.V_MaxBet.ToString("n0"));
        }
        
    }
}
