/*
 * Shows a daily sign-in bonus panel. F_ShowAlert either builds it at once from the cached
 * V_PlayerDayPayBonus data (parameter "1"), or shows a wait object, requests fresh data and builds
 * it when the first CheckDayBonus event arrives (parameter "0"). StartAlert creates a row of day
 * buttons for the current month, fills the sign progress bar and bet labels, and sets the left
 * coin, left VIP and right collect buttons from the data's sign flags. Each collect click clears
 * its local flag, grays all three buttons and sends a request. The reply is another CheckDayBonus
 * event that credits coins, may play a top effect and calls CheckButton to redraw the buttons from
 * the updated flags.
 */
using UnityEngine;
using System.Collections.Generic;
public class DayBonusNew2_pre : ViewBase,
					AlertHandler,
					EventHandler
{
	public GameObject AlertObj;
	public GameObject WaitObj;
	public GameObject CloseObj;
	public UILabel DayYearMonth;
	public UILabel DayLeftCoin;//左侧当前金币
	public UILabel DayLeftVip;//左侧当前VIP
	public UILabel DayRightDay;//右侧收集天数
	public UILabel DayRightCoin;//右侧收集金币
	public GameObject DayBtnObj;
	public GameObject Father;	
	/// <summary>
	/// Index into DayBonusData of today's entry.
	/// </summary>
	private int m_TodayIndex;
	/// <summary>
	/// Position of today's button in m_DayBonusBtnList; this can differ from m_TodayIndex because
	/// other months and filtered days get no button.
	/// </summary>
	private int m_TodayIndexList;
	private bool m_IfClickLeft;
	/// <summary>
	/// Set while waiting for fresh data, so the next CheckDayBonus event builds the panel instead
	/// of crediting coins.
	/// </summary>
	private bool m_IfAlertWait;
	public AudioClip CloseSound;
	public BoxCollider LeftCoin;
	public BoxCollider LeftVip;
	public BoxCollider RightCoin;

	public GameObject LeftCoinEff;
	public GameObject LeftVipEff;
	public GameObject RightCoinEff;
	public UISprite LeftCoinSprite;
	public UISprite LeftVipSprite;
	public UISprite RightCoinSprite;
	public UILabel DayLeftVipLab;
	public GameObject CollectNotice;

	public UISlider SpriteLoading;//进度条
	public GameObject SpriteLoadingEff1;//100%效果
	public GameObject SpriteLoadingEff2;//200%效果
	public GameObject SpriteLoadingEff3;//碰到最后效果

	public UILabel DayBet1;
	public UILabel DayBetDay1;
	public UILabel DayBet2;
	public UILabel DayBetDay2;
	public UILabel DayBet3;
	public UILabel DayBetDay3;

	private string CoinSpriteName = "collect";
	private string CoinSpriteNameNot = "collect_gray";

	private string VipSprite = "Vip-button";
	private string VipSpriteNot = "Vip-button_grya";

	private List<DayBonus_Btn_pre> m_DayBonusBtnList = new List<DayBonus_Btn_pre>();
	private LevelDB.DayBonusPay m_PlayerDayBonus = new LevelDB.DayBonusPay();
	// Use this for initialization
	void Start () {
	
	}

	void StartAlert()
	{
		m_PlayerDayBonus = m_ControlMgr.m_DBMgr.m_LvDB.V_PlayerDayPayBonus;
		int i = 0;
		int DaysInMonth = 0;
		//获取本月有几天
		for (int i1=0;i1<m_PlayerDayBonus.DayBonusData.Count;i1++)
		{
			if(m_PlayerDayBonus.DayBonusData[i1].ThisMonth == m_PlayerDayBonus.DayBonusMonth)
			{
				DaysInMonth += 1;
			}
		}
		
		// Only entries whose ThisMonth equals DayBonusMonth get buttons, and i counts the buttons
		// made so far. On days up to 5, every such entry is shown; otherwise only entries with
		// DayLab above a cutoff are shown.
		for (int j=0;j<m_PlayerDayBonus.DayBonusData.Count;j++)
		{
			if(m_PlayerDayBonus.DayBonusData[j].ThisMonth == m_PlayerDayBonus.DayBonusMonth)
			{
				if(m_PlayerDayBonus.DayBonusDay <= 5)//日期小于等于5的时候
				{
					if(m_PlayerDayBonus.DayBonusData[j].DayLab == m_PlayerDayBonus.DayBonusDay)
					{
						m_TodayIndex = j;
						m_TodayIndexList = i;
						CreatDays(i,j,true);
					}
					else
					{
						CreatDays(i,j,false);
					}
					i += 1;
				}
				else//日期大于5的时候
				{
					// When today equals the count of this month's entries, the cutoff is day - 6,
					// so day 30 of 30 shows days 25 to 30. On other days it is day - 5, so day 12
					// shows days from 8 on.
					if(m_PlayerDayBonus.DayBonusDay == DaysInMonth)
					{
						if(m_PlayerDayBonus.DayBonusData[j].DayLab > (m_PlayerDayBonus.DayBonusDay - 6))
						{
							if(m_PlayerDayBonus.DayBonusData[j].DayLab == m_PlayerDayBonus.DayBonusDay)
							{
								m_TodayIndex = j;
								m_TodayIndexList = i;
								CreatDays(i,j,true);
							}
							else
							{
								CreatDays(i,j,false);
							}
							i += 1;
						}
					}
					else
					{
						if(m_PlayerDayBonus.DayBonusData[j].DayLab > (m_PlayerDayBonus.DayBonusDay - 5))
						{
							if(m_PlayerDayBonus.DayBonusData[j].DayLab == m_PlayerDayBonus.DayBonusDay)
							{
								m_TodayIndex = j;
								m_TodayIndexList = i;
								CreatDays(i,j,true);
							}
							else
							{
								CreatDays(i,j,false);
							}
							i += 1;
						}
					}
				}
			}

		}

		InitLab ();
		CheckCoin ();

		// IfYes on today's entry picks CheckVipRight, which also enables or grays the left
		// buttons; otherwise CheckOnlyCoin sets only the left labels.
		if(m_PlayerDayBonus.DayBonusData[m_TodayIndex].IfYes)
		{
			CheckVipRight();
		}
		else
		{
			CheckOnlyCoin();
		}

	}

	void InitLab(){

		// Fraction of signed days, for example progress 10 of 30 gives 0.333. A progress of 10 or
		// 20 lights the matching effect; otherwise the last effect lights only when the bar is
		// full.
		SpriteLoading.sliderValue = (float)m_PlayerDayBonus.DayBonusSignProgress / (float)m_PlayerDayBonus.DayBonusSignAll;

		if (m_PlayerDayBonus.DayBonusSignProgress == 10) 
		{
			SpriteLoadingEff1.SetActive(true);
		}
		else if(m_PlayerDayBonus.DayBonusSignProgress == 20)
		{
			SpriteLoadingEff2.SetActive(true);
		}
		else
		{
			if(SpriteLoading.sliderValue == 1)
			{
				SpriteLoadingEff3.SetActive(true);
			}
		}

		DayBet1.text = m_PlayerDayBonus.DayBonusSignBet1.ToString() + "x";
		DayBetDay1.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10233),m_PlayerDayBonus.DayBonusSignData1.ToString());//连续10天下注
		DayBet2.text = m_PlayerDayBonus.DayBonusSignBet2.ToString() + "x";
		DayBetDay2.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10233),m_PlayerDayBonus.DayBonusSignData2.ToString());//连续20天下注
		DayBet3.text = m_PlayerDayBonus.DayBonusSignBet3.ToString() + "x";
		DayBetDay3.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10233),m_PlayerDayBonus.DayBonusSignData3.ToString());//连续30天下注

	}
	// Update is called once per frame
	void Update () {

	}
	
	public void F_ShowAlert(string Parameter)
	{
		this.safeUseDB ();
		this.RegisterEventHandle (EM_GAMEEVENT.EscCloseAlert, this);
		this.RegisterEventHandle (EM_GAMEEVENT.CheckDayBonus, this);

		// Registers for Esc and CheckDayBonus before either path, since the "0" path depends on
		// the CheckDayBonus reply; any other parameter registers but builds nothing.
		if (Parameter == "1") 
		{
			StartAlert();
		} 
		else if(Parameter == "0")
		{
			WaitObj.SetActive(true);
			AlertObj.SetActive(false);
			m_IfAlertWait = true;
			m_ControlMgr.m_DBMgr.m_LvDB.F_GetUserDayBonusNew2();
		}
	}
	
	public void F_ClosedAlert()
	{
		this.safeUseDB ();

		this.OnClickClose ();

	}
	
	public void HandleEventMsg (EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
	{
		if (EventId == EM_GAMEEVENT.EscCloseAlert) 
		{
			this.OnClickClose();
		}
		else if(EventId == EM_GAMEEVENT.CheckDayBonus)
		{
			// The first event after a "0" open only builds the panel; later events are replies to
			// collect clicks.
			if(m_IfAlertWait)
			{
				m_IfAlertWait = false;
				StartAlert();
				WaitObj.SetActive(false);
				AlertObj.SetActive(true);
			}
			else
			{
				// With Parameter1 equal to 0, the bonus is added through OnlyAddCoinAdmin and
				// F_ChangePlayerPointOnly. Any other value sends PropCoinDiamEff (1 at progress 10
				// or 20, 2 when the bar is full, else 0) and uses F_ChangePlayerPoint.
				if((int)Parameter1 == 0)
				{
					if (m_PlayerDayBonus.Bonus > 0)
					{
						m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.OnlyAddCoinAdmin,m_PlayerDayBonus.Bonus,true);
					}

					// The local point total is changed only when it differs from the gold value in
					// the bonus data.
					if(m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowPoint != m_PlayerDayBonus.gold)//金币道具飞动的，收到金币后额外加
					{
						m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPointOnly (m_PlayerDayBonus.Bonus);
					}
				}
				else
				{
					if(m_PlayerDayBonus.Bonus > 0)
					{
						//显示顶部特效调用
						if(m_PlayerDayBonus.DayBonusSignProgress == 10)
						{
							m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PropCoinDiamEff,1);
						}
						else if(m_PlayerDayBonus.DayBonusSignProgress == 20)
						{
							m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PropCoinDiamEff,1);
						}
						else
						{
							if (SpriteLoading.sliderValue == 1)
							{
								m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PropCoinDiamEff,2);
							}
							else
							{
								m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PropCoinDiamEff,0);
							}
						}
					}
					
					if(m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowPoint != m_PlayerDayBonus.gold)//金币道具飞动的，收到金币后额外加
					{
						m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPoint (m_PlayerDayBonus.Bonus);
					}
				}
				// Redraws the buttons from the flags the collect handlers cleared.
				CheckButton();	
			}
		}
	}

	void CreatDays(int index,int i,bool IfBg)
	{
		
		GameObject DayBtn = (GameObject)GameObject.Instantiate (DayBtnObj);
		DayBtn.name = "Btn" + index;
		DayBtn.transform.parent = Father.transform;
		// Buttons sit 188 units apart starting at x = -470, so index 5 lands at 470.
		DayBtn.transform.localPosition = new Vector3 (-470 + index*188, -51, -1f);
		DayBtn.transform.localScale = new Vector3 (1, 1, 1);
		
		DayBonus_Btn_pre BtnCtrl = DayBtn.GetComponent<DayBonus_Btn_pre> ();
		
		if (BtnCtrl != null) 
		{
			BtnCtrl.InitDayBonusBtn(index,m_PlayerDayBonus.DayBonusData[i].DayLab,m_PlayerDayBonus.DayBonusData[i].IfYes
			                        ,m_PlayerDayBonus.DayBonusMonth,IfBg,m_PlayerDayBonus.DayBonusData[i].DayDiam,m_PlayerDayBonus.DayBonusData[i].DayPropType,
			                        m_PlayerDayBonus.DayBonusData[i].DayPropValue,m_PlayerDayBonus.DayBonusData[i].VipDayDiam,m_PlayerDayBonus.DayBonusData[i].VipDayPropType,
			                        m_PlayerDayBonus.DayBonusData[i].VipDayPropValue,this.gameObject);
			// Only buttons that carry a DayBonus_Btn_pre are listed, so m_TodayIndexList stays
			// aligned only if every instantiated button has one.
			m_DayBonusBtnList.Add (BtnCtrl);
		}
	}
	
	void OnClickClose()
	{
		if(m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close)
		{
			m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(CloseSound,false);
		}
		
		this.UnregisterObjEvent (this);
		m_ControlMgr.m_AlertMgr.F_SetAlertRetVal (EM_AlertRetVal.Cancel, string.Empty, string.Empty);
	}

	void CheckCoin()
	{
		DayRightDay.text = m_PlayerDayBonus.DayBonusRightday.ToString("n0") + "/" + m_PlayerDayBonus.DayBonusRightdays.ToString("n0");
		DayRightCoin.text = m_PlayerDayBonus.DayBonusRightBonus.ToString("n0");
		// The right button is collectable only while DayBonusRightsign is set; otherwise it is
		// disabled and grayed.
		if(m_PlayerDayBonus.DayBonusRightsign)
		{
			RightCoin.enabled = true;
			RightCoinEff.SetActive(true);
			RightCoinSprite.spriteName = CoinSpriteName;
		}
		else
		{
			RightCoin.enabled = false;
			RightCoinEff.SetActive(false);
			RightCoinSprite.spriteName = CoinSpriteNameNot;
		}
	}

	void CheckOnlyCoin()
	{
		// A cleared flag shows the next entry's value, so today must not be the last entry in
		// DayBonusData. The VIP label uses the next entry only for players with Lv != -1.
		if (m_PlayerDayBonus.DayBonussign) 
		{
			DayLeftCoin.text = m_PlayerDayBonus.DayBonusData[m_TodayIndex].BonusValue.ToString("n0");
		}
		else
		{
			DayLeftCoin.text = m_PlayerDayBonus.DayBonusData[m_TodayIndex + 1].BonusValue.ToString("n0");
		}
		
		if (m_PlayerDayBonus.DayBonusVipsign) 
		{
			DayLeftVip.text = m_PlayerDayBonus.DayBonusData[m_TodayIndex].VipValue.ToString("n0");
		}
		else if(m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.Lv != -1)
		{
			DayLeftVip.text = m_PlayerDayBonus.DayBonusData[m_TodayIndex + 1].VipValue.ToString("n0");
		}
		else
		{
			DayLeftVip.text = m_PlayerDayBonus.DayBonusData[m_TodayIndex].VipValue.ToString("n0");
		}
	}

	/// <summary>
	/// A set sign flag enables the button with its effect and lit sprite, showing today's value; a
	/// cleared flag grays it and shows the next entry's value. For players with Lv == -1, the VIP
	/// button stays enabled with text 60042 whatever the flag, and OnClickCollectVip sends them to
	/// the VIP page. For other players it follows the flag and shows text 60025.
	/// </summary>
	void CheckVipRight()
	{
		if (m_PlayerDayBonus.DayBonussign) 
		{
			DayLeftCoin.text = m_PlayerDayBonus.DayBonusData[m_TodayIndex].BonusValue.ToString("n0");
			LeftCoin.enabled = true;
			LeftCoinEff.SetActive(true);
			LeftCoinSprite.spriteName = CoinSpriteName;
		}
		else
		{
			DayLeftCoin.text = m_PlayerDayBonus.DayBonusData[m_TodayIndex + 1].BonusValue.ToString("n0");
			LeftCoin.enabled = false;
			LeftCoinEff.SetActive(false);
			LeftCoinSprite.spriteName = CoinSpriteNameNot;
		}

		if (m_PlayerDayBonus.DayBonusVipsign) 
		{
			if(m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.Lv != -1)
			{
				DayLeftVip.text = m_PlayerDayBonus.DayBonusData[m_TodayIndex].VipValue.ToString("n0");
				LeftVip.enabled = true;
				LeftVipEff.SetActive(true);
				LeftVipSprite.spriteName = VipSprite;
				DayLeftVipLab.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(60025));
			}
			else
			{
				DayLeftVip.text = m_PlayerDayBonus.DayBonusData[m_TodayIndex].VipValue.ToString("n0");
				LeftVip.enabled = true;
				LeftVipEff.SetActive(true);
				LeftVipSprite.spriteName = VipSprite;
				DayLeftVipLab.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(60042));
			}
		}
		else if(m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.Lv != -1)
		{
			DayLeftVip.text = m_PlayerDayBonus.DayBonusData[m_TodayIndex + 1].VipValue.ToString("n0");
			LeftVip.enabled = false;
			LeftVipEff.SetActive(false);
			LeftVipSprite.spriteName = VipSpriteNot;
			DayLeftVipLab.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(60025));
		}
		else
		{
			DayLeftVip.text = m_PlayerDayBonus.DayBonusData[m_TodayIndex].VipValue.ToString("n0");
			LeftVip.enabled = true;
			LeftVipEff.SetActive(true);
			LeftVipSprite.spriteName = VipSprite;
			DayLeftVipLab.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(60042));
		}
	}

	/// <summary>
	/// Hides the close button and grays all three collect buttons while a request is pending;
	/// CheckButton shows the close button again when the reply arrives.
	/// </summary>
	void CloseBtn()
	{
		CloseObj.SetActive (false);

		RightCoin.enabled = false;
		RightCoinEff.SetActive(false);
		RightCoinSprite.spriteName = CoinSpriteNameNot;
		
		LeftCoin.enabled = false;
		LeftCoinEff.SetActive(false);
		LeftCoinSprite.spriteName = CoinSpriteNameNot;
		
		LeftVip.enabled = false;
		LeftVipEff.SetActive(false);
		LeftVipSprite.spriteName = VipSpriteNot;
	}

	void OnClickNotice()
	{
		CollectNotice.SetActive(false);
	}

	//当天领取金币
	void OnClickToday()
	{
		// Draws the bar as if today's sign-in were already counted, so thresholds 9 and 19 here
		// light the same effects InitLab lights at 10 and 20; for example, progress 9 of 30 draws
		// 10/30.
		SpriteLoading.sliderValue = (float)(m_PlayerDayBonus.DayBonusSignProgress + 1) / (float)m_PlayerDayBonus.DayBonusSignAll;
		if (m_PlayerDayBonus.DayBonusSignProgress == 9) 
		{
			SpriteLoadingEff1.SetActive(true);
		}
		else if(m_PlayerDayBonus.DayBonusSignProgress == 19)
		{
			SpriteLoadingEff2.SetActive(true);
		}
		else
		{
			if(SpriteLoading.sliderValue == 1)
			{
				SpriteLoadingEff3.SetActive(true);
			}
		}

		m_ControlMgr.m_DBMgr.m_LvDB.F_GetUserDayBonusNew(true,0);
		// Marks today's button by its list position, not by its DayBonusData index.
		m_DayBonusBtnList[m_TodayIndexList].SetYes();

		m_IfClickLeft = true;
		CheckVipRight ();

		// Shows the notice when the day before today is still unclaimed; skipped for the first
		// entry, which has no earlier index.
		if(m_TodayIndex > 0)
		{
			if(!m_PlayerDayBonus.DayBonusData[m_TodayIndex - 1].IfYes)
			{
				CollectNotice.SetActive(true);
			}
		}
	}

	//领取金币
	void OnClickCollectCoin()
	{
		// The local flag is cleared before the request, so the redraw after the reply treats this
		// reward as collected.
		m_PlayerDayBonus.DayBonussign = false;
		CloseBtn ();
		m_ControlMgr.m_DBMgr.m_LvDB.F_GetUserDayBonusNew(true,1);
	}
	//领取Vip
	void OnClickCollectVip()
	{
		// Players with Lv == -1 are closed out of this panel and shown the VIP info alert instead
		// of collecting.
		if(m_ControlMgr.m_DBMgr.m_VipDB.V_VipInfo.Lv != -1)
		{
			m_PlayerDayBonus.DayBonusVipsign = false;
			CloseBtn ();
			m_ControlMgr.m_DBMgr.m_LvDB.F_GetUserDayBonusNew(true,2);
		}
		else
		{
			//跳转VIP页面
			OnClickClose();
			m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.VipInfo, string.Empty, null, string.Empty, true);
		}
	}

	//领取记录
	void OnClickCollectRight()
	{
		m_PlayerDayBonus.DayBonusRightsign = false;
		CloseBtn ();
		// Request code 3 is for the right-side reward; the other handlers use 0 for today's
		// sign-in, 1 for the left coin and 2 for the VIP reward.
		m_ControlMgr.m_DBMgr.m_LvDB.F_GetUserDayBonusNew(true,3);
	}

	void CheckButton()
	{
		CloseObj.SetActive(true);
		CheckCoin ();
		if(m_IfClickLeft)
		{
		}

		if(m_PlayerDayBonus.DayBonusData[m_TodayIndex].IfYes)
		{
			CheckVipRight();
		}
		else
		{
			CheckOnlyCoin();
		}

	}
}
