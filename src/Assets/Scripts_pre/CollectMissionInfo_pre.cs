/*
 * Fills one collect-mission row from the entry at the given index of the level database's collect
 * list. On click, it passes that entry's level to the parent object by message.
 */
using UnityEngine;

/*
 * 收集任务列表中的一项: 关卡, 进度, 奖励; 完成后可领取
 */
public class CollectMissionInfo_pre : ViewBase
{
    public UILabel NameLab;
    public UILabel NumLab;
    public UILabel BonusLab;
    public UISlider NumBar;
    public GameObject CollectBtn;
    GameObject m_Father;
    string m_Lv;

    public void F_InitCollectMisInfo(GameObject father, int index)
    {
        safeUseDB();
        m_Father = father;
        LevelDB.CollectMisInfo info = m_ControlMgr.m_DBMgr.m_LvDB.V_CollectMission[index];
        m_Lv = info.Lv;
        NameLab.text = info.Name;
        NumLab.text = info.Now + "/" + info.All;
        BonusLab.text = info.Bonus.ToString("n0");
        // For example, Now 3 and All 5 give the label 3/5 and a bar of 0.6, and the collect button
        // stays hidden until Now reaches All.
        NumBar.sliderValue = (float)info.Now / info.All;
        CollectBtn.SetActive(info.Now >= info.All);
    }

    //领取奖励(完成的任务才有按钮)
    void OnClickCollect()
    {
        if (CollectBtn.activeSelf)
        {
            m_Father.SendMessage("OnClickRankClose", m_Lv);
        }
    }
}
