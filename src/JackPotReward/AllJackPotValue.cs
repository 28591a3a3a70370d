/*
 * One row of the jackpot value table. InitAllJackpotValue shows the amount with a "$" prefix and
 * loads a background and a marker image, both numbered by Index, from the current mission's pack.
 * The parent then calls SetValueTrue once per pick of this row's type.
 */
using UnityEngine;

public class AllJackPotValue_pre : ViewBase
{
    public UISprite Covert;
    public UISprite[] Content;
    public UILabel ConteneLab;
    public TweenAlpha[] Contentalpha;
    public GameObject[] ContentEff;
    public GameObject ContentEnd;

    public void InitAllJackpotValue(GameObject Father, int Index,string JackpotName)
    {
        safeUseDB();
        ConteneLab.text = "$"+JackpotName ;

        string spriteName = "JackpotValueBg" + Index.ToString();
        string NowMission = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        Texture2D texture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(NowMission, spriteName);
        if (texture != null)
        {
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(Covert, spriteName, texture, "AllPngWH", "AllJackpot");
            Covert.MakePixelPerfect();
        }

        // The same marker texture is applied to all three Content sprites, so Content needs at
        // least three entries.
        spriteName = "JackpotValue" + Index.ToString();
        texture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(NowMission, spriteName);
        if (texture != null)
        {
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(Content[0], spriteName, texture, "AllPngWH", "AllJackpot");
            Content[0].MakePixelPerfect();
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(Content[1], spriteName, texture, "AllPngWH", "AllJackpot");
            Content[1].MakePixelPerfect();
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(Content[2], spriteName, texture, "AllPngWH", "AllJackpot");
            Content[2].MakePixelPerfect();
        }
        
    }

    public void SetValueTrue(int index)
    {
        Content[index].enabled = true;
        Contentalpha[index].enabled = true;
        ContentEff[index].SetActive(true);
        // Lighting the last marker also shows ContentEnd; with three markers, this happens on the
        // third pick.
        if (index == Content.Length - 1)
        {
            ContentEnd.SetActive(true);
        }
    }

    void Start()
    {

    }
    void Update()
    {

    }
}
