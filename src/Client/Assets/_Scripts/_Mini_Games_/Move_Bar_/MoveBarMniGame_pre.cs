/*
 * Runs a pick-the-icons bonus round. Each click on a Main icon reveals the next multiplier from
 * TopCollectMinigame and lights one slot in the matching Title row. Multipliers are revealed in
 * click order, not by which icon is clicked. When any row gets its third light, GameEnd shows the
 * multipliers behind the icons that were never clicked, shrinks the view and destroys it.
 * OnDestroy then pays RewardCoins and opens the MoveBarWinStep alert with "5". While the view
 * exists, Update keeps MoveBar_pre's collect sprites hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoveBarMniGame_pre : ViewBase, AlertHandler, EventHandler
{

    public GameObject[] Main;
    public GameObject[] Title;
    public GameObject[] Multiple;

    public UISprite BG;
    public UISprite x5bgBG;
    public UISprite x3bgBG;
    public UISprite x2bgBG;

    public UILabel WinNumLab;

    /// <summary>
    /// Counts the icons opened so far. It is also the index into TopCollectMinigame of the next
    /// multiplier to reveal.
    /// </summary>
    int Num = 0;


    /// <summary>
    /// Holds the zero-based slots the player has clicked. GameEnd reveals every slot not listed
    /// here.
    /// </summary>
    List<int> HasOpen = new List<int>();

    /// <summary>
    /// One counter per Title row, each starting at 1. The value is the name of the next child to
    /// light, so a counter reaching 4 means three matches in that row.
    /// </summary>
    int red = 1, green = 1, bule = 1;

    void Start()
    {
        safeUseDB();
        InitBG();
        for (int i = 0; i < Multiple.Length; i++)
        {
            // Renames each Multiple object by position, using the same table that OnClickGoto
            // reads in click order.
            Multiple[i].GetComponent<UISprite>().name = "x" + m_ControlMgr.m_DBMgr.m_slotsDB.TopCollectMinigame[i];
        }
        WinNumLab.text = "$"+m_ControlMgr.m_DBMgr.m_slotsDB.OnlyRewardCoins.ToString("n0");
    }

    void InitBG()
    {

        string mission = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;

        string CustomControlName_BG = "MiniGamebg";
        Texture2D BG_texture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(mission, CustomControlName_BG);
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(BG, CustomControlName_BG, BG_texture, "AllPngWH", string.Empty);
        BG.MakePixelPerfect();


        string CustomControlName_x2bg = "x2bg";
        BG_texture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(mission, CustomControlName_x2bg);
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(x2bgBG, CustomControlName_x2bg, BG_texture, "AllPngWH", string.Empty);

        string CustomControlName_x3bg = "x3bg";
        BG_texture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(mission, CustomControlName_x3bg);
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(x3bgBG, CustomControlName_x3bg, BG_texture, "AllPngWH", string.Empty);

        string CustomControlName_x5bg = "x5bg";
        BG_texture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(mission, CustomControlName_x5bg);
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(x5bgBG, CustomControlName_x5bg, BG_texture, "AllPngWH", string.Empty);

        string CustomControlName_MiniGameIcon = "MiniGameIcon";
        BG_texture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(mission, CustomControlName_MiniGameIcon);
        // Every Main icon gets the same MiniGameIcon texture and is resized to its pixel size.
        for (int i = 0; i < Main.Length; i++)
        {
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(Main[i].GetComponent<UISprite>(), CustomControlName_MiniGameIcon, BG_texture, "AllPngWH", string.Empty);
            Main[i].GetComponent<UISprite>().MakePixelPerfect();
        }


    }
    #region EventHandler 成员

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
    }
    #endregion

    #region AlertHandler 成员

    public void F_ShowAlert(string Parameter)
    {

    }

    #endregion

    void Update()
    {
        // Runs every frame and looks up the bar object by name, so the collect sprites stay hidden
        // for as long as this view exists. GameObject.Find returns null if MoveBarObj is absent,
        // and the next line then throws.
        MoveBar_pre MoveBar = GameObject.Find("MoveBarObj").GetComponent<MoveBar_pre>();
        for (int i = 0; i < MoveBar.SpriteCollects.Length; i++)
        {
            MoveBar.SpriteCollects[i].SetActive(false);
        }
    }

    void OnClickGoto(GameObject indexObj)
    {

        // The collider is turned off first so the same icon cannot be picked twice.
        indexObj.GetComponent<BoxCollider>().enabled = false;
        // The slot number comes from the object name; "Icon3" gives 3, which maps to Multiple[2]
        // and HasOpen entry 2.
        int index = int.Parse(indexObj.name.Replace("Icon", string.Empty));
        HasOpen.Add(index - 1);
        // The multiplier depends only on how many icons were opened before, not on which icon was
        // clicked.
        string multiple = "x" + m_ControlMgr.m_DBMgr.m_slotsDB.TopCollectMinigame[Num];
        string mission = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;

        Texture2D icon_tex = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(mission, multiple);
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(Multiple[index - 1].GetComponent<UISprite>(), multiple, icon_tex, "AllPngWH", string.Empty);
        Multiple[index - 1].GetComponent<UISprite>().MakePixelPerfect();
        Multiple[index - 1].SetActive(true);
        indexObj.GetComponent<TweenAlpha>().enabled = true;

        // Example: if the table starts 2, 3, 2, 5, 2, then the x2 reveals light children "1", "2"
        // and "3" of Title[0]. That raises bule to 4 on the fifth click, which ends the game.
        switch (multiple)
        {
            case "x2":
                Title[0].transform.FindChild(bule.ToString()).gameObject.SetActive(true);
                bule++;
                if (bule == 4)
                {
                    GameEnd();
                }
                break;
            case "x3":
                Title[1].transform.FindChild(green.ToString()).gameObject.SetActive(true);
                green++;
                if (green == 4)
                {
                    GameEnd();
                }
                break;
            case "x5":
                Title[2].transform.FindChild(red.ToString()).gameObject.SetActive(true);
                red++;
                if (red == 4)
                {
                    GameEnd();
                }
                break;
        }
        Num++;
    }

    void GameEnd()
    {
        string mission = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
        string multiple = string.Empty;
        for (int i = 0; i < Multiple.Length;i++ )
        {
            if (!HasOpen.Contains(i))
            {
                // GameEnd runs before OnClickGoto's Num++, so Num still points at the entry just
                // shown, and the pre-increment takes the next unused one. After five clicks, Num
                // is 4 here, so the first unopened slot shows entry 5.
                multiple = "x" + m_ControlMgr.m_DBMgr.m_slotsDB.TopCollectMinigame[++Num];
                Texture2D icon_tex = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(mission, multiple);
                m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(Multiple[i].GetComponent<UISprite>(), multiple, icon_tex, "AllPngWH", string.Empty);
                Multiple[i].GetComponent<UISprite>().MakePixelPerfect();

                Main[i].GetComponent<BoxCollider>().enabled = false;
                Main[i].GetComponent<TweenAlpha>().enabled = true;
                Multiple[i].SetActive(true);
            }
        }
        // The tween is played backwards to shrink the view. The 2.2-second delay lets that
        // animation finish before the object is removed.
        HasOpen.Clear();
        GetComponent<TweenScale>().Play(false);
        Destroy(gameObject, 2.2f);

    }
    void OnDestroy()
    {
        // Destroying the view pays the reward and opens the coins summary, which
        // MoveBarWinStep_Pre handles as parameter "5".
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.AddCoin, m_ControlMgr.m_DBMgr.m_slotsDB.RewardCoins);
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel);
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.MoveBarWinStep, "5",null);
    }
}
