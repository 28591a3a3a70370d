/*
 * A button in a level-up popup, visible only while an active object named SpeedUp exists. A click
 * stores the level-up bonus as ad coins in two DBs, queues the ad alert after 2 seconds and closes
 * the parent popup. EndVideo later requests video info.
 */
using UnityEngine;

public class VideoCoins3_pre : ViewBase
{
    public GameObject SpeedUp;
    public GameObject CoverAlert;
    public GameObject FatherAlert;

    void Start()
    {
        safeUseDB();
    }

    void Update()
    {
        if (GameObject.Find("SpeedUp") && GameObject.Find("SpeedUp").activeSelf)
        {
            SpeedUp.SetActive(true);
        }
        else
        {
            SpeedUp.SetActive(false);
        }
    }

    public void OnClick()
    {
        if (SpeedUp.activeSelf)
        {
            //屏蔽界面触控
            CoverAlert.SetActive(true);
            m_ControlMgr.m_DBMgr.m_SettingDB.V_AdCoins = m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpGetBonus.ToString();
            m_ControlMgr.m_DBMgr.m_LvDB.V_AdCoins = m_ControlMgr.m_DBMgr.m_LvDB.V_LvUpGetBonus.ToString();
			Debug.LogError("广告奖励金币："+m_ControlMgr.m_DBMgr.m_SettingDB.V_AdCoins);
            m_ControlMgr.m_PhoneHelper.ClickAdType = "3";
            // EndVideo is passed by name, so renaming that method breaks the callback.
            m_ControlMgr.m_AlertMgr.F_WaitForShowAlert(EM_AlertStyle.NotEnoughCoinsAd, 2f, "1", this.gameObject, "EndVideo");
            FatherAlert.GetComponent<PlayerLevelUpNew_pre>().OnClickclose();
        }
    }

    void EndVideo()
    {
        //窗口自动关闭 无需手动关闭
        SyncMissionAndPay();
    }

    void SyncMissionAndPay()
    {
        m_ControlMgr.m_DBMgr.m_LvDB.F_GetVideo777Info();
    }
}
