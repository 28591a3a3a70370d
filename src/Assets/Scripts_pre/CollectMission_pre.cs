/*
 * Shows a scrolling list of collect missions, driven by CollectMission events that carry a type
 * code. Start requests the mission data; type 0 shows the list and builds one box per mission,
 * types 1 and 4 close the popup, and type 3 credits the box bonus to the player and requests the
 * data again after three seconds. OnClickRankClose requests the bonus for a level, destroys all
 * boxes and shows the loading view. m_InfoList holds the built boxes from a build until that
 * cleanup.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectMission_pre : ViewBase , AlertHandler, EventHandler
{
    public GameObject All;
    public GameObject LoadingAdmin;
    public GameObject CollectMissionInfo;
    public GameObject ListRoot;
    public UIDraggablePanel ListDrag;

    private int m_BoxHeght     = -126;
    private int m_StartY       =  290;

    private int m_CanDragMaxNum = 4;
    private int m_NeedShowNum = 0;

    private List<CollectMissionInfo_pre> m_InfoList = new List<CollectMissionInfo_pre>();




    //bonus delay
    private bool m_EndDeLayBonus = false;
    private float m_DelayBonusEndGo = 0f;
    private float m_DelayBonusEndTime = 3f;


    public void F_ShowAlert(string Parameter)
    {
        safeUseDB();


        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        RegisterEventHandle(EM_GAMEEVENT.CollectMission, this);
    }





    public void F_ClosedAlert()
    {


    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {

        if (EventId == EM_GAMEEVENT.EscCloseAlert)
        {

            OnClickClose();
        }
        else if (EventId == EM_GAMEEVENT.CollectMission)
        {
            // Parameter1 must be a boxed int; 2 and any other unlisted code do nothing.
            int type = (int)Parameter1;


            if (type == 0)
            {
                All.SetActive(true);
                LoadingAdmin.SetActive(false);
                InitCollectMission();

            }
            else if (type == 1)
            {
                OnClickClose();


            }
            else if (type == 3)
            {
                // Setting this flag makes Update call F_GetCollectMission again once more than 3
                // seconds have passed.
                m_EndDeLayBonus = true;  // refresh list after 3 sec

                //1 change my gold
                m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPointOnly(m_ControlMgr.m_DBMgr.m_LvDB.V_CollectBoxBonus);
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.OnlyAddCoinAdmin, m_ControlMgr.m_DBMgr.m_LvDB.V_CollectBoxBonus, true);



            }
            else if (type == 4)
            {

                OnClickClose();


            }











        }


    }

    private void OnClickClose()
    {

        UnregisterObjEvent(this);

        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);

    }

    private void Start()
    {

        m_ControlMgr.m_DBMgr.m_LvDB.F_GetCollectMission();//REQ ALERT INFO

    }



    private void Update()
    {


        if (m_EndDeLayBonus)
        {

            m_DelayBonusEndGo += Time.deltaTime;

            if (m_DelayBonusEndGo > m_DelayBonusEndTime)
            {
                m_EndDeLayBonus = false;
                m_DelayBonusEndGo = 0;


                m_ControlMgr.m_DBMgr.m_LvDB.F_GetCollectMission();//REQ ALERT INFO


            }


        }



    }


    //Collect start

    private void InitCollectMission()
    {

        // The scroll returns to the top before boxes are added.
        ListDrag.verticalScrollBar.scrollValue = 0;

        // Boxes are added without removing existing ones, so the previous list must already be
        // cleared by CleanAllObjAndRes.
        m_NeedShowNum = m_ControlMgr.m_DBMgr.m_LvDB.V_CollectMission.Count;

        for (int i = 0; i < m_NeedShowNum; i++)
        {
            CreateBox(i);

        }

        CheckCanDragItem();






    }



    private void CreateBox(int index)
    {

        GameObject rankObj = (GameObject)Instantiate(CollectMissionInfo);
        rankObj.name = "RankBox_" + index;
        rankObj.transform.parent = ListRoot.transform;
        // Boxes stack downward by 126 units from y 290: index 0 sits at 290, index 3 at -88, all
        // at z -1.
        rankObj.transform.localPosition = new Vector3(0, (m_StartY + index * m_BoxHeght), -1);
        rankObj.transform.localScale = new Vector3(1, 1, 1);

        CollectMissionInfo_pre rankObjScript = rankObj.GetComponent<CollectMissionInfo_pre>();

        // A box lacking CollectMissionInfo_pre is not added to m_InfoList, so CleanAllObjAndRes
        // never destroys it.
        if (rankObjScript != null)
        {
            rankObjScript.F_InitCollectMisInfo(gameObject, index);

            m_InfoList.Add(rankObjScript);

        }





    }





    private void CheckCanDragItem()
    {
        // Dragging is enabled only for five or more missions; four or fewer stay fixed.
        if (m_NeedShowNum > m_CanDragMaxNum)
        {

            ListDrag.enabled = true;
        }
        else
        {
            ListDrag.enabled = false;

        }



    }



    private void CleanAllObjAndRes()
    {

        int cnt = m_InfoList.Count;

        for (int i = 0; i < cnt; i++)
        {
            Destroy(m_InfoList[i].gameObject);
        }

        m_InfoList.Clear();






    }

    private void OnClickRankClose(string lv)
    {
        m_ControlMgr.m_DBMgr.m_LvDB.F_GetCollectMissionBonus(lv);

        // Boxes are cleared right after the bonus request, so the list is empty before the next
        // type 0 rebuild.
        CleanAllObjAndRes();

        All.SetActive(false);
        LoadingAdmin.SetActive(true);


    }



}
