/*
 * Runs a one-spin prize wheel. Start fills the wheel labels from the level data's V_DailyTurntable
 * strings and starts background music. OnClickSpin requests a result, which comes back through the
 * DailyTurntable event. A value-1 event finds the won amount on the wheel, fits an arctangent
 * easing curve that ends at the matching angle, and shows the base amount, the VIP multiplier and
 * the total. Update then turns the wheel each frame until the rotate time ends. OnClickCollect
 * credits the total and closes, and OnClickClose sends ChangeSound 1 to undo the ChangeSound 0
 * sent at Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyTurntable_pre : ViewBase,
								
								AlertHandler,
								EventHandler
{
	public TweenPosition StartObj;
	public TweenPosition EndObj;
	public Transform TurntablePre;

	/// <summary>
	/// Time in seconds at which the easing curve turns fastest; m_dCurveParam sets how sharp that
	/// peak is.
	/// </summary>
	public float m_dCurveMid = 7;//中点
	public float m_dCurveParam = 1;//幅度

	/// <summary>
	/// Base spin in degrees; each value-1 result event adds the offset for the won slot to this
	/// field itself.
	/// </summary>
	public float m_dRotateAngle = 3600;//旋转角度
	public float m_dwRotateTime = 15;//旋转时间

	public BoxCollider SpinBox;
	private bool m_IfStart = true;
	/// <summary>
	/// Cleared once a result arrives, so Esc no longer closes the view during or after the spin;
	/// OnClickCollect still closes it directly.
	/// </summary>
	private bool m_IfCanClose = true;
	public List<UILabel> TurntableList2 = new List<UILabel>();
	public UILabel BonusText;
	public UILabel VipBonusText;
	public UILabel AllBonusText;

	private float m_dCurAngle;
	private float m_dTime;
	private float m_dCurveScale;
	private float m_dCurveOffset;

	public bool m_IfStartRotation;

	public AudioClip WheelSound;
	private AudioSource m_wheelSound;

	public AudioClip EndWheelSound;
	private AudioSource m_EndWheelSound;

	public AudioClip BGSound;
	private AudioSource m_BGSound;

	private long m_BonusTurnTable;
	// Use this for initialization
	void Start ()
	{
		this.safeUseDB ();
		this.RegisterEventHandle (EM_GAMEEVENT.EscCloseAlert, this);
		this.RegisterEventHandle (EM_GAMEEVENT.DailyTurntable, this);
		for (int i = 0; i < this.TurntableList2.Count; i++) {
			// Label i shows entry i with thousands separators, so the list needs at least as many
			// entries as there are labels, and each entry must parse as a long.
			this.TurntableList2 [i].text = long.Parse (m_ControlMgr.m_DBMgr.m_LvDB.V_DailyTurntable [i]).ToString ("n0");		
		}

		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.ChangeSound,0);
		PlayBGSound();
	}

	void PlayBGSound()
	{
		if (m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close)
		{
			if (m_BGSound != null && m_BGSound.isPlaying) 
			{
				m_BGSound.Stop();
			}
			m_BGSound = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(BGSound,true);
		}
	}
	void StopBGSound()
	{
		if (m_BGSound != null && m_BGSound.isPlaying) 
		{
			m_BGSound.Stop();
		}
	}

	void Update()
	{
		if (m_IfStartRotation) 
		{
			m_dTime += Time.deltaTime;
			if(m_dTime <= m_dwRotateTime)
			{
				// At t=0 the arctangent term equals m_dCurveOffset, so the angle is 0; at
				// t=m_dwRotateTime it reaches m_dRotateAngle exactly; in between, the speed peaks
				// at m_dCurveMid.
				m_dCurAngle = m_dCurveScale * ( Mathf.Atan((m_dTime - m_dCurveMid)/m_dCurveParam ) - m_dCurveOffset );
				// Negated so the wheel turns toward negative z.
				m_dCurAngle = -m_dCurAngle;
				TurntablePre.localEulerAngles = new Vector3(0,0,m_dCurAngle);
			}
			else
			{
				// Past the rotate time, the wheel keeps the last frame's angle, the timing state
				// resets, and the EndObj tween and end sound play.
				m_IfStartRotation = false;
				m_dTime = 0;
				m_dCurAngle = 0;
				EndObj.enabled = true;

				if (m_wheelSound != null && m_wheelSound.isPlaying) 
				{
					m_wheelSound.Stop();
				}

				if(m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close)
				{
					m_EndWheelSound = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(EndWheelSound,false);
				}
			}
		}
	}

	void StartDailyTurnTable()
	{


	}
	
	void OnClickSpin ()
	{
		StartObj.enabled = true;
		SpinBox.enabled = false;
		// The result comes back as a DailyTurntable event: value 0 re-enables the spin button and
		// value 1 starts the rotation.
		m_ControlMgr.m_DBMgr.m_LvDB.F_GetDailyTruetable ();
	}

	public void F_ShowAlert (string Parameter)
	{
		

	}

	void InitFirst()
	{

	}
	
	public void F_ClosedAlert()
	{
	}

	

	public void HandleEventMsg (EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
	{
		if (EventId == EM_GAMEEVENT.EscCloseAlert) 
		{
			if (m_IfCanClose) 
			{
				OnClickClose();
			}
		}
		else if (EventId == EM_GAMEEVENT.DailyTurntable) 
		{
			int Value = ((int)Parameter1);
				if(Value == 0)
				{
					SpinBox.enabled = true;
				}
				else if(Value == 1)
				{
				m_IfCanClose = false;
				int index = 0;
				m_BonusTurnTable = m_ControlMgr.m_DBMgr.m_LvDB.V_DailyTurntableBonus;
					if (m_IfStart) 
					{
						for (int i=0;i<m_ControlMgr.m_DBMgr.m_LvDB.V_DailyTurntable.Count;i++)
						{
							// Matches by string, so the won bonus must equal an entry's text
							// exactly; with no match, index stays 0.
							if (m_ControlMgr.m_DBMgr.m_LvDB.V_DailyTurntable[i] == m_BonusTurnTable.ToString())
							{
								index = i;
								break;
							}
						}

						// Adds 360 - index*18 degrees so the wheel stops on the matched slot; for
						// example, index 2 gives 3600 + 324 = 3924 degrees with the defaults.
						m_dRotateAngle = m_dRotateAngle + (360-index*18);

						m_IfStartRotation = true;
						m_dCurveOffset = Mathf.Atan(-m_dCurveMid/m_dCurveParam);
						m_dCurveScale = m_dRotateAngle/( Mathf.Atan((m_dwRotateTime - m_dCurveMid)/m_dCurveParam ) - m_dCurveOffset );

						BonusText.text = m_BonusTurnTable.ToString("n0");
						// Shows the multiplier with two decimals only when it has a fractional
						// part, for example 1.5 as 1.50 and 2.0 as 2.
						if(m_ControlMgr.m_DBMgr.m_LvDB.V_DailyTurntableVip - (int)(m_ControlMgr.m_DBMgr.m_LvDB.V_DailyTurntableVip) > 0)
						{
							VipBonusText.text = m_ControlMgr.m_DBMgr.m_LvDB.V_DailyTurntableVip.ToString("n2");
						}
						else
						{
							VipBonusText.text = ((int)m_ControlMgr.m_DBMgr.m_LvDB.V_DailyTurntableVip).ToString("n0");
						}

						// Total is the bonus times the multiplier truncated to hundredths, then
						// integer-divided by 100; for example, 1000 and 1.5 give 1000*150/100 =
						// 1500.
						AllBonusText.text = (m_BonusTurnTable * (long)(m_ControlMgr.m_DBMgr.m_LvDB.V_DailyTurntableVip*100)/100).ToString("n0");

						if(m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close)
						{
							m_wheelSound = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(WheelSound,false);
						}
					}

					// The wheel values are cleared once the result has been matched against them.
					m_ControlMgr.m_DBMgr.m_LvDB.V_DailyTurntable.Clear();
				}
		}
	}

	void OnClickCollect()
	{
		// Credits the same total shown in AllBonusText, using the same truncation.
		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.OnlyAddCoinAdmin,m_BonusTurnTable * (long)(m_ControlMgr.m_DBMgr.m_LvDB.V_DailyTurntableVip*100)/100,true);
		m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPointOnly(m_BonusTurnTable * (long)(m_ControlMgr.m_DBMgr.m_LvDB.V_DailyTurntableVip*100)/100);
		OnClickClose();
	}

	void OnClickClose ()
	{

		if (m_EndWheelSound != null && m_EndWheelSound.isPlaying) 
		{
			m_EndWheelSound.Stop();
		}

		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.ChangeSound,1);
		StopBGSound();

		// Unregisters before returning Cancel to the alert manager, so no further Esc or
		// DailyTurntable events reach this view.
		this.UnregisterObjEvent (this);
		m_ControlMgr.m_AlertMgr.F_SetAlertRetVal (EM_AlertRetVal.Cancel, string.Empty, string.Empty);
	}
}
