/*
 * Drives a limited-time activity button with a countdown. Activity info comes from F_GetDouble(8)
 * at Start and again on each ActiveOk event. Every frame, while that info exists and CountTime is
 * positive, CountTime drops once per accumulated second and the label is reformatted. Every ten
 * seconds the button is turned on if the activity's back image exists in resources; otherwise it
 * is turned off. While the button is on, Title and CoolDown swap every three seconds, and a click
 * opens the ActiveInfo alert.
 */
using UnityEngine;
using System;
public class TruBo_pre : ViewBase, EventHandler
{
    public GameObject Father;
    public UILabel Title;
    public UILabel CoolDown;
    public BoxCollider CollBox;
    public GameObject Eff;

    private float m_Refresh = 0;
    private bool m_IfStartChange = false;
    private float m_ChangeTimeGo = 0;
    private float m_ChangeTime = 3f;

    private string m_BackImg = string.Empty;
    /// <summary>
    /// Starting at the interval means the first image check runs on the first frame that has
    /// CountTime positive.
    /// </summary>
    private float m_checkPicTimeGo = 10;
    private float m_checkPicTime = 10f;

	private SettingDB.ActivityInfo m_LimitInfo = null;
	void Start()
	{
        safeUseDB();
		RegisterEventHandle(EM_GAMEEVENT.ActiveOk,this);
        m_LimitInfo = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetDouble(8);
	}
	void Update()
	{
        if (m_IfStartChange)
        {
            m_ChangeTimeGo += Time.deltaTime;
            if (m_ChangeTimeGo > m_ChangeTime)
            {
                m_ChangeTimeGo = 0;
                if (Title.gameObject.activeSelf)
                {
                    CoolDown.gameObject.SetActive(true);
                    Title.gameObject.SetActive(false);
                }
                else
                {
                    CoolDown.gameObject.SetActive(false);
                    Title.gameObject.SetActive(true);
                }
            }
        }
		
		m_checkPicTimeGo += Time.deltaTime;
		if(m_LimitInfo!=null){
			if(m_LimitInfo.CountTime>0)
			{
                //已经开启
				m_Refresh+=Time.deltaTime;
				if(m_Refresh>=1f){
					// Subtracting rather than zeroing keeps the leftover fraction, but a frame
					// longer than a second still counts only one second.
					m_Refresh-=1f;
					//更新数据
					--m_LimitInfo.CountTime;
					SetInfoStr();
				}
                if (m_checkPicTimeGo > m_checkPicTime)
                {
                    m_checkPicTimeGo = 0;
                    m_BackImg = "active/" + m_LimitInfo.Id + "_back.png";
                    if (m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(m_BackImg))
                    {
                        SetInfoOn();
                    }
                }
			}else{
                //未开启
				SetInfoOff();
			}
		}else{
            //未开启
			SetInfoOff();
		}
	}
	
	public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
	{
		switch(EventId){
			case EM_GAMEEVENT.ActiveOk:
			m_LimitInfo = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetDouble(8);
			break;
		}
	}
	void SetInfoStr()
	{
		// Days are folded into hours so the text never shows them, e.g. 90061 seconds gives
		// 25:01:01; hours past 99 take three digits.
		TimeSpan ts2 = new  TimeSpan( 0, 0, m_LimitInfo.CountTime );
        if (ts2.Days > 0)
        {
            CoolDown.text = string.Format("{0:00}:{1:00}:{2:00}",ts2.Days*24+ ts2.Hours, ts2.Minutes, ts2.Seconds);
        }
        else
        {
            CoolDown.text = string.Format("{0:00}:{1:00}:{2:00}", ts2.Hours, ts2.Minutes, ts2.Seconds);
        }
	}
	
	
	public void SetInfoOn(){
        m_IfStartChange = true;
        m_ChangeTimeGo = 0;
		Father.SetActive(true);
		Eff.SetActive(true);
        // When both labels are hidden, as after SetInfoOff, the swap starts from Title; otherwise
        // the current label is kept.
        if (!CoolDown.gameObject.activeSelf && !Title.gameObject.activeSelf)
        {
            CoolDown.gameObject.SetActive(false);
            Title.gameObject.SetActive(true);
        }
		CollBox.enabled = true;
	}
	
	public void SetInfoOff(){
        m_IfStartChange = false;
        Father.SetActive(false);
        Eff.SetActive(false);
        CoolDown.gameObject.SetActive(false);
        Title.gameObject.SetActive(false);
        CollBox.enabled = false;
	}
	
	void OnClick()
	{
		m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ActiveInfo,m_ControlMgr.m_DBMgr.m_SettingDB.F_GetDoubleIndex(8),null,string.Empty,true);
	}
}
