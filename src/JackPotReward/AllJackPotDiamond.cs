/*
 * One covered cell of the jackpot pick grid. InitAllJackpotDia records the parent and the cell
 * index and loads the cover image from the current mission's pack. A click goes to the parent's
 * OnClickDiamond with that index, and the parent reveals the cell through DiamondResult.
 */
using UnityEngine;

public class AllJackPotDiamond_pre : ViewBase {

    public UISprite Covert;
    public UISprite Content;
    public TweenAlpha Contentalpha;
    public BoxCollider BoxClick;
    GameObject m_Father;
    int m_Index;
    /// <summary>
    /// Set by the first DiamondResult call, so any later call does nothing. A cell already revealed
    /// in full colour keeps that look when the parent later reveals every cell dimmed.
    /// </summary>
    bool m_IfOpen=false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void InitAllJackpotDia(GameObject Father, int Index,string JackpotName)
    {
        safeUseDB();
        m_Index = Index;
        m_Father = Father;
        string spriteName = "JackpotDiaBg";
        string NowMission = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        Texture2D texture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(NowMission, spriteName);
        if (texture != null)
        {
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(Covert, spriteName, texture, "AllPngWH", "AllJackpot");
            Covert.MakePixelPerfect();
        }
        
    }

    void OnClickDiamond()
    {
        // DontRequireReceiver means no error is raised if the parent has no OnClickDiamond
        // handler.
        m_Father.SendMessage("OnClickDiamond",m_Index,SendMessageOptions.DontRequireReceiver);
    }

    public void DiamondResult(bool Result,int jackpotType)
    {
        if (!m_IfOpen)
        {
            m_IfOpen = true;
            BoxClick.enabled = false;
            Covert.enabled = false;
            // For example, jackpotType 2 loads "JackpotDia2". If the pack has no such texture,
            // Content is still shown with whatever image it already had.
            string spriteName = "JackpotDia" + jackpotType.ToString();
            string NowMission = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
            Texture2D texture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(NowMission, spriteName);
            if (texture != null)
            {
                m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(Content, spriteName, texture, "AllPngWH", "AllJackpot");
                Content.MakePixelPerfect();
            }
            Content.enabled = true;
            Contentalpha.enabled = true;
            if (!Result)
            {
                Content.color = new Color(0.5f, 0.5f, 0.5f, 1f);
            }
        }
    }


}
