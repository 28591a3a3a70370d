/*
 * Runs a free-spin choice panel. Start reads V_FreeSpinSelectType from the slots DB: type 0 offers
 * free-spin counts, type 1 offers coins plus spins, and type 2 offers a single option. It then
 * plays an intro effect and sound, and Update waits out a timer before showing the matching panel,
 * with labels filled from the current mission's lists. A click stores the picked index in
 * m_SelectedFreeSpin and ends the choice if it belongs to the active type. Types 0 and 2 close at
 * once, while type 1 first pays its coin bonus and closes after a second timer. Closing saves the
 * pick, stops the sound, unregisters events, reports OK to the alert manager, frees the
 * "FreeSpinSelect" resources and sends EndFreeSpin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FreeSpinSelect_pre : ViewBase,AlertHandler, EventHandler
{
    //个数提示 UISprite
	public UISprite  FreeSpinWildBg;
	public UISprite  FreeSpinPandasBg;
	public UISprite  FreeSpinWildOnceBg;

    //Free Spin 触发界面ROOT对象
	public GameObject FreeSpinWildObj;
	/// <summary>
	/// Hidden in the same Update step that destroys the intro effect, once the first timer expires.
	/// </summary>
	public GameObject FreeSpinWildObjClose;
	public GameObject FreeSpinPandasObj;
	public GameObject EffPandaFreeSpin;
	public GameObject FreeSpinWildOnceObj;

    //个数说明普通Label
	public UILabel    FreeSpinWildLab1;
	public UILabel    FreeSpinWildLab2;
	public UILabel    FreeSpinWildLab3;
	public UILabel    FreeSpinWildOnceLab3;

    //个数说明特殊Label
	public UILabel PandaLab_backgrpund1;
	public UILabel PandaLab_backgrpund2;
	public UILabel PandaLab_backgrpund3;

    //奖励和次数选择放ICON上，注意碰撞体大小
	public BoxCollider FreeSpinWildBox1;
	public BoxCollider FreeSpinWildBox2;
	public BoxCollider FreeSpinWildBox3;
	public BoxCollider FreeSpinWildOnceBox3;
	public BoxCollider FreeSpinCoinsBox1;
	public BoxCollider FreeSpinCoinsBox2;
	public BoxCollider FreeSpinCoinsBox3;

    //选择后的特效数组
	public GameObject[]  EffFreeSpinWild;
	
	//标记选择的免费次数和奖励
	int    m_SelectedFreeSpin;
	int    m_SelectedBonusAndSpin;

    //个数列表
	List<int> m_FreeSpinTimes = new List<int>();
	
	//免费次数和奖励列表
	List<long> m_BonusAndFreeSpin = new List<long>();
	

    //特效用的GameConsole脚本
	GameConsole_pre gameConsoleScript;

    //声音
	AudioClip m_Audio;
	/// <summary>
	/// Source returned by the sound manager in PlayDiamondStartEff; it is assigned only when
	/// effects aren't switched off.
	/// </summary>
	AudioSource  m_Source;
	
	///////////////////////////////////////////////////////////////////////////
//逻辑算法

#region 逻辑算法

//等待特效计时相关

//特效时间，按照不同Banner特殊修正
private float m_DelayEffTime = 4;
/// <summary>
/// While true, Update adds frame time to m_DelayEffTimeGo and, on reaching m_DelayEffTime, swaps
/// the intro effect for the selection panel; the Init methods set it and Update clears it, so the
/// swap happens once.
/// </summary>
bool  m_IfDelayEff = false;
float m_DelayEffTimeGo = 0;

//特效时间，按照不同Banner特殊修正
private float m_DelayEffTime2 = 1.5f;
/// <summary>
/// Second timer, armed only by EndSellectBonusAndSpin, delaying the type 1 close by m_DelayEffTime2
/// seconds after the coins are paid.
/// </summary>
bool  m_IfDelayEff2 = false;
float m_DelayEffTimeGo2 = 0;

	void Start () {
	
		safeUseDB();
	    RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert,this);
	
		//选择个数，用DB的设置，触发显示不同的免费次数界面
	    //选择免费次数
		if( m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinSelectType == 0 )
		{
			// The three type values are exclusive, so at most one Init runs; any other type starts
			// no timer, and no panel ever appears.
			InitFreeSpinWild();
		}
		
		//选择免费次数，其它赠送
		if( m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinSelectType == 1 )
		{
			InitBonusAndSpinWild();
		}
		
		//选择免费次数OnceWild
		if( m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinSelectType == 2 )
		{
			InitFreeSpinWildOnce();
		}
		
		//DB切换声音
		initSoundEff();
		
		//特效音播放
		PlayDiamondStartEff();
		
	}

void Update()
		{
			//FreeSpin选择逻辑
			
				if(m_IfDelayEff == true)
					{
					m_DelayEffTimeGo +=Time.deltaTime;
					
					if( m_DelayEffTimeGo  >= m_DelayEffTime)
						{
						
						// Resetting the counter and clearing the flag make this branch run once;
						// the effect is destroyed, not hidden, at the same EffType index that Init
						// activated.
						m_DelayEffTimeGo = 0;
						m_IfDelayEff = false;
						Destroy(EffFreeSpinWild[m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinSelectEffType].gameObject);
						FreeSpinWildObjClose.SetActive(false);
	
						string strTmpResoures = "FreeSpinSelect";
						string thisGameName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
						// The background texture comes from the current mission's resource pack
						// under "FreeSpinSelect"; the same tag is used to free these resources
						// when the choice ends.
						Texture2D freeSpinBg = m_ControlMgr.m_ResHelper.F_GetTextureInResPack( thisGameName , strTmpResoures );
						
						if( m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinSelectType == 0 )
						{
						FreeSpinWildObj.SetActive(true);
						
						//更改大背景指向资源
						m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack( FreeSpinWildBg, strTmpResoures, freeSpinBg, "AllPngWH", strTmpResoures);
					
						//刷新大背景
						FreeSpinWildBg.MakePixelPerfect();
						
						//采集数据
						m_FreeSpinTimes =  m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.m_SellectFreeSpinNumOne;
						
						//显示次数描述
					    FreeSpinWildLab1.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10210), m_FreeSpinTimes[0].ToString());
						// m_SellectFreeSpinNumOne must hold at least three entries; each label
						// fills string 10210 with one count, so label N offers index N-1, matching
						// OnClickStartN.
						FreeSpinWildLab2.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10210), m_FreeSpinTimes[1].ToString());
						FreeSpinWildLab3.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10210), m_FreeSpinTimes[2].ToString());
							
						}
						
						if( m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinSelectType == 1 )
						{
						FreeSpinPandasObj.SetActive(true);
						// A non-empty V_LineMultipe also turns on the extra EffPandaFreeSpin
						// effect.
						if( m_ControlMgr.m_DBMgr.m_slotsDB.V_LineMultipe != string.Empty){
							EffPandaFreeSpin.SetActive(true);
						}
						
						m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack( FreeSpinPandasBg, strTmpResoures, freeSpinBg, "AllPngWH", strTmpResoures);
					
						FreeSpinPandasBg.MakePixelPerfect();
						
						
						m_FreeSpinTimes =  m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.m_SellectFreeSpinNumOne;
						m_BonusAndFreeSpin =  m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.m_SellectFreeSpinBonusOne;

						//显示次数描述
					    PandaLab_backgrpund1.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10210), (m_BonusAndFreeSpin[0].ToString("n0") +" coins\n" + "+\n" + m_FreeSpinTimes[0].ToString()+" Free Spins"));
						// Each label packs coins and spins into one argument: a bonus of 25000
						// with 10 spins gives "25,000 coins", "+", "10 Free Spins" on three lines
						// (n0 adds culture-dependent group separators), which is then substituted
						// into string 10210; both lists need three entries.
						PandaLab_backgrpund2.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10210), (m_BonusAndFreeSpin[1].ToString("n0") +" coins\n" + "+\n" + m_FreeSpinTimes[1].ToString()+" Free Spins"));
						PandaLab_backgrpund3.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10210), (m_BonusAndFreeSpin[2].ToString("n0") +" coins\n" + "+\n" + m_FreeSpinTimes[2].ToString()+" Free Spins"));
						
						}
						
						if( m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinSelectType == 2 )
						{
						// Type 2 shows only the third count, formatted with string 10330, and only
						// OnClickStartOnce3 can pick it, always as index 2.
						FreeSpinWildOnceObj.SetActive(true);
						
						//更改大背景指向资源
						m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack( FreeSpinWildOnceBg, strTmpResoures, freeSpinBg, "AllPngWH", strTmpResoures);
						
						//刷新大背景
						FreeSpinWildOnceBg.MakePixelPerfect();
						
						//采集数据
						m_FreeSpinTimes =  m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.m_SellectFreeSpinNumOne;
						
						//显示次数描述
					    FreeSpinWildOnceLab3.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10330), m_FreeSpinTimes[2].ToString());
							
						}
					
				    	} // if( m_DelayEffTimeGo  >= m_DelayEffTime)
			    		
					} //if(m_IfDelayEff == true)	
	 		
			
			
	        //Bonus&Spin选择退出
	           if(m_IfDelayEff2 == true)
				{
				m_DelayEffTimeGo2 += Time.deltaTime;
					// Strict comparison: with m_DelayEffTime2 at 1.5, the close runs on the first
					// frame after more than 1.5 s has accumulated.
					if(m_DelayEffTimeGo2 > m_DelayEffTime2)
					{
					m_DelayEffTimeGo2 = 0;
					m_IfDelayEff2 = false;
					OnClickCloseBonusAndSpin();
					}
				}
		}
		
	/// <summary>
	/// Receives the EscCloseAlert event registered in Start and takes no action on it.
	/// </summary>
	public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
	{
				if (EventId == EM_GAMEEVENT.EscCloseAlert)
				{
				}
	}
	
	void OnClickEnd()
	{
			// Sets the counter to the full delay so the next Update, after adding deltaTime,
			// passes the threshold and shows the panel at once; this matters only while the intro
			// timer is running.
			m_DelayEffTimeGo = m_DelayEffTime;
			StopDiamondStartEff();
	}

    /// <summary>
    /// Starts the intro timer for type 0 and shows the effect chosen by V_FreeSpinSelectEffType,
    /// which must be a valid index into EffFreeSpinWild; effect type 1 lengthens the wait from the
    /// default 4 s to 9 s.
    /// </summary>
    void InitFreeSpinWild()
     {
	    
	    m_IfDelayEff = true;
		EffFreeSpinWild[m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinSelectEffType].SetActive(true);
		
		if( m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinSelectEffType == 1 ){
			m_DelayEffTime = 9;
		}
		
	}

     /// <summary>
     /// Same as InitFreeSpinWild for type 2, but it keeps the default 4 s wait whatever the effect
     /// type.
     /// </summary>
     void InitFreeSpinWildOnce()
     {
	    
	    m_IfDelayEff = true;
		EffFreeSpinWild[m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinSelectEffType].SetActive(true);
	}


     /// <summary>
     /// Type 1 intro; effect type 2 sets the wait to 6 s, and other effect types keep 4 s.
     /// </summary>
     void InitBonusAndSpinWild()
     {
	    
	    m_IfDelayEff = true;
		EffFreeSpinWild[m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinSelectEffType].SetActive(true);
		
		if( m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinSelectEffType == 2 ){
			m_DelayEffTime = 6;
		}
	}
	
	
	/// <summary>
	/// Each click handler records its index even when the type check fails, but only handlers
	/// matching the active type end the choice.
	/// </summary>
	void OnClickStart1()
	{
				m_SelectedFreeSpin = 0;
				if( m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinSelectType == 0 )
						{
						EndSellectFreeSpin();
						}
	}

	void OnClickStart2()
	{
				m_SelectedFreeSpin = 1;
				if( m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinSelectType == 0 )
						{
						EndSellectFreeSpin();
						}
	}

	void OnClickStart3()
	{
				m_SelectedFreeSpin = 2;
				if( m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinSelectType == 0 )
						{
						EndSellectFreeSpin();
						}
	}
	void OnClickStartOnce3()
	{
				m_SelectedFreeSpin = 2;
				if( m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinSelectType == 2 )
						{
						EndSellectFreeSpin();
						}
	}

	/// <summary>
	/// The panda handlers serve type 1 and lead to the coin payout rather than an immediate close.
	/// </summary>
	void PandaOnClickStart1()
	{
				m_SelectedFreeSpin = 0;
				if( m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinSelectType == 1 )
						{
						EndSellectBonusAndSpin();
						}
	}

	void PandaOnClickStart2()
	{
				m_SelectedFreeSpin = 1;
				if( m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinSelectType == 1 )
						{
						EndSellectBonusAndSpin();
						}
	}

	void PandaOnClickStart3()
	{
				m_SelectedFreeSpin = 2;
				if( m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinSelectType == 1 )
						{
						EndSellectBonusAndSpin();
						}
	}

	/// <summary>
	/// Disabling all four free-spin colliders blocks a second pick once the first click is
	/// accepted.
	/// </summary>
	void EndSellectFreeSpin()
	{
	     //Collider不启用
	     FreeSpinWildBox1.enabled = false;
		 FreeSpinWildBox2.enabled = false;
	     FreeSpinWildBox3.enabled = false;
         FreeSpinWildOnceBox3.enabled = false;

		 //选择的次数存入DB
		 m_ControlMgr.m_DBMgr.m_slotsDB.SetSellectFreeSpin( m_SelectedFreeSpin );
		 
		 //停止特效音播放
		 StopDiamondStartEff();
		 
		 // Teardown: stop handling events, report OK to the alert manager, free the
		 // "FreeSpinSelect" resources loaded in Update, then announce EndFreeSpin.
		 UnregisterObjEvent(this);
		 m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.OK, string.Empty,string.Empty);
		 m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("FreeSpinSelect",false);
		 m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EndFreeSpin, 0,null);
		 
			// The rank flag is cleared before AddRank is sent, so a flagged free spin sends the
			// rank notice once.
			if(m_ControlMgr.m_DBMgr.m_slotsDB.V_IfTopFreeSpin)
		    {
			//通知排名
			m_ControlMgr.m_DBMgr.m_slotsDB.V_IfTopFreeSpin = false;
			m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.AddRank,3);
			}
	}
	
/// <summary>
/// Type 1 close, reached from Update after the second timer; it repeats EndSellectFreeSpin's
/// teardown but stores the pick through SetSellectBonusAndSpin.
/// </summary>
void OnClickCloseBonusAndSpin()
	{
	     
		 //选择的次数存入DB
		 m_ControlMgr.m_DBMgr.m_slotsDB.SetSellectBonusAndSpin( m_SelectedBonusAndSpin, m_SelectedFreeSpin );

		 //停止特效音播放
		 StopDiamondStartEff();
		 
		 UnregisterObjEvent(this);
		 
		  m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.OK, string.Empty,string.Empty);
		 m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("FreeSpinSelect",false);
		 m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EndFreeSpin, 0,null);
		 
			if(m_ControlMgr.m_DBMgr.m_slotsDB.V_IfTopFreeSpin)
		    {
			//通知排名
			m_ControlMgr.m_DBMgr.m_slotsDB.V_IfTopFreeSpin = false;
			m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.AddRank,3);
			}
		 
	}


	/// <summary>
	/// Pays the type 1 bonus, then arms the second timer so the close waits m_DelayEffTime2
	/// seconds.
	/// </summary>
	void EndSellectBonusAndSpin()
	{
	     
	     //Collider不启用
	     FreeSpinCoinsBox1.enabled = false;
		 FreeSpinCoinsBox2.enabled = false;
	     FreeSpinCoinsBox3.enabled = false;
	     
	     //发放完奖励信息
	     if( m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.m_SellectFreeSpinBonusOne[m_SelectedFreeSpin] > 0 )
	         {
	     	 // The bonus at the picked index is the one shown on that label; a zero or negative
	     	 // entry pays nothing and sends no coin event.
	     	 m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPoint(m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.m_SellectFreeSpinBonusOne[m_SelectedFreeSpin]);
	     	 m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.OnlyAddCoinAdmin, m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.m_SellectFreeSpinBonusOne[m_SelectedFreeSpin], false);
	         }
	     
	     m_IfDelayEff2 = true;
	}
		 
	#endregion
	///////////////////////////////////////////////////////////////////////////
    //外部接口
	#region 外部接口
#region 本类回调方法
    public void F_ShowAlert(string Parameter)
    {
    }
    public void F_ClosedAlert()
    {
    }
#endregion
#endregion
	
	
	
		
	///////////////////////////////////////////////////////////////////////////
//声音播放

#region DB切换StartSound许

void initSoundEff()
		{
		    string bannerName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
		    
		   AudioClip   selectAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(bannerName,"FreeSpinSelSound");
	              
		       // When the mission's pack has no "FreeSpinSelSound" clip, m_Audio becomes null, and
		       // PlayDiamondStartEff passes it on unchanged.
		       if(selectAudio != null)
		       {
		      	//有特殊声音用特殊声音
				m_Audio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack(bannerName,"FreeSpinSelSound");
		       }else{
				//没有用通用声音
				m_Audio = null;
		       }
		}


#endregion

#region 声音播放许


//特效开始播放



void PlayDiamondStartEff(){
 
	// With effects switched off, no source is requested and m_Source keeps its previous value.
	if(m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect !=EM_EffType.Close)
     	{
	     m_Source = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_Audio,false);
	    }
}

//特效终止播放



void StopDiamondStartEff() {
 
 	// Guarded by the same effect setting as PlayDiamondStartEff; the clip is stopped only while it
 	// is still playing, so a later second call, such as OnClickEnd followed by the close, does
 	// nothing more.
 	if( m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect !=EM_EffType.Close )
   	{ 
 	 if( m_Source.isPlaying )
		{
		 m_Source.Stop();
		}
	}

}

#endregion 
}
