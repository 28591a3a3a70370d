/*
 * Handles the slot scene's back key and buttons. Escape closes an open alert by event or starts
 * the back-to-lobby confirmation, whose result arrives in CloseBackToLobby. The pay table is
 * reused, but each opening gets a new background.
 */
using UnityEngine;

/*
 * 老虎机场景的视图(在Camera上), 用来判断当前是否在游戏场景; 赔率表和回大厅按钮, 返回键
 */
public class GameView : ViewBase
{
    //赔率表和它的背景
    public GameObject PlayTablePre;
    public GameObject PlayTableBGPre;
    private GameObject m_PlayTable;

    private void Update()
    {
        //返回键: 有弹窗时关掉弹窗, 否则问是否回大厅
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (m_ControlMgr.m_AlertMgr.F_IsHasAlert())
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EscCloseAlert, null, null);
            }
            else
            {
                OnClickBackToLobby();
            }
        }
    }

    #region 按钮
    //打开赔率表: 赔率表建一次, 背景每次新建(结束时赔率表删掉它)
    private void OnClickPlayTable()
    {
        if (m_PlayTable == null)
        {
            // A destroyed table compares equal to null in Unity, so the next opening recreates it.
            m_PlayTable = (GameObject)Instantiate(PlayTablePre);
        }
        GameObject bg = (GameObject)Instantiate(PlayTableBGPre);
        bg.GetComponent<PlayTableSonBG_pre>().F_InitPlayTableFather(m_PlayTable);
        m_PlayTable.GetComponent<PlayTablePanel_pre>().F_InitPlayTable(bg, "PlayTable");
    }

    //回大厅: 先确认
    private void OnClickBackToLobby()
    {
        // The name CloseBackToLobby is passed as a string along with this gameObject, so it must
        // match the method's name.
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.BackToLobby, string.Empty, gameObject, "CloseBackToLobby", true);
    }

    private void CloseBackToLobby()
    {
        // Any return value other than OK keeps the player in the game.
        if (m_ControlMgr.m_AlertMgr.V_getLastAlertRetVal == EM_AlertRetVal.OK)
        {
            m_ControlMgr.m_DBMgr.F_ChangeScence("Scence", false, false);
        }
    }
    #endregion
}
