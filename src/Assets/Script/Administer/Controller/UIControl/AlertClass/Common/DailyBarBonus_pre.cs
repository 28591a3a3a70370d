/*
 * Shows the accumulated daily bar bonus and pays it out on close. Start switches the daily bar
 * off, shows the total and plays the win clip. Closing hides the panel and sends the total with
 * OnlyAddCoinAdmin. Three seconds later, Update clears the total, releases the alert and switches
 * the daily bar back on.
 */
using System;
using UnityEngine;

public class DailyBarBonus_pre : ViewBase, AlertHandler, EventHandler
{
	public AudioClip DoubleGameWinEff;

	public GameObject main;

	public UILabel TimeBarT;

	private bool m_IfDelay5;

	/// <summary>
	/// Seconds between the payout and releasing the alert.
	/// </summary>
	private float m_DelayTime5 = 3f;

	private float m_DelayGo5;

	private void Start()
	{
		this.safeUseDB();
		ViewBase.m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.DailyBar, EM_DailyBarEventType.Off, null);
		base.RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
		this.InitTimaBarBonus();
		ViewBase.m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(this.DoubleGameWinEff, false);
	}

	private void Update()
	{
		if (this.m_IfDelay5)
		{
			this.m_DelayGo5 += Time.deltaTime;
			if (this.m_DelayGo5 > this.m_DelayTime5)
			{
				this.m_IfDelay5 = false;
				base.UnregisterObjEvent(this);
				// Zeroed only after the payout event carried its value, so the coins come from the
				// amount read at close time.
				ViewBase.m_ControlMgr.m_DBMgr.m_slotsDB.V_DailyBarBonusAll = 0L;
				ViewBase.m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
				ViewBase.m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.DailyBar, EM_DailyBarEventType.On, null);
			}
		}
	}

	private void InitTimaBarBonus()
	{
		this.TimeBarT.text = "$" + ViewBase.m_ControlMgr.m_DBMgr.m_slotsDB.V_DailyBarBonusAll.ToString("n0");
	}

	public void F_ShowAlert(string Parameter)
	{
	}

	public void F_ClosedAlert()
	{
		this.safeUseDB();
		this.OnClickClose();
	}

	private void OnClickClose()
	{
		//已在关闭中: 奖励只加一次
		if (this.m_IfDelay5)
		{
			return;
		}
		this.m_IfDelay5 = true;
		this.main.SetActive(false);
		ViewBase.m_ControlMgr.m_AlertMgr.F_SetAlertBackAlpha(0f);
		ViewBase.m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.OnlyAddCoinAdmin, ViewBase.m_ControlMgr.m_DBMgr.m_slotsDB.V_DailyBarBonusAll, false);
	}

	public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
	{
		if (EventId == EM_GAMEEVENT.EscCloseAlert)
		{
			this.OnClickClose();
		}
	}
}
