/*
 * Alert announcing the mission that a level-up unlocked (V_LvUpOpenMission). F_ShowAlert records
 * whether that mission's resources already exist, Start plays a sound and shows its icon, and
 * MoveEnd arms a 3 second auto-close that reports forgo. OnClickToPlay then takes one of three
 * routes. It opens a version-update alert, or returns to the "Scence" scene. When resources exist,
 * it instead sets the pack fields and raises m_IsCanEnterGame, so the next Update saves the
 * mission resource date and loads "Game".
 */
using UnityEngine;

public class UnLockNewMission_pre : ViewBase, AlertHandler, EventHandler
{
    public UIAtlas[] PrefabIconAtlas;
    public UISprite MissionIcon;
    AudioSource m_EffSource;
    public AudioClip NewLevelSoundEff;
    bool m_IsHaveResPack;//资源包存在标志符
    /// <summary>
    /// One-shot request consumed by Update; only LoadFinsh_CallBack("1") sets it.
    /// </summary>
    bool m_IsCanEnterGame = false;
    string MissionResPackPath = string.Empty;
    /// <summary>
    /// Mission found by OnClickToPlay; Update needs it non-null to enter the game.
    /// </summary>
    MissionDB.MissionInfo wantMission;

    /// <summary>
    /// Auto-close timer armed by MoveEnd.
    /// </summary>
    bool m_IfDelayClose0=false;
    float m_DelayCloseTime0 = 3;
    float m_DelayCloseGo0 = 0;
	

	public void F_ShowAlert(string Parameter)
    {
        safeUseDB();
        // Path kept for PackPath in case OnClickToPlay enters the game.
        MissionResPackPath = "ms/" + m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission + ".assetbundle";
        // Either check passing is enough to mark the resources as present.
        if (m_ControlMgr.m_ResHelper.F_IsHasMissionRes(m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission) || m_ControlMgr.m_ResHelper.F_IsExitsResPackFile(m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission))
        {
            Debug.Log("资源包预先存在");
            m_IsHaveResPack = true;
        }
        m_ControlMgr.m_AlertMgr.F_SetAlertBackAlpha(0);
    }
    void MoveEnd()
    {
        m_IfDelayClose0 = true;
    }

    public void F_ClosedAlert()
    {
        safeUseDB();
        
    }
    /// <summary>
    /// Sets m_IsHaveResPack from a "1" result; any other string clears it.
    /// </summary>
    void LoadResPackFinsh_CallBack(string xml)
    {
        if (xml == "1")
        {
            Debug.Log("资源包存在");
            m_IsHaveResPack = true;
        }
        else
        {
            Debug.Log("没找到资源包："+m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission);
            m_IsHaveResPack = false;
        }
    }
    void OnClickClose()
    {
        if (m_EffSource != null)
        {
            m_EffSource.Stop();
        }
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
        m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("icon", false);
    }

    void OnClickToPlay()
    {
        wantMission = m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoByName(m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission);
        if (wantMission != null)
        {
            // A mission that needs a newer game version closes this alert and opens the update
            // alert instead.
            if (wantMission.NeedVer > m_ControlMgr.m_PhoneHelper.V_GameVer)
            {
                OnClickClose();
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.NewVersionUpdate, "1", null, string.Empty, true);
            }
            else
            {
                if (m_IsHaveResPack)
                {
                    // The pack name, resource name and path are set before LoadFinsh_CallBack
                    // leads Update into the "Game" scene.
                    m_ControlMgr.m_DBMgr.PackName = m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission;
                    m_ControlMgr.m_DBMgr.PackNameRes = m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission;
                    m_ControlMgr.m_DBMgr.PackPath = MissionResPackPath;

                    //将名字生效到游戏上
                    LoadFinsh_CallBack("1");
                }
                else
                {
                    OnClickClose();
                    MissionDB.MissionInfo mission = m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoByName(m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission);
                    int missionIndex = mission.Index;
                    // Six missions per group: index 13 gives 2 for both fields.
                    m_ControlMgr.m_DBMgr.m_MissionDB.V_GroupScoreIndex = missionIndex / 6;
                    m_ControlMgr.m_DBMgr.m_MissionDB.V_NeedIndexVal = missionIndex / 6;
                    m_ControlMgr.m_ResHelper.F_CleanAllLoadResPack();
                    // Without a resource pack, the player goes to the scene named "Scence".
                    m_ControlMgr.m_DBMgr.F_ChangeScence("Scence", false, true, false, false);
                }
            }
        }
        else
        {
            // An unknown mission name also closes the alert and returns to "Scence".
            Debug.LogError("没有找到对应关卡信息");
            OnClickClose();
            m_ControlMgr.m_ResHelper.F_CleanAllLoadResPack();
            m_ControlMgr.m_DBMgr.F_ChangeScence("Scence", false, true, false, false);
        }
    }

    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close)
        {
            m_EffSource=m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(NewLevelSoundEff, false);
        }
        ShowMissionIcon();
    }

    void Update()
    {
        if (m_IfDelayClose0)
        {
            m_DelayCloseGo0 += Time.deltaTime;
            if (m_DelayCloseGo0 > m_DelayCloseTime0)
            {
                m_IfDelayClose0 = false;
                m_DelayCloseGo0 = 0;
                OnClickClose();
            }
        }
        // Runs on the first Update after the flag is set, and clears it so it fires once.
        if (m_IsCanEnterGame)
        {
            m_IsCanEnterGame = false;
            if (wantMission != null)
            {
                System.Collections.Generic.List<int> l_date = m_ControlMgr.m_ResHelper.F_GetDateTime();
                // Stores the current date values for this mission's resources before the pack
                // cache is cleared and the scene changes.
                m_ControlMgr.m_DBMgr.m_SettingDB.F_SaveMissionRes(wantMission.Id, l_date);
                m_ControlMgr.m_ResHelper.F_CleanAllLoadResPack();
                m_ControlMgr.m_DBMgr.F_ChangeScence("Game", false, false, false, false);
                // Sends the "7_BackHome" tracking event at most once, and only while
                // V_NewNoviceTips is 0.
                if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NewNoviceTips == 0)
                {
                    if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_7 == 0)
                    {
                        m_ControlMgr.m_DBMgr.m_SettingDB.V_NewIfNoviceTips_7 = 1;
                        m_ControlMgr.m_PhoneHelper.GetEventTrack("7_BackHome", "TutorialStepNew", "TutorialNew", 1L);
                    }
                }
                // The alert closes after the scene change has been requested.
                OnClickClose();
            }
        }
    }
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        switch (EventId)
        {
            // Esc is registered but does nothing.
            case EM_GAMEEVENT.EscCloseAlert:
                break;
        }
    }
    void ShowMissionIcon()
    {
        bool IfInAtlas = false;
        // The first pass only checks whether any bundled atlas has the mission sprite. The second
        // pass takes the first atlas that does.
        for (int i = 0; i < this.PrefabIconAtlas.Length; i++)
        {
            if (this.PrefabIconAtlas[i].GetListOfSprites().Contains(m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission))
            {
                IfInAtlas = true;
            }
        }
        if (IfInAtlas)
        {
            for (int i = 0; i < this.PrefabIconAtlas.Length; i++)
            {
                if (this.PrefabIconAtlas[i].GetListOfSprites().Contains(m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission))
                {
                    MissionIcon.atlas = this.PrefabIconAtlas[i];
                    break;
                }
            }
            MissionIcon.spriteName = m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission;
        }
        else
        {
            //绘制在登陆资源包中
            string IconResPath = "icon/" + m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpOpenMission + ".png";
            // If the file is missing, the icon stays as it was, but the 124 scale below still
            // applies.
            if (m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(IconResPath))
            {
                Texture2D LvBtnResPackTexture = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(IconResPath);
                m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(MissionIcon, IconResPath, LvBtnResPackTexture, "AllPngWH", "icon");
            }
        }
        this.MissionIcon.transform.localScale = new Vector3(124, 124, 1);
    }
    void LoadFinsh_CallBack(string xml)
    {
        // Any other value closes the alert and returns to "Scence".
        if (xml == "1")
        {
            m_IsCanEnterGame = true;
        }
        else
        {
            OnClickClose();
            m_ControlMgr.m_ResHelper.F_CleanAllLoadResPack();
            m_ControlMgr.m_DBMgr.F_ChangeScence("Scence", false, true, false, false);
        }
    }
}
