/*
 * Runs a double-jackpot choice alert. Start replaces the background sprite with a texture loaded
 * from the current mission's resource pack. Each of the three click handlers stores its index, and
 * OnClickClose then writes that index to the slots data, returns the alert and frees the loaded
 * jackpot resources.
 */
using UnityEngine;

public class DoubleJackPot_pre :ViewBase , AlertHandler {

    public UISprite BGUp;
    int m_OnClickIndex;

	// Use this for initialization
	void Start () {
        string str = "OneJackPotDouble";
        string missionName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        Texture2D texture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(missionName,str);
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(BGUp, str, texture,
                                                              "AllPngWH", "JackPot");
        // Sizes the sprite to the new texture's pixel size, so it has to run after the atlas
        // change.
        BGUp.MakePixelPerfect();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void F_ShowAlert(string Parameter){
        safeUseDB();
	}
	
	public void F_ClosedAlert(){
		
	}

    void OnClick0()
    {
        m_OnClickIndex = 0;
        OnClickClose();
    }

    void OnClick1()
    {
        m_OnClickIndex = 1;
        OnClickClose();
    }
    void OnClick2()
    {
        m_OnClickIndex = 2;
        OnClickClose();
    }
	void OnClickClose(){
        // The index from OnClick0, OnClick1 or OnClick2 is written before the forgo result is
        // returned.
        m_ControlMgr.m_DBMgr.m_slotsDB.V_SelectedDoubleJackPot = m_OnClickIndex;
		m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
        m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("JackPot", false);
	}

}
