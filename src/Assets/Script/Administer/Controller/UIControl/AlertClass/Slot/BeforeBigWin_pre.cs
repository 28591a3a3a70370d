/*
 * Plays a short pre-big-win effect. Start loads the current mission's BeforeBigWinSound clip,
 * plays it and activates the effect chosen by V_BeforeBigWinEff. Update then waits four seconds,
 * destroys that effect, stops the sounds and closes the alert with Cancel. OnClickEnd cuts the
 * wait short.
 */
using System;
using UnityEngine;

public class BeforeBigWin_pre : ViewBase, AlertHandler, EventHandler
{
	public GameObject[] EffList;

	private float m_EffTimeSound0 = 4f;

	/// <summary>
	/// The timer runs while this is true; it is cleared when the timeout fires, so the close runs
	/// once.
	/// </summary>
	private bool m_IfEffSound0;

	private float m_EffTimeSoundGo0;

	private AudioClip m_IconAudio;

	private AudioSource m_IconSource;

	private void Start()
	{
		this.safeUseDB();
		base.RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
		this.initSoundEff();
		this.m_IfEffSound0 = true;
		this.PlayIconSound();
		// V_BeforeBigWinEff must be a valid index into EffList; the same index is read again when
		// the effect is destroyed.
		this.EffList[ViewBase.m_ControlMgr.m_DBMgr.m_slotsDB.V_BeforeBigWinEff].gameObject.SetActive(true);
	}

	public void F_ShowAlert(string Parameter)
	{
	}

	public void F_ClosedAlert()
	{
	}

	public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
	{
		if (EventId == EM_GAMEEVENT.EscCloseAlert)
		{
			this.OnClickClose();
		}
	}

	private void OnClickClose()
	{
		base.UnregisterObjEvent(this);
		ViewBase.m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty, string.Empty);
	}

	private void Update()
	{
		if (this.m_IfEffSound0)
		{
			this.m_EffTimeSoundGo0 += Time.deltaTime;
			if (this.m_EffTimeSoundGo0 > this.m_EffTimeSound0)
			{
				this.m_EffTimeSoundGo0 = 0f;
				this.m_IfEffSound0 = false;
				UnityEngine.Object.Destroy(this.EffList[ViewBase.m_ControlMgr.m_DBMgr.m_slotsDB.V_BeforeBigWinEff]);
				this.StopIconSound();
				this.OnClickClose();
			}
		}
	}

	private void OnClickEnd()
	{
		// Setting the elapsed time to the limit makes the next Update pass the strict greater-than
		// test, since deltaTime is added before the check.
		this.m_EffTimeSoundGo0 = this.m_EffTimeSound0;
	}

	private void initSoundEff()
	{
		string name = ViewBase.m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
		// When the pack has no such clip, m_IconAudio stays null, and that null is what
		// PlayIconSound passes on.
		if (ViewBase.m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(name, "BeforeBigWinSound") != null)
		{
			this.m_IconAudio = ViewBase.m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(name, "BeforeBigWinSound");
		}
		else
		{
			this.m_IconAudio = null;
		}
	}

	private void PlayIconSound()
	{
		if (ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close)
		{
			this.m_IconSource = ViewBase.m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(this.m_IconAudio, false);
		}
		// Sent whether or not effects are muted; only the local clip depends on the setting.
		ViewBase.m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SpinSound, EM_SlotSoundEffType.BeforeBigWin, null);
	}

	private void StopIconSound()
	{
		if (this.m_IconSource != null && this.m_IconSource.isPlaying)
		{
			this.m_IconSource.Stop();
		}
		ViewBase.m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SpinSound, EM_SlotSoundEffType.AllSoundStop, null);
	}
}
