/*
 * Builds an inbox list by cloning InfoPre once for each new message counted in SettingDB. Each
 * clone is stacked below the last one inside ListRoot. Dragging the list is enabled only when the
 * summed box heights exceed 450. Start builds the list before the drag check, because the check
 * reads m_infoList. Closing unregisters the handler and reports forgo.
 */
using UnityEngine;
using System.Collections.Generic;

public class InBoxInfo_pre : ViewBase, AlertHandler, EventHandler
{
    public GameObject InfoPre;
    public Transform ListRoot;
    public UIDraggablePanel RootDraggable;
    /// <summary>
    /// Local y of the next box. It starts at 150 and drops by each box's V_BoxH.
    /// </summary>
    private float m_StartY = 150f;
    private float m_CanDragY = 450f;

    private List<InBoxListBox_pre> m_infoList = new List<InBoxListBox_pre>();
    #region LamAlert接口
    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        ShowInfoList();
        CheckNeedDrag();
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        switch (EventId)
        {
            case EM_GAMEEVENT.EscCloseAlert:
                {
                    OnClickClose();
                }
                break;

            default:
                break;
        }
    }
    public void F_ShowAlert(string Parameter)
    {

    }
    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }
    #endregion
    private void ShowInfoList()
    {
        Debug.Log(m_ControlMgr.m_DBMgr.m_SettingDB.V_NewInfoNum);
        for (int count = m_ControlMgr.m_DBMgr.m_SettingDB.V_NewInfoNum, i = 0; i < count; i++)
        {
            CreateInfo(i);
            // Index i matches m_infoList only while every clone carries an InBoxListBox_pre,
            // because CreateInfo adds only those.
            m_StartY -= m_infoList[i].V_BoxH;
        }
    }

    private void CreateInfo(int index)
    {
        GameObject info = (GameObject)GameObject.Instantiate(InfoPre);
        info.name = "new_" + index;
        info.transform.parent = ListRoot.transform;
        info.transform.localPosition = new Vector3(0, m_StartY, -1f);
        info.transform.localScale = new Vector3(1f, 1f, 1f);
        InBoxListBox_pre tmp_info = info.GetComponent<InBoxListBox_pre>();
        if (tmp_info != null)
        {
            tmp_info.F_InitInfo(index);
            m_infoList.Add(tmp_info);
        }

    }
    private void CheckNeedDrag()
    {
        float fullH = 0;
        for(int i=0;i<m_infoList.Count;i++)
        {
            // Sums BoxSize heights, not the V_BoxH used for placement. For example, three boxes of
            // 200 total 600, which is above 450, so dragging turns on.
            fullH += m_infoList[i].BoxSize.size.y;
        }
        if(fullH > m_CanDragY)
        {
            RootDraggable.enabled = true;
        }
        else
        {
            RootDraggable.enabled = false;
        }
    }
    
    private void OnClickClose()
    {
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty);
    }
}
