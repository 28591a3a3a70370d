/*
 * Shows the result popup for the move-bar rewards. F_ShowAlert picks coins or free-spin text, plus
 * a button texture name, from the step parameter. Start then loads the art and closes the popup
 * itself after 10 seconds. Closing is also triggered by an Esc event. On close, the popup credits
 * coins or applies the free-spin bonus, clears the pending reward step, and sends CanSpin.
 */
using UnityEngine;

public class MoveBarWinStep_Pre : ViewBase, AlertHandler, EventHandler
{

    public UISprite BG;
    public UISprite ButtonBG;

    public UILabel label1, label2,label3;

    /// <summary>
    /// Only F_ShowAlert assigns this, and InitBG reads it. The button art therefore depends on
    /// F_ShowAlert having run before Start.
    /// </summary>
    string ButtonBGName = string.Empty;

    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        InitBG();

        // Invoke finds the method by its name string, so renaming OnClickGoto silently stops the
        // automatic close.
        Invoke("OnClickGoto", 10f);

    }

    void InitBG()
    {

        string mission = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;

        string CustomControlName_BG = "WinStepBG";
        Texture2D BG_texture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(mission, CustomControlName_BG);
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(BG, CustomControlName_BG, BG_texture, "AllPngWH", string.Empty);
        BG.MakePixelPerfect();

        string CustomControlName_X = ButtonBGName;
        BG_texture = m_ControlMgr.m_ResHelper.F_GetTextureInResPack(mission, CustomControlName_X);
        m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(ButtonBG, CustomControlName_X, BG_texture, "AllPngWH", string.Empty);
        ButtonBG.MakePixelPerfect();
    }

    #region EventHandler 成员

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        switch (EventId)
        {
            case EM_GAMEEVENT.EscCloseAlert:
                OnClickClose();
                break;
        }
    }
    #endregion

    #region AlertHandler 成员

    public void F_ShowAlert(string Parameter)
    {


        // Steps "1", "3" and "5" show RewardCoins as coins. Steps "2" and "4" show FreeSpinNum as
        // free spins. Any other value leaves the labels and ButtonBGName unchanged.
        switch (Parameter)
        {
            case "1":
                label1.text = "You Earned";
                label2.text = m_ControlMgr.m_DBMgr.m_slotsDB.RewardCoins.ToString("n0");
                label3.text = "Coins";
                ButtonBGName = "WinStepCoinsBG";
                break;
            case "2":
                label1.text = "You Earned";
                label2.text = m_ControlMgr.m_DBMgr.m_slotsDB.FreeSpinNum.ToString();
                label3.text = "Free Spins";
                ButtonBGName = "WinStepStartBG";
                break;
            case "3":
                label1.text = "You Earned";
                label2.text = m_ControlMgr.m_DBMgr.m_slotsDB.RewardCoins.ToString("n0");
                label3.text = "Coins";
                ButtonBGName = "WinStepCoinsBG";
                break;
            case "4":
                label1.text = "You Earned";
                label2.text = m_ControlMgr.m_DBMgr.m_slotsDB.FreeSpinNum.ToString();
                label3.text = "Free Spins";
                ButtonBGName = "WinStepStartBG";
                break;
            case "5":
                label1.text = "You Earned";
                label2.text = m_ControlMgr.m_DBMgr.m_slotsDB.RewardCoins.ToString("n0");
                label3.text = "Coins";
                ButtonBGName = "WinStepCoinsBG";
                break;
        }
        
    }
    #endregion

    public void OnClickClose()
    {
        // Clears the pending reward step so that MoveBar_pre.CreatReward does not repeat it.
        m_ControlMgr.m_DBMgr.m_slotsDB.StartRewardTopCollectNum = 0;
        // The payout branch is chosen from the label text that F_ShowAlert set, so those strings
        // must match exactly.
        if (label3.text == "Coins")
        {
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.OnlyAddCoinAdmin, m_ControlMgr.m_DBMgr.m_slotsDB.RewardCoins,false);
            m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPointOnly(m_ControlMgr.m_DBMgr.m_slotsDB.RewardCoins);
            
        }
        else if (label3.text == "Free Spins")
        {
            m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.OK);
            if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfTopFreeSpin)
            {
                m_ControlMgr.m_DBMgr.m_slotsDB.V_IfTopFreeSpin = false;
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.AddRank, 3);
            }
        }

        // MoveBar_pre answers CanSpin by running CheckOpenBar, which switches the bar into or out
        // of free-spin mode.
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.CanSpin);
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo);

    }

    /// <summary>
    /// Target of the 10-second Invoke in Start; it closes the popup exactly as a manual close does.
    /// </summary>
    void OnClickGoto()
    {
        OnClickClose();
    }

}
