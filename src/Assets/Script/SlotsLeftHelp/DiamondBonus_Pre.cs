/*
 * Fills the collection-bonus alert from the slots data and picks a caption and title effect by the
 * bonus name, the current mission and the bar name. For most bars the alert stays open, Update
 * plays the collect sound once after 0.8 seconds, and closing stops that sound and returns Cancel.
 * In the GeniesBar and HattersBar cases, the alert instead hands over at once to the MiniGame
 * scene, hides Father and shows a single minigame award. m_IfSound is set first in those cases, so
 * the delayed sound never plays.
 */
using UnityEngine;

public class DiamondBonus_Pre : ViewBase , AlertHandler {

    public GameObject Father;
    public UILabel DiamondLab;
    public UILabel BonusLab;
    public UILabel BonusTex;
    public UILabel DiamondTex;
    public UILabel MiniGameTex;
    public AudioClip CollectBonus;
    public GameObject[] TitleEff;
    AudioClip m_CollectBonus;
    AudioSource m_EffSource;
    bool m_IfSound;
    /// <summary>
    /// Seconds left before the collect sound plays. Update counts it down while m_IfSound is false.
    /// </summary>
    float m_SoundTime = 0.8f;

	public void F_ShowAlert(string Parameter){
        safeUseDB();
        initSoundEff();
        DiamondLab.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_IconFullNumOld.ToString("n0");
        BonusLab.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_IconColl.ToString("n0");
        MiniGameTex.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(60025));
        // A non-empty bonus name takes priority over every bar-based caption below. In that case
        // only AlohaBeach and WalletBar get a title effect.
        if(m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBonusName != string.Empty){
            BonusTex.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBonusName;
            if(m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name == "AlohaBeach"){
                TitleEff[1].SetActive(true);
            }else if(m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "WalletBar"){
                TitleEff[5].SetActive(true);
            }
        } else if(m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "DiamondBar"){
            BonusTex.text = "Diamonds collected:";
            if(m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name == "CupidsDay"){
                TitleEff[4].SetActive(true);
            }else{
                TitleEff[2].SetActive(true);
            }
        }else if(m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "ArcticBar"){
            BonusTex.text = "Icicles collected:";
            TitleEff[3].SetActive(true);
        } else if(m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "TellersBar"){
            BonusTex.text = "Lucky charms collected:";
            TitleEff[0].SetActive(true);
        }else if(m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "GeniesBar"){
            // Setting m_IfSound before OnClickClose blocks Update's delayed sound, because this
            // branch loads the mini game instead of waiting.
            m_IfSound = true;
            OnClickClose();
            Father.SetActive(false);
            BonusTex.text = "Genies collected:";
            TitleEff[6].SetActive(true);
            DiamondTex.text = "MiniGame awarded:";
            BonusLab.text = "1";
            MiniGameTex.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10111));
        }else if(m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "HattersBar"){
            m_IfSound = true;
            OnClickClose();
            Father.SetActive(false);
            BonusTex.text = "Hatters collected:";
            TitleEff[7].SetActive(true);
           DiamondTex.text = "MiniGame awarded:";
            BonusLab.text = "1";
            MiniGameTex.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10111));
        }

	}
    void CloseMiniGame(){
        m_ControlMgr.m_DBMgr.m_RedoubleDB.F_InitMiniGame();
        m_ControlMgr.m_DBMgr.F_ChangeScence("MiniGame",false, false, true, false);
    }
	void OnClickClose(){
        // These two bars end by loading the mini game, so the sound stop and the Cancel result
        // below are skipped for them.
        if(m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "GeniesBar" || m_ControlMgr.m_DBMgr.m_slotsDB.V_DiamondBarName == "HattersBar"){
            CloseMiniGame();
            return;
        }
        if (m_EffSource != null){
            m_EffSource.Stop();
        }
		m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
	}

    // Use this for initialization
    void Start () {
        
    }
    
    // Update is called once per frame
    void Update () {
        if(!m_IfSound){
            m_SoundTime -= Time.deltaTime;
            if(m_SoundTime<0){
                m_IfSound = true;
                // The clip plays only when effects are not turned off. m_IfSound is already set,
                // so the sound is tried only once.
                if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close)
                {
                    m_EffSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_CollectBonus, false);
                }
            }
        }
    }
    void initSoundEff(){
        string str = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        // Uses Unity's object-to-bool test: a CollectBonus clip in the mission's pack wins,
        // otherwise the inspector-assigned clip is the fallback.
        if(m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(str, "CollectBonus")){
            m_CollectBonus = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(str, "CollectBonus");
        } else {
            m_CollectBonus = CollectBonus;
        }
    }
}
