/*
 * Alert that shows a localized line built from the current mission's minimum bet times its open
 * rule and lets the WildYes sprite be toggled. Closing reports Cancel, and sets HighRollerOnce
 * first if the sprite is on.
 */
using UnityEngine;

public class HighRoller_pre : ViewBase,AlertHandler
{
    public UILabel MyLab;
    public UISprite WildYes;
	void Start () 
    {
        safeUseDB();
        // Example: MinBet 2000 and OpenRule 5 give 10000, which "n0" formats with group
        // separators, such as "10,000".
        MyLab.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10344),(m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.MinBet * m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.OpenRule).ToString("n0"));
	}

    void Update ()
    {
	
	}
	public void F_ShowAlert (string Parameter){}
	public void F_ClosedAlert () {OnClickClose();}
    void OnClickShow()
    {
        if(WildYes.enabled)
        {
            WildYes.enabled = false;
        }
        else
        {
            WildYes.enabled = true;
        }
    }
    void OnClickClose()
    {
        // WildYes's enabled state is the toggle value that OnClickShow flips.
        if (WildYes.enabled)
        {
            m_ControlMgr.m_DBMgr.m_slotsDB.HighRollerOnce = true;
        }
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
    }
}
