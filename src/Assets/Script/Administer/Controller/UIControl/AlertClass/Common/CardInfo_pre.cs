/*
 * Runs a card purchase-and-collect dialog. F_ShowAlert either shows the collect panel at once or
 * asks the level data for the card state and waits. Every later step is driven by GetCardResultt
 * events, whose first parameter picks the next panel. Buy and collect clicks call F_GetCard and
 * show WaitAnim until the next result arrives. m_IfAlertWait marks the opening request and
 * m_IfBeforeBuy remembers which panel a plain refresh should reopen, while the Init methods read
 * m_NowCard and m_CardList from the level data. Closing unregisters the handlers and returns forgo
 * to the alert manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CardInfo_pre : ViewBase, AlertHandler, EventHandler
{
	public GameObject WaitAnim;

	public GameObject NotEnoughDiam;

	public TweenScale NotEnoughDiamScale;

	public GameObject BeforeBuy;

	public GameObject AfterBuy;

	public UISprite Buy1001;

	public UISprite Buy1002;

	public UISprite Buy1003;

	public BoxCollider Box1001;

	public BoxCollider Box1002;

	public BoxCollider Box1003;

	public GameObject BuyEff1001;

	public GameObject BuyEff1002;

	public GameObject BuyEff1003;

	/// <summary>
	/// Card id whose sprite and bonus the collect panel shows; OnClickCollect sends it back with
	/// F_GetCard(1, ...).
	/// </summary>
	private int m_NowCard;

	public UISprite CollectCard;

	public UILabel CollectCoins;

	public UILabel CollectDay;

	public UISprite ButtonSprite;

	public BoxCollider BottinBox;

	public GameObject BottunEff;

	/// <summary>
	/// True while the purchase panel is the current one, so a result of 0 rebuilds that panel
	/// instead of the collect panel.
	/// </summary>
	private bool m_IfBeforeBuy;

	/// <summary>
	/// Set only by the opening request in F_ShowAlert; while it is true, every result except 2 is
	/// ignored.
	/// </summary>
	private bool m_IfAlertWait;

	private LevelDB.CardInfo m_NowCardInfo = new LevelDB.CardInfo();

	/// <summary>
	/// Purchase tiers in order; only InitBeforeBuy fills it, so the three buy handlers depend on
	/// that panel having been built first.
	/// </summary>
	private List<int> m_CardList = new List<int>();

	private void Start()
	{
		this.safeUseDB();
		base.RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
		base.RegisterEventHandle(EM_GAMEEVENT.GetCardResultt, this);
	}

	private void Update()
	{
	}

	/// <summary>
	/// Parameter1 is unboxed as int, so the sender must pass a boxed int or the cast throws.
	/// </summary>
	public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
	{
		if (EventId == EM_GAMEEVENT.EscCloseAlert)
		{
			this.OnClickClose();
		}
		else if (EventId == EM_GAMEEVENT.GetCardResultt)
		{
			if (this.m_IfAlertWait)
			{
				// Answer to the opening request: only 2 ends the wait, and here it opens the
				// purchase panel, not the collect panel that 2 opens later.
				if ((int)Parameter1 == 2)
				{
					this.m_IfAlertWait = false;
					this.m_IfBeforeBuy = true;
					this.WaitAnim.SetActive(false);
					this.InitBeforeBuy();
					this.BeforeBuy.SetActive(true);
				}
			}
			else if ((int)Parameter1 == 0)
			{
				if (this.m_IfBeforeBuy)
				{
					this.InitBeforeBuy();
					this.BeforeBuy.SetActive(true);
				}
				else
				{
					this.InitAfterBuy();
					this.AfterBuy.SetActive(true);
				}
			}
			else if ((int)Parameter1 == 1)
			{
				this.OnClickClose();
			}
			else if ((int)Parameter1 == 2)
			{
				// Both branches show the collect panel; when collecting is not allowed, the button
				// is greyed and its collider and effect are turned off.
				if (ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_IfCanCollectCard)
				{
					this.m_IfBeforeBuy = false;
					this.InitAfterBuy();
					this.AfterBuy.SetActive(true);
				}
				else
				{
					this.m_IfBeforeBuy = false;
					this.InitAfterBuyNotCollect();
					this.AfterBuy.SetActive(true);
				}
				this.WaitAnim.SetActive(false);
			}
		}
	}

	public void F_ShowAlert(string Parameter)
	{
		if (Parameter == "1")
		{
			this.WaitAnim.SetActive(false);
			this.m_IfBeforeBuy = false;
			this.InitAfterBuy();
			this.AfterBuy.SetActive(true);
		}
		else
		{
			this.m_IfAlertWait = true;
			ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.F_GetCard(3, 1001);
		}
	}

	public void F_ClosedAlert()
	{
	}

	private void InitAfterBuy()
	{
		this.m_NowCard = ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_BuyCardId;
		this.CollectCard.spriteName = this.m_NowCard.ToString();
		this.m_NowCardInfo = ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.F_GetCardDic(this.m_NowCard);
		// "n0" groups digits and drops decimals, e.g. 1234567 shows as 1,234,567 under an en-US
		// culture.
		this.CollectCoins.text = this.m_NowCardInfo.Cardbonus.ToString("n0");
		// String 10232 is used as a format pattern whose {0} takes the purchased duration.
		this.CollectDay.text = string.Format(ViewBase.m_ControlMgr.m_DBMgr.F_GetStrById(10232), ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_BuyCardDuration);
	}

	private void InitAfterBuyNotCollect()
	{
		this.m_NowCard = ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_BuyCardId;
		this.CollectCard.spriteName = this.m_NowCard.ToString();
		this.m_NowCardInfo = ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.F_GetCardDic(this.m_NowCard);
		this.CollectCoins.text = this.m_NowCardInfo.Cardbonus.ToString("n0");
		this.CollectDay.text = string.Format(ViewBase.m_ControlMgr.m_DBMgr.F_GetStrById(10232), ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_BuyCardDuration);
		this.ButtonSprite.spriteName = "Collect2";
		this.BottinBox.enabled = false;
		this.BottunEff.SetActive(false);
	}

	private void InitBeforeBuy()
	{
		this.m_CardList = ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_CardIndexList;
		this.m_NowCard = ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_BuyCardId;
		// Tiers below the owned one are marked Collect2 and lose their collider and effect, while
		// an id of 0 or the first tier leaves all three buyable. If the id matches no tier, the
		// sprites keep their previous state. With m_NowCard 0 only index 0 is read; otherwise the
		// list needs three entries.
		if (this.m_NowCard == 0 || this.m_NowCard == this.m_CardList[0])
		{
			this.Buy1001.spriteName = "Collect1";
			this.Buy1002.spriteName = "Collect1";
			this.Buy1003.spriteName = "Collect1";
			this.Box1001.enabled = true;
			this.Box1002.enabled = true;
			this.Box1003.enabled = true;
		}
		else if (this.m_NowCard == this.m_CardList[1])
		{
			this.Buy1001.spriteName = "Collect2";
			this.BuyEff1001.SetActive(false);
			this.Buy1002.spriteName = "Collect1";
			this.Buy1003.spriteName = "Collect1";
			this.Box1001.enabled = false;
			this.Box1002.enabled = true;
			this.Box1003.enabled = true;
		}
		else if (this.m_NowCard == this.m_CardList[2])
		{
			this.Buy1001.spriteName = "Collect2";
			this.BuyEff1001.SetActive(false);
			this.Buy1002.spriteName = "Collect2";
			this.BuyEff1002.SetActive(false);
			this.Buy1003.spriteName = "Collect1";
			this.Box1001.enabled = false;
			this.Box1002.enabled = false;
			this.Box1003.enabled = true;
		}
	}

	private void OnClickClose()
	{
		base.UnregisterObjEvent(this);
		// Closes without a purchase result; OnclickBuyDiam ends here too.
		ViewBase.m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty, string.Empty);
	}

	private void OnClickBuy1()
	{
		this.m_NowCardInfo = ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.F_GetCardDic(this.m_CardList[0]);
		// Diamonds are checked before the purchase is sent; with too few, the warning panel and
		// its scale tween are shown instead. OnClickBuy2 and OnClickBuy3 do the same for tiers 1
		// and 2.
		if (ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowDaim >= this.m_NowCardInfo.CardDiam)
		{
			ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.F_GetCard(0, this.m_CardList[0]);
			this.BeforeBuy.SetActive(false);
			this.WaitAnim.SetActive(true);
		}
		else
		{
			this.NotEnoughDiamScale.Reset();
			this.NotEnoughDiamScale.enabled = true;
			this.NotEnoughDiam.SetActive(true);
		}
	}

	private void OnClickBuy2()
	{
		this.m_NowCardInfo = ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.F_GetCardDic(this.m_CardList[1]);
		if (ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowDaim >= this.m_NowCardInfo.CardDiam)
		{
			ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.F_GetCard(0, this.m_CardList[1]);
			this.BeforeBuy.SetActive(false);
			this.WaitAnim.SetActive(true);
		}
		else
		{
			this.NotEnoughDiamScale.Reset();
			this.NotEnoughDiamScale.enabled = true;
			this.NotEnoughDiam.SetActive(true);
		}
	}

	private void OnClickBuy3()
	{
		this.m_NowCardInfo = ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.F_GetCardDic(this.m_CardList[2]);
		if (ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.V_GetNowDaim >= this.m_NowCardInfo.CardDiam)
		{
			ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.F_GetCard(0, this.m_CardList[2]);
			this.BeforeBuy.SetActive(false);
			this.WaitAnim.SetActive(true);
		}
		else
		{
			this.NotEnoughDiamScale.Reset();
			this.NotEnoughDiamScale.enabled = true;
			this.NotEnoughDiam.SetActive(true);
		}
	}

	private void OnclickCloseBuyDiam()
	{
		this.NotEnoughDiam.SetActive(false);
	}

	private void OnclickBuyDiam()
	{
		this.OnClickClose();
	}

	private void OnClickCollect()
	{
		// Hides the collect panel behind WaitAnim; the next GetCardResultt decides what is shown.
		ViewBase.m_ControlMgr.m_DBMgr.m_LvDB.F_GetCard(1, this.m_NowCard);
		this.AfterBuy.SetActive(false);
		this.WaitAnim.SetActive(true);
	}
}
