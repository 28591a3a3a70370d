/*
 * Runs the big-win celebration. F_ShowAlert picks the win amount and one of three tiers, which
 * sets the effect, the counting time and the icon atlas. Start then tweens ChangeAnim's x toward
 * that amount. Each frame Update copies that x into WinNum; after two seconds it plays the tier
 * sound, enables bigBox and starts cycling through the winning lines every 1.5 seconds. Closing
 * takes two steps: the first jumps to the final amount and shows WinCollect. The second, after a
 * 0.6 second pause for a top big win, unregisters, stops all spin sounds and returns forgo.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class BigWinNew_pre : ViewBase, AlertHandler, EventHandler
{
	public GameObject LBObj;

	public UILabel LineBonus;

	public UIAtlas IconAtlas;

	public UIAtlas IconAtlas2;

	public UIAtlas IconAtlas3;

	public UIAtlas IconAtlas4;

	public UISprite[] IconSprite;

	public GameObject Hong1;

	public GameObject Hong2;

	private int m_lineId;

	private int m_iconNum;

	private string m_rewardStr = string.Empty;

	private string m_lineIdBonus = string.Empty;

	private string[] m_boxIndex;

	public TweenAlpha AutoEnd;

	public GameObject Main;

	public TweenPosition MyPos;

	public MeshRenderer MyRender;

	public Material[] MyShadars;

	public BoxCollider bigBox;

	public GameObject Anim;

	public UILabel WinNum;

	public TweenPosition ChangeAnim;

	public AudioClip[] BigWinSoundEff;

	public GameObject[] EffShow;

	public GameObject[] EndShow;

	public GameObject WinCollect;

	private float m_WinAllNum;

	/// <summary>
	/// While true, Update shows the tween's x as the counted amount.
	/// </summary>
	private bool m_IsAnimPlay = true;

	private bool m_NeedQuit;

	private bool m_IfWait;

	private float m_WaitGo;

	private AudioSource m_EffSource;

	/// <summary>
	/// False while the two-second start delay is running; true once it has fired.
	/// </summary>
	private bool m_IfDelay;

	private float m_DelayGo;

	/// <summary>
	/// Seconds before the counter is forced to its final value; it is public, so the inspector may
	/// replace the 5000 default.
	/// </summary>
	public float m_delayTime = 5000f;

	private float m_DelayTime = 2f;

	private int lineGo;

	private bool m_IfShowLine;

	private float m_ShowLineGo;

	private float m_ShowLineTime = 1.5f;

	/// <summary>
	/// Set by the first close step or by AnimEnd; after that, a close runs the finishing step.
	/// </summary>
	private bool m_IfEnd;

	public List<DestroyEff> EffDes = new List<DestroyEff>();

	private int BigWinType;

	private bool m_IfDelayTop;

	private float m_DelayGoTop;

	private float m_DelayTimeTop = 0.6f;

	public void F_ShowAlert(string Parameter)
	{
		// int.Parse throws on non-numeric text. Values above 2 take the amount from the redouble
		// data, and % 3 then gives the tier. For example, "4" reads the redouble score and gives
		// tier 1 with a 29 second count. A negative value matches no tier branch.
		this.BigWinType = int.Parse(Parameter);
		if (this.BigWinType > 2)
		{
			this.m_WinAllNum = ViewBase.m_ControlMgr.m_DBMgr.m_RedoubleDB.V_GetScoreNumTemp;
		}
		else
		{
			this.m_WinAllNum = ViewBase.m_ControlMgr.m_DBMgr.m_slotsDB.V_LastWin;
		}
		this.BigWinType %= 3;
		if (this.BigWinType == 0)
		{
			this.EffShow[0].SetActive(true);
			this.ChangeAnim.duration = 11f;
			this.MyPos.to = new Vector3(0f, 241f, -405f);
		}
		else if (this.BigWinType == 1)
		{
			this.ChangeAnim.duration = 29f;
			this.EffShow[1].SetActive(true);
		}
		else if (this.BigWinType == 2)
		{
			this.ChangeAnim.duration = 63f;
			this.EffShow[2].SetActive(true);
			this.MyPos.to = new Vector3(0f, 241f, -405f);
		}
		this.MyPos.enabled = true;
		// ThreeThreeThree panels use IconAtlas2. Otherwise, a non-empty V_SlotIcon selects
		// IconAtlas4 when it contains "1" and IconAtlas3 when it does not, and scales the sprite
		// by 1.2 in x and y. Everything else uses IconAtlas.
		for (int i = 0; i < this.IconSprite.Length; i++)
		{
			if (ViewBase.m_ControlMgr.m_DBMgr.m_slotsDB.V_SlotPanel == EM_SlotPanelType.ThreeThreeThree)
			{
				this.IconSprite[i].atlas = this.IconAtlas2;
			}
			else if (ViewBase.m_ControlMgr.m_DBMgr.m_slotsDB.V_SlotIcon.Count > 0)
			{
				this.IconSprite[i].atlas = this.IconAtlas3;
				if (ViewBase.m_ControlMgr.m_DBMgr.m_slotsDB.V_SlotIcon.Contains("1"))
				{
					this.IconSprite[i].atlas = this.IconAtlas4;
				}
				else
				{
					this.IconSprite[i].atlas = this.IconAtlas3;
				}
				// Multiplies the sprite's current scale rather than setting a fixed one.
				this.IconSprite[i].transform.localScale = new Vector3(1.2f * this.IconSprite[i].transform.localScale.x, 1.2f * this.IconSprite[i].transform.localScale.y, 1f);
			}
			else
			{
				this.IconSprite[i].atlas = this.IconAtlas;
			}
		}
	}

	public void F_ClosedAlert()
	{
		this.safeUseDB();
		this.OnClickClose();
	}

	private void OnClickClose()
	{
		if (!this.m_IfEnd)
		{
			if (this.m_EffSource != null)
			{
				this.m_EffSource.Stop();
			}
			this.m_IfEnd = true;
			// The AutoEnd fade starts only while auto-spins remain.
			if (ViewBase.m_ControlMgr.m_DBMgr.m_slotsDB.V_AutoSpinNum > 0)
			{
				this.AutoEnd.enabled = true;
			}
			this.ChangeAnim.enabled = false;
			this.m_IsAnimPlay = false;
			// The tween and the counter are stopped first, so Update does not overwrite the final
			// amount.
			this.WinNum.text = this.m_WinAllNum.ToString("n0");
			this.WinCollect.SetActive(true);
		}
		else
		{
			if (this.m_EffSource != null)
			{
				this.m_EffSource.Stop();
			}
			// A top big win first hides Main, clears the backdrop and sends AddRank; Update
			// finishes the close 0.6 seconds later through m_IfDelayTop.
			if (ViewBase.m_ControlMgr.m_DBMgr.m_slotsDB.V_IfTopBigWin)
			{
				ViewBase.m_ControlMgr.m_DBMgr.m_slotsDB.V_IfTopBigWin = false;
				this.Main.SetActive(false);
				this.m_IfDelayTop = true;
				ViewBase.m_ControlMgr.m_AlertMgr.F_SetAlertBackAlpha(0f);
				ViewBase.m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.AddRank, EM_BigWinType.GetTopBigWinn, null);
			}
			else
			{
				this.OnClickClose2();
			}
		}
	}

	private void OnClickClose2()
	{
		base.UnregisterObjEvent(this);
		ViewBase.m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SpinSound, EM_SlotSoundEffType.AllSoundStop, null);
		ViewBase.m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
	}

	/// <summary>
	/// Reaches the same end state as the first close step, but the counter keeps running, so a
	/// later close goes straight to the finishing step.
	/// </summary>
	private void AnimEnd()
	{
		this.m_IfEnd = true;
		if (ViewBase.m_ControlMgr.m_DBMgr.m_slotsDB.V_AutoSpinNum > 0)
		{
			this.AutoEnd.enabled = true;
		}
		this.WinCollect.SetActive(true);
	}

	private void Start()
	{
		// Random.Range with int bounds excludes the upper bound, so num is 0 to 5 before it is
		// wrapped to the material count; e.g. 5 with four materials picks index 1.
		int num = UnityEngine.Random.Range(0, 6);
		num %= this.MyShadars.Length;
		this.MyRender.material = this.MyShadars[num];
		this.safeUseDB();
		base.RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
		ViewBase.m_ControlMgr.m_DBMgr.m_slotsDB.m_BigWinShow = true;
		// Uses m_WinAllNum as set by F_ShowAlert; if that has not run yet, the target is 0.
		this.ChangeAnim.to.x = this.m_WinAllNum;
		this.ChangeAnim.enabled = true;
		this.m_IfWait = true;
		ViewBase.m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SpinSound, EM_SlotSoundEffType.BigWinLoop, null);
	}

	private void Update()
	{
		// Line cycling stops for line-less slot styles, or when the current index yields no line
		// id (-1).
		if (ViewBase.m_ControlMgr.m_DBMgr.m_slotsDB.F_IsExitsSlotsType(EM_SlotsGameStyle.NoLine) || ViewBase.m_ControlMgr.m_DBMgr.m_slotsDB.F_GetLineIdByIndex(this.lineGo) == -1)
		{
			this.m_IfShowLine = false;
		}
		if (this.m_IfShowLine)
		{
			this.LBObj.SetActive(true);
			this.m_ShowLineGo += Time.deltaTime;
			if (this.m_ShowLineGo > this.m_ShowLineTime)
			{
				this.m_ShowLineGo = 0f;
				this.m_lineId = ViewBase.m_ControlMgr.m_DBMgr.m_slotsDB.F_GetLineIdByIndex(this.lineGo);
				this.m_iconNum = ViewBase.m_ControlMgr.m_DBMgr.m_slotsDB.F_GetWinIconNumByLine(this.lineGo);
				this.m_lineIdBonus = ViewBase.m_ControlMgr.m_DBMgr.m_slotsDB.F_GetLineBonusByIndex(this.lineGo);
				// Line id 0 takes the comma-separated cell indices from the slot data, and any
				// other id takes them from the rule config. The split needs at least one entry per
				// icon sprite.
				if (this.m_lineId == 0)
				{
					this.m_rewardStr = ViewBase.m_ControlMgr.m_DBMgr.m_slotsDB.F_GetLineIdListByIndex(this.lineGo);
				}
				else
				{
					this.m_rewardStr = ViewBase.m_ControlMgr.m_DBMgr.m_RuleConfig.F_GetRuleInfoById(this.m_lineId);
				}
				this.m_boxIndex = this.m_rewardStr.Split(new char[]
				{
					','
				});
				for (int i = 0; i < this.IconSprite.Length; i++)
				{
					this.IconSprite[i].enabled = false;
				}
				for (int j = 0; j < this.IconSprite.Length; j++)
				{
					int index = int.Parse(this.m_boxIndex[j]);
					this.IconSprite[j].spriteName = ViewBase.m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconByIndex(index);
					this.IconSprite[j].enabled = true;
				}
				// The bonus text is parsed with the invariant culture, so a '.' decimal separator
				// is read the same under any culture, and then shown with grouping and no
				// decimals.
				this.LineBonus.text = float.Parse(this.m_lineIdBonus, CultureInfo.InvariantCulture).ToString("n0");
				this.lineGo++;
				// Wraps to the first line after V_WinRuleNum lines, so the lines repeat for as
				// long as the alert is open.
				if (this.lineGo >= ViewBase.m_ControlMgr.m_DBMgr.m_slotsDB.V_WinRuleNum)
				{
					this.lineGo = 0;
				}
			}
		}
		if (this.m_IfWait)
		{
			this.m_WaitGo += Time.deltaTime;
			// After m_delayTime seconds m_NeedQuit stays set, so from then on ShowWinText writes
			// the final amount every frame.
			if (this.m_WaitGo > this.m_delayTime)
			{
				this.m_IfWait = false;
				this.m_WaitGo = 0f;
				this.m_NeedQuit = true;
			}
		}
		if (!this.m_IfDelay)
		{
			this.m_DelayGo += Time.deltaTime;
			if (this.m_DelayGo > this.m_DelayTime)
			{
				this.m_IfDelay = true;
				// No sound plays when effects are off, but the collider and the line display still
				// start.
				if (ViewBase.m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close)
				{
					Debuger.Log("播放bigWin声效");
					// Tiers 0 and 1 have their own clips; any other value uses the third clip.
					if (this.BigWinType == 0)
					{
						this.m_EffSource = ViewBase.m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(this.BigWinSoundEff[0], false);
					}
					else if (this.BigWinType == 1)
					{
						this.m_EffSource = ViewBase.m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(this.BigWinSoundEff[1], false);
					}
					else
					{
						this.m_EffSource = ViewBase.m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(this.BigWinSoundEff[2], false);
					}
				}
				// The collider stays off for the first two seconds.
				this.bigBox.enabled = true;
				this.m_IfShowLine = true;
				// Starting the timer at the limit shows the first line on the next frame instead
				// of after 1.5 seconds.
				this.m_ShowLineGo = this.m_ShowLineTime;
			}
		}
		if (this.m_IsAnimPlay)
		{
			this.WinNum.text = this.ChangeAnim.transform.localPosition.x.ToString("n0");
		}
		if (this.m_NeedQuit)
		{
			this.m_IsAnimPlay = false;
			this.ShowWinText();
		}
		if (this.m_IfDelayTop)
		{
			this.m_DelayGoTop += Time.deltaTime;
			if (this.m_DelayGoTop > this.m_DelayTimeTop)
			{
				this.m_IfDelayTop = false;
				this.OnClickClose2();
			}
		}
	}

	public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
	{
		if (EventId == EM_GAMEEVENT.EscCloseAlert)
		{
			this.OnClickClose();
		}
	}

	private void ShowWinText()
	{
		this.WinNum.text = this.m_WinAllNum.ToString("n0");
	}
}
