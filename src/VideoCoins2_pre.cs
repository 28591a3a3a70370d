/*
 * A shop-popup button, shown only while an active object named SpeedUp exists, that displays the
 * stored ad coins. A click opens the ad alert and closes the shop; EndVideo hides the button and
 * requests video info.
 */
using UnityEngine;

public class VideoCoins2_pre : ViewBase
{
    public GameObject SpeedUp;
    public UILabel CollectLable;
    public GameObject FatherAlert;

    void Start()
    {
        safeUseDB();
    }

    void Update()
    {
        if (GameObject.Find("SpeedUp") && GameObject.Find("SpeedUp").activeSelf)
        {
            // long.Parse runs on every visible frame and throws if V_AdCoins is not a whole
            // number, for example when it is null or empty.
            CollectLable.text = long.Parse(m_ControlMgr.m_DBMgr.m_LvDB.V_AdCoins).ToString("n0");
            SpeedUp.SetActive(true);
        }
        else
        {
            SpeedUp.SetActive(false);
        }
    }

    void OnClick()
    {
        if (SpeedUp.activeSelf)
        {
            m_ControlMgr.m_PhoneHelper.ClickAdType = "1";
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.NotEnoughCoinsAd, "1", this.gameObject, "EndVideo", true);
            FatherAlert.GetComponent<ShopNew2_pre>().F_ClosedAlert();
        }
    }

    void EndVideo()
    {
        SpeedUp.SetActive(false);
        SyncMissionAndPay();
    }

	void SyncMissionAndPay(){
		m_ControlMgr.m_DBMgr.m_LvDB.F_GetVideo777Info();
	}
}
