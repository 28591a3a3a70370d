/*
 * Respin intro alert with two panels, each of which closes itself on a timer. Start fills the
 * first panel with the remaining respin count, the mission icon and a sound, then arms a 2.5
 * second timer. It skips this when F_ShowAlert("1") has already switched to the second panel. That
 * panel shows a mission background or icon and a localized count line, and arms a 3 second timer.
 * Every exit (a timer, the Esc event or F_ClosedAlert) goes through OnClickStart, which stops the
 * sound, unregisters events, reports OK and frees the images tagged "icon".
 */
using UnityEngine;

public class ReSpinStart_pre : ViewBase,AlertHandler, EventHandler
{
    public GameObject FirstObj;
    public GameObject SecondObj;
    public UILabel FreeSpinNumTitle;
    public UILabel FreeSpinNum;
    public UIAtlas[] PrefabIconAtlas;
    public UISprite MissionIcon;

    public UILabel FreeSpinNumTitle2;
    public UILabel FreeSpinNum2;
    public UISprite MissionIcon2;
    AudioSource m_EffSource;
    public AudioClip SoundEff;
    /// <summary>
    /// First-panel auto-close timer: Update counts m_TimeGo up to m_Time seconds.
    /// </summary>
    bool m_Ifdelay = false;
    float m_TimeGo = 0;
    float m_Time = 2.5f;
    /// <summary>
    /// Second-panel timer, set by F_ShowAlert("1"). Start also reads it to skip building the first
    /// panel when that call came first.
    /// </summary>
    bool m_Ifdelay2 = false;
    float m_TimeGo2 = 0;
    float m_Time2 = 3;
    public UISprite BGUp;
	void Start ()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        // F_ShowAlert can run before Start, so a true m_Ifdelay2 here means the second panel is
        // already showing.
        if (!m_Ifdelay2)
        {
            // Shows one less than V_RespinAll; for example, V_RespinAll 4 shows 3.
            FreeSpinNum.text = (m_ControlMgr.m_DBMgr.m_slotsDB.V_RespinAll - 1).ToString();
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close)
            {
                m_EffSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(SoundEff, false);
            }
            bool IfInAtlas = false;
            // The first pass only checks whether any bundled atlas holds a sprite named after the
            // mission. The second pass then takes the first atlas that does, so with matches in
            // atlases 0 and 2, atlas 0 is used.
            for (int i = 0; i < this.PrefabIconAtlas.Length; i++)
            {
                if (this.PrefabIconAtlas[i].GetListOfSprites().Contains(m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name))
                {
                    IfInAtlas = true;
                }
            }
            if (IfInAtlas)
            {
                for (int i = 0; i < this.PrefabIconAtlas.Length; i++)
                {
                    if (this.PrefabIconAtlas[i].GetListOfSprites().Contains(m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name))
                    {
                        MissionIcon.atlas = this.PrefabIconAtlas[i];
                        break;
                    }
                }
                MissionIcon.spriteName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
            }
            else
            {
                // Fallback: load the icon from an "icon/<mission>.png" file. If that file is
                // absent, the sprite keeps whatever it had.
                string IconResPath = "icon/" + m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name + ".png";
                if (m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(IconResPath))
                {
                    Texture2D LvBtnResPackTexture = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(IconResPath);
                    m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(MissionIcon, IconResPath, LvBtnResPackTexture, "AllPngWH", "icon");
                }
            }
            // The scale is applied in both branches, even when no icon was found.
            this.MissionIcon.transform.localScale = new Vector3(250, 250, 1);
            m_Ifdelay = true;
        }

    }

    void Update ()
    {
	    if (m_Ifdelay)
        {
            m_TimeGo += Time.deltaTime;
            // The comparison is strict, so the alert closes on the first frame after 2.5 seconds
            // have passed.
            if (m_TimeGo > m_Time)
            {
                m_Ifdelay = false;
                m_TimeGo = 0;
                OnClickStart();
            }
        }
        if (m_Ifdelay2)
        {
            m_TimeGo2 += Time.deltaTime;
            if (m_TimeGo2 > m_Time2)
            {
                m_Ifdelay2 = false;
                m_TimeGo2 = 0;
                OnClickStart();
            }
        }
	}
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        switch (EventId)
        {
            // Esc closes early with the same OK result as the timers.
            case EM_GAMEEVENT.EscCloseAlert:
                {
                    OnClickStart();
                }
                break;
        }
    }
    /// <summary>
    /// Shared close path. It reports OK and then deletes the images registered under the "icon" tag
    /// by the icon loaders in this class.
    /// </summary>
    void OnClickStart()
    {
        if (m_EffSource != null)
        {
            m_EffSource.Stop();
        }
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.OK, string.Empty, string.Empty);
        m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("icon", false);
    }
    public void F_ShowAlert(string Parameter)
    {
        if (Parameter == "1")
        {
            string BGName = string.Empty;
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RespinLab != string.Empty)
            {
                BGName = "ReSpinBG2";
                // The extra title line appears only when V_RespinNum equals V_RespinAll - 1.
                // Otherwise the count label is moved to its parent's origin instead.
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_RespinNum != m_ControlMgr.m_DBMgr.m_slotsDB.V_RespinAll - 1)
                {
                    FreeSpinNum2.transform.localPosition = Vector3.zero;
                }
                else
                {
                    FreeSpinNumTitle2.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10300), (m_ControlMgr.m_DBMgr.m_slotsDB.V_RespinAll - 1).ToString());
                    FreeSpinNumTitle2.enabled = true;
                }
            }
            else
            {
                BGName = "ReSpinBG";
            }
            string SlotsResPath = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
            // Looks for a texture named BGName in the mission's resource pack. A null result sends
            // the panel to the fallback of title label plus mission icon.
            Texture2D TempTexture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(SlotsResPath, BGName);
            if (TempTexture != null)
            {
                m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(BGUp, BGName, TempTexture, "AllPngWH", "icon");
                BGUp.MakePixelPerfect();
            }
            else
            {
                FreeSpinNumTitle.enabled = true;
                bool IfInAtlas = false;
                for (int i = 0; i < this.PrefabIconAtlas.Length; i++)
                {
                    if (this.PrefabIconAtlas[i].GetListOfSprites().Contains(m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name))
                    {
                        IfInAtlas = true;
                    }
                }
                if (IfInAtlas)
                {
                    for (int i = 0; i < this.PrefabIconAtlas.Length; i++)
                    {
                        if (this.PrefabIconAtlas[i].GetListOfSprites().Contains(m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name))
                        {
                            MissionIcon2.atlas = this.PrefabIconAtlas[i];
                            break;
                        }
                    }
                    MissionIcon2.spriteName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
                }
                else
                {
                    string IconResPath = "icon/" + m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name + ".png";
                    if (m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(IconResPath))
                    {
                        Texture2D LvBtnResPackTexture = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(IconResPath);
                        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(MissionIcon2, IconResPath, LvBtnResPackTexture, "AllPngWH", "icon");
                    }
                }
                this.MissionIcon2.transform.localScale = new Vector3(250, 250, 1);
            }

            FirstObj.SetActive(false);
            SecondObj.SetActive(true);
            // String 10283 receives two values: V_RespinAll - V_RespinNum and V_RespinAll - 1. For
            // example, V_RespinAll 4 and V_RespinNum 2 give 2 and 3.
            FreeSpinNum2.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10283), (m_ControlMgr.m_DBMgr.m_slotsDB.V_RespinAll - m_ControlMgr.m_DBMgr.m_slotsDB.V_RespinNum).ToString(), (m_ControlMgr.m_DBMgr.m_slotsDB.V_RespinAll - 1).ToString());
            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close)
            {
                m_EffSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(SoundEff, false);
            }
            // Arms the 3 second auto-close for this panel.
            m_Ifdelay2 = true;
        }
    }
    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickStart();
    }
}
