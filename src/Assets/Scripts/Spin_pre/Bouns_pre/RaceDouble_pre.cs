/*
 * Shows a banner for the timed activity read with key 14 from the settings DB. It counts the
 * remaining seconds down locally and hides everything when the time runs out or the entry is
 * missing. While active, Title and CoolDown swap every three seconds. About every ten seconds, the
 * existence of the activity's back image decides whether the collider is enabled for clicks. The
 * ActiveOk event re-reads the entry so a new activity can switch the banner back on.
 */
using UnityEngine;
using System;

public class RaceDouble_pre : ViewBase, EventHandler {
	public GameObject 			Father;
	public UILabel				Title;
	public UILabel				CoolDown;
	public BoxCollider			CollBox;
	public GameObject			Eff;
	private SettingDB.ActivityInfo 	m_LimitInfo;
	private float 				m_Refresh;
	private bool				m_IfStartChange;
	private float				m_ChangeTimeGo;
	private float				m_ChangeTime = 3.0f;

	/// <summary>
	/// Starts at the interval so the image check runs on the first frame with a positive countdown.
	/// </summary>
	private float				m_checkPicTimeGo = 10; 
	private float				m_checkPicTime = 10;
	private string				m_BackImg =string.Empty;
	// Use this for initialization
	void Start () {
		
		safeUseDB ();
		
		RegisterEventHandle (EM_GAMEEVENT.ActiveOk, this);
		
		m_LimitInfo = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetDouble(14);

		if (m_LimitInfo != null && m_LimitInfo.CountTime > 0) {
			SetInfoOn();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (m_IfStartChange) {
			m_ChangeTimeGo += Time.deltaTime;
			if(m_ChangeTimeGo > m_ChangeTime){
				m_ChangeTimeGo = 0;
				if(Title.gameObject.activeSelf){
					CoolDown.gameObject.SetActive(true);
					Title.gameObject.SetActive(false);
				}else{
					CoolDown.gameObject.SetActive(false);
					Title.gameObject.SetActive(true);
				}
			}
		}

		m_checkPicTimeGo += Time.deltaTime;

		if (m_LimitInfo != null) {
			if(m_LimitInfo.CountTime > 0){	
				m_Refresh += Time.deltaTime;
				// Subtracting one instead of zeroing keeps the leftover fraction, so the countdown
				// does not fall behind real time.
				if(m_Refresh >= 1.0f)
				{
					m_Refresh -= 1.0f;
					m_LimitInfo.CountTime -= 1;
					SetInfoStr();
				}

				if(m_checkPicTimeGo > m_checkPicTime)
				{
					m_checkPicTimeGo = 0;
					m_BackImg = "active/" + m_LimitInfo.Id + "_back.png";
					if(m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(m_BackImg))
						SetInfoOnBox();
				}
			}else {
				SetInfoOff();
			}
		}else {
			SetInfoOff();
		}
	
	}
	
	public void HandleEventMsg( EM_GAMEEVENT EventId, object Parameter1, object Parameter2 ) {
		if(EventId == EM_GAMEEVENT.ActiveOk){
			m_LimitInfo = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetDouble(14);

			if (m_LimitInfo != null && m_LimitInfo.CountTime > 0) {
				SetInfoOn();
			}
		}
	}

	private void SetInfoStr()
	{
		// Hours include whole days, e.g. 90061 seconds shows as 25:01:01.
		System.TimeSpan timeinfo = new System.TimeSpan (0, 0, m_LimitInfo.CountTime);
		
		if (timeinfo.Days > 0)
			CoolDown.text = string.Format ("{0:00}:{1:00}:{2:00}", timeinfo.Days * 24 + timeinfo.Hours, timeinfo.Minutes, timeinfo.Seconds);
		else
			CoolDown.text = string.Format ("{0:00}:{1:00}:{2:00}", timeinfo.Hours, timeinfo.Minutes, timeinfo.Seconds);
	}
	
	public void SetInfoOn()
	{
		m_IfStartChange = true;
		m_ChangeTimeGo = 0;

		Father.SetActive (true);
		Eff.SetActive (true);

		// Title is chosen only when neither label is visible, so a repeat call keeps whichever
		// label is showing.
		if (CoolDown.gameObject.activeSelf == false && Title.gameObject.activeSelf == false) {
			CoolDown.gameObject.SetActive(false);
			Title.gameObject.SetActive(true);
		}
	}

	public void SetInfoOnBox()
	{
		CollBox.enabled = true;
	}
	
	public void SetInfoOff()
	{
		m_IfStartChange = false;

		Father.SetActive (false);
		Eff.SetActive (false);
		CoolDown.gameObject.SetActive(false);
		Title.gameObject.SetActive(false);
		CollBox.enabled = false ;
	}

	private void OnClick() {
		SettingDB.ActivityInfo tempinfo = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetDoubleIndex (14);
		m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ActiveInfo,tempinfo,null,string.Empty,true);
	}
}
