/*
 * Tracks the current pay-table page. On a page button message, it stops scene touch and sends
 * MissionGroupMove with the direction and the page index from before the turn.
 */
using UnityEngine;

/*
 * 赔率表各页的父物体(和UICenterOnChild在一起): 页上的左右按钮发来ChangeNextGroup/ChangeUpGroup,
 * 通知赔率表翻到后/前一页(参数: 方向, 翻页前的页号)
 */
public class PlayTableGroup_pre : ViewBase
{
    private int m_Index;

    private void ChangeNextGroup()
    {
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.ScenceTouchStop, null, null);
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.MissionGroupMove, 1, m_Index);
        m_Index = (m_Index + 1) % transform.childCount;
    }

    private void ChangeUpGroup()
    {
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.ScenceTouchStop, null, null);
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.MissionGroupMove, -1, m_Index);
        // Adding childCount keeps the result non-negative. With 3 pages, back from 0 gives 2 and
        // forward from 2 gives 0; with no children, the modulo divides by zero.
        m_Index = (m_Index + transform.childCount - 1) % transform.childCount;
    }

    //赔率表关上时回到第一页
    private void OnDisable()
    {
        m_Index = 0;
    }
}
