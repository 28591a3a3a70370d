/*
 * Drives the pop-up shown when free spins are granted or extended on the slots screen. Start reads
 * the slots data and may play an intro effect picked by index from StartEffList or
 * StartEffListOld. StartAlert then builds one of three displays: an icon animation for added
 * spins, a wheel-stop image, or a start panel made from a mission background or from the default
 * layout. Update runs per-frame timers for vibration, the intro effect, the added-spins animation
 * and the wheel display. When the added-spins or wheel timer ends, or on Esc or alert close,
 * OnClickStart drops the event registrations and reports OK to the alert manager.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using UnityEngine;

public class FreeSpinStart_pre : ViewBase, AlertHandler, EventHandler
{
	/// <summary>
	/// StartAlert enables this tween when V_AutoSpinNum is above zero.
	/// </summary>
	public TweenAlpha			AutoEnd;
	/// <summary>
	/// Its from point is set to the board position of the first entry in V_FreeSpinAddList, at
	/// depth -223.
	/// </summary>
	public TweenPosition		IconAdnimPos;
	public GameObject			IconAdnim;
	public GameObject			IconAdnimEff;
	public UILabel 				IconAdnimEffLab;
	/// <summary>
	/// Intro effect prefabs indexed by the integer parsed from V_FreeSpinResNameEffOnce;
	/// StartEffListOld is indexed by V_FreeSpinResNameEffOnceOld instead.
	/// </summary>
	public GameObject[]			StartEffList;
	public GameObject[]			StartEffListOld;
	/// <summary>
	/// Duration in seconds for the effect at the same index in either list, so it must be at least
	/// as long as the list in use.
	/// </summary>
	public float[]				StartEffTime;
	/// <summary>
	/// Enabled while an intro effect plays; OnClickEnd disables it and cuts the effect short.
	/// </summary>
	public BoxCollider			EndEffBox;
	/// <summary>
	/// StartAlert hides ZeroObj, then activates FirstObj for the default layout, SecondObj for the
	/// mission-background layout or ThirdObj for the wheel layout.
	/// </summary>
	public GameObject			ZeroObj;
	public GameObject			FirstObj;
	public GameObject			SecondObj;
	public UISprite 			StartBG;
	public UILabel 				FreeSpinNum2;
	public UILabel 				FreeSpinLab;
	public GameObject			StartBox;
	public GameObject			ThirdObj;
	public UISprite 			RestingerBG;
	public UILabel 				RestingerNum;
	public GameObject			StartFreeSpinObj;
	public GameObject			MoreFreeSpinObj;
	public GameObject			StartFreeStr;
	public GameObject			MoreFreeStr;
	public UILabel 				FreeSpinNum;
	public UILabel 				FreeMoreNum;
	public UISprite 			MissionIcon;
	public AudioClip			SoundEff2;
	public AudioClip			SoundEff;
	private AudioSource			m_EffSource;
	/// <summary>
	/// Searched in order for a sprite named after the current mission; the first atlas that has it
	/// supplies MissionIcon.
	/// </summary>
	public UIAtlas[] 			PrefabIconAtlas;
	
	/// <summary>
	/// Intro effect length in seconds; the 4 is replaced from StartEffTime when an effect is
	/// created.
	/// </summary>
	private float				m_StartEffAll = 4f;
	/// <summary>
	/// Seconds the wheel display stays up before Update calls OnClickStart.
	/// </summary>
	private float				m_RestingerfAll = 4f;
	private	GameObject			EffObj;
	private bool				m_IfStartEff = false;		//是否开始播放开始特效
	private float				m_StartEffGo;
	private bool				m_IfRestinger = false;		//转盘停下效果
	private float				m_RestingerGo;				//转盘停下效果
	private bool				m_IfEffSound1 = false;		//是否播放声效1
	private float				m_EffTimeSound1 = 2f;		//声效播放时间1
	private float				m_EffTimeSoundGo1;			//声效播放等候时间1
	//振动标识
	private bool				m_Ifzhendong = false;
	/// <summary>
	/// Vibrations left; set to 8 when intro effect 8 is chosen and decremented once per interval in
	/// Update.
	/// </summary>
	private int					m_ZhendongTime = 8;
	/// <summary>
	/// Minimum seconds between vibrations, so eight pulses take at least 4 seconds.
	/// </summary>
	private float				m_Timezhendong = 0.5f;
	private float				m_TimezhendongGo = 0f;
	/// <summary>
	/// Each clip and source pair belongs to one display: the intro, the wheel and the added-spins
	/// animation; the Play methods reuse a source once it exists.
	/// </summary>
	private AudioClip			m_Audio;
	private AudioSource			m_Source;
	private AudioClip			m_RestingerAudio;
	private AudioSource			m_RestingerSource;
	private AudioClip			m_FreeSpinAddAudio;
	private AudioSource			m_FreeSpinAddSource;
	
	/// <summary>
	/// safeUseDB is called before the data reads below, and the Esc handler is registered before
	/// any display so Esc can close the pop-up during the intro effect as well.
	/// </summary>
	void Start()
	{
		//---需要有---打开提示窗口用
		base.name = "FreeSpinStart";
		safeUseDB();
		RegisterEventHandle( EM_GAMEEVENT.EscCloseAlert, this);
		//---需要有---
		m_ControlMgr.m_EventMgr.SendEvent( EM_GAMEEVENT.EndFreeSpin, 0);
		
		// An intro effect is considered only when one of the two effect names is set; otherwise
		// the alert content is built at once.
		if( m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinResNameEffOnce != string.Empty || m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinResNameEffOnceOld != string.Empty)
		{
			int lv_newFreeSpin = m_ControlMgr.m_DBMgr.m_slotsDB.V_NewFreeSpin;
			int lv_oldFreeSpin = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum;
			// When V_FreeSpinNum minus V_NewFreeSpin is zero or more the intro is skipped; e.g.
			// old 10, new 5 gives 5 and goes straight to StartAlert, while old 0, new 10 gives -10
			// and plays the effect.
			if(( lv_oldFreeSpin - lv_newFreeSpin) >= 0)		//核对是否出现客服端的损错
			{
				StartAlert();
			}
			else
			{
				int lv_value=0;
				// The Old name takes priority when both are set; the name must parse as an integer
				// or int.Parse throws.
				if( m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinResNameEffOnceOld != string.Empty)		//一个特效分两段播放
				{
					lv_value = int.Parse( m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinResNameEffOnceOld);
					// An index past the end of the list falls back to the alert without an effect.
					if( StartEffListOld.Length > lv_value)
					{
						initSoundEff();
						EffObj = (GameObject)Instantiate( StartEffListOld[lv_value]);
						EffObj.name = "EffObj";
						EffObj.transform.parent = transform;
						EffObj.transform.localScale = Vector3.one;
						EffObj.transform.localPosition = Vector3.zero;
						// The effect ends in Update once m_StartEffGo passes this duration, or
						// early through OnClickEnd.
						m_StartEffAll = StartEffTime[lv_value];
						m_IfStartEff = true;
						EndEffBox.enabled = true;
						PlayDiamondStartEff();
					}
					else
					{
						StartAlert();
					}
				}
				else	//一个特效播放一次
				{
					lv_value = int.Parse( m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinResNameEffOnce);
					if( StartEffList.Length > lv_value)
					{
						initSoundEff();
						EffObj = (GameObject)Instantiate( StartEffList[lv_value]);
						// Intro effect 8 also turns on a sequence of eight vibrations.
						if( lv_value == 8)
						{
							m_Ifzhendong = true;
							m_ZhendongTime = 8;
						}
						EffObj.name = "EffObj";
						EffObj.transform.parent = transform;
						EffObj.transform.localScale = Vector3.one;
						EffObj.transform.localPosition = Vector3.zero;
                        // A width/height ratio at or under 1.65 moves the effect down 45 units;
                        // 1024x768 gives 1.33 and is shifted, 1920x1080 gives 1.78 and stays
                        // centred.
                        if( ( (float)m_ControlMgr.m_DBMgr.V_ScreenW / (float)m_ControlMgr.m_DBMgr.V_ScreenH) <= 1.65f)
						{
							EffObj.transform.localPosition = new Vector3( 0, -45, 0);
						}
						m_StartEffAll = StartEffTime[lv_value];
						m_IfStartEff = true;
						EndEffBox.enabled = true;
						PlayDiamondStartEff();
					}
					else
					{
						StartAlert();
					}
				}
			}
		}
		else
		{	//image effect none
			StartAlert();
		}
	}
	
	/// <summary>
	/// Skips the intro: setting the elapsed time to the full duration makes the next Update exceed
	/// it, destroy the effect and call StartAlert, while vibration stops at once.
	/// </summary>
	void OnClickEnd()
	{
		m_Ifzhendong = false;
		m_ZhendongTime = 0;
		m_StartEffGo = m_StartEffAll; 
		EndEffBox.enabled = false;
	}
	
	/// <summary>
	/// Builds the alert content; called from Start when there is no usable intro effect, or from
	/// Update when the intro timer ends.
	/// </summary>
	void StartAlert()
	{
		//停止开始音效
		StopDiamondStartEff();
		 
		ZeroObj.SetActive( false);
		// The retrigger displays need a non-empty V_FreeSpinRetrigger and a non-negative
		// old-minus-new count; any other case shows the start panel.
		int lv_newFreeSpin = m_ControlMgr.m_DBMgr.m_slotsDB.V_NewFreeSpin;
		int lv_oldFreeSpin = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinNum;
		//FreeRetrigger增加
		if( m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinRetrigger != string.Empty && ( lv_oldFreeSpin - lv_newFreeSpin) >= 0)
		{
			if( m_ControlMgr.m_DBMgr.m_slotsDB.V_IfFreeSpinAdd)		//FreeSpinAdd的动画特效
			{
				initFreeSpinAddSoundEff();
				// Starts the 2-second timer after which Update calls OnClickStart and stops this
				// sound.
				m_IfEffSound1 = true;
				// Reads element 0, so V_FreeSpinAddList must hold at least one entry here.
				Vector3 lv_anipos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex( m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAddList[0]);
				IconAdnimPos.from = new Vector3( lv_anipos.x, lv_anipos.y, -223f);
				IconAdnimEffLab.text = "+" + m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAddNum.ToString();
				IconAdnimEff.SetActive(true);
				GameObject lv_SlotsAndReward = GameObject.FindGameObjectWithTag("SlotsAndReward");
				// The label effect is moved under the SlotsAndReward object, the same parent as
				// the icon copies, so it is no longer a child of this pop-up.
				IconAdnimEff.transform.parent = lv_SlotsAndReward.transform;
				// One animated icon per board position in the list, each using the icon id found
				// at that position.
				for( int i=0; i<m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAddList.Count; i++)
				{
					CreateIconWildSon(m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAddList[i], m_ControlMgr.m_DBMgr.m_slotsDB.F_GetIconIntByIndex( m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinAddList[i]));
				}
				PlayFreeSpinAddEff();
			}
			else		//FreeSpinRetrigger转盘动画
			{
				ThirdObj.SetActive(true);
				string prextStr = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinRetrigger;
				//prext图片
				string ResPackName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
				Texture2D lv_Texture2D = m_ControlMgr.m_ResHelper.F_GetTextureInResPack( ResPackName, prextStr);
				m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack( RestingerBG, prextStr, lv_Texture2D, "AllPngWH", "FreeSpinStart");
				RestingerBG.MakePixelPerfect();
				//计数
				string[] lv_Numdex = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinRetriggerNum.Split(',');
				RestingerNum.text = lv_newFreeSpin.ToString();
				// V_FreeSpinRetriggerNum must be an "x,y" pair parsed with invariant culture, so
				// '.' is the decimal point; e.g. "12.5,-40" places the number at (12.5, -40, -1).
				RestingerNum.gameObject.transform.localPosition = new Vector3( float.Parse(lv_Numdex[0], CultureInfo.InvariantCulture), float.Parse(lv_Numdex[1], CultureInfo.InvariantCulture), -1);
				// Update ends the wheel display after m_RestingerfAll seconds.
				m_IfRestinger = true;
				initRestingerSoundEff();
				PlayRestingerEff();
			}
		}
		else
		{
			if( m_ControlMgr.m_DBMgr.m_slotsDB.V_AutoSpinNum > 0)
			{	//Auto按钮启用
				AutoEnd.enabled = true;
			}
			if( m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinStartBg != string.Empty)				//freespinstart中的Bg资源
			{
				SecondObj.SetActive(true);
				string prextStr = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinStartBg;
				//prext图片
				string ResPackName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
				Texture2D lv_Texture2D = m_ControlMgr.m_ResHelper.F_GetTextureInResPack( ResPackName, prextStr);
				m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack( StartBG, prextStr, lv_Texture2D, "AllPngWH", "FreeSpinStart");
				StartBG.MakePixelPerfect();
				//计数
				string[] lv_Numdex = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinStartPosNum.Split(',');
				// The count, the button and the optional label each take an "x,y" string in the
				// same format as the retrigger number.
				FreeSpinNum2.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_NewFreeSpin.ToString();
				FreeSpinNum2.gameObject.transform.localPosition = new Vector3( float.Parse(lv_Numdex[0], CultureInfo.InvariantCulture), float.Parse(lv_Numdex[1], CultureInfo.InvariantCulture), -1);
				//按钮
				lv_Numdex = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinStartPosButton.Split(',');
				StartBox.gameObject.transform.localPosition = new Vector3( float.Parse(lv_Numdex[0], CultureInfo.InvariantCulture), float.Parse(lv_Numdex[1], CultureInfo.InvariantCulture), -1);
				//标签
				if( m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinStartPosLab != string.Empty)
				{
					lv_Numdex = m_ControlMgr.m_DBMgr.m_slotsDB.V_FreeSpinStartPosLab.Split(',');
					FreeSpinLab.enabled = true;
					FreeSpinLab.gameObject.transform.localPosition = new Vector3( float.Parse(lv_Numdex[0], CultureInfo.InvariantCulture), float.Parse(lv_Numdex[1], CultureInfo.InvariantCulture), -1);
					// The string id is a base chosen by V_TurntableType plus
					// V_TurntableScattarResult; e.g. type "1" with result 2 gives 10296, and any
					// other type leaves the id at 0.
					int lv_TurEndStringIndex = 0;
					//判断插入字符串内容类型
					if( m_ControlMgr.m_DBMgr.m_slotsDB.V_TurntableType == "0" || m_ControlMgr.m_DBMgr.m_slotsDB.V_TurntableType == "2")
					{
						lv_TurEndStringIndex = 10297;
						lv_TurEndStringIndex += m_ControlMgr.m_DBMgr.m_slotsDB.V_TurntableScattarResult;
					}
					else if( m_ControlMgr.m_DBMgr.m_slotsDB.V_TurntableType == "1")
					{
						lv_TurEndStringIndex = 10294;
						lv_TurEndStringIndex += m_ControlMgr.m_DBMgr.m_slotsDB.V_TurntableScattarResult;
					}
					else if( m_ControlMgr.m_DBMgr.m_slotsDB.V_TurntableType == "3" || m_ControlMgr.m_DBMgr.m_slotsDB.V_TurntableType == "4")
					{
						lv_TurEndStringIndex = 10313;
						lv_TurEndStringIndex += m_ControlMgr.m_DBMgr.m_slotsDB.V_TurntableScattarResult;
					}
					Debuger.Log("StrIndex:" + lv_TurEndStringIndex);
					FreeSpinLab.text = string.Format( m_ControlMgr.m_DBMgr.F_GetStrById( lv_TurEndStringIndex));			
				}			
			}
			else		//无任何资源时的显示
			{
				FirstObj.SetActive(true);
				// Same old-minus-new test as Start: zero or more shows the "more" objects,
				// otherwise the "start" objects, both showing V_NewFreeSpin.
				if( ( lv_oldFreeSpin - lv_newFreeSpin) >= 0)
				{
					MoreFreeSpinObj.SetActive(true);
					MoreFreeStr.SetActive(true);
					FreeMoreNum.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_NewFreeSpin.ToString();
				}
				else
				{
					StartFreeSpinObj.SetActive(true);
					StartFreeStr.SetActive(true);
					FreeSpinNum.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_NewFreeSpin.ToString();
				}
				// The first pass only checks whether any atlas has the mission sprite; the second
				// pass picks the first such atlas.
				bool lv_IfAtlasContainsResName = false;
				// 遍历图集寻找资源
				for( int i=0; i<PrefabIconAtlas.Length; i++)
				{
					if( PrefabIconAtlas[i].GetListOfSprites().Contains( m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name))
					{
						lv_IfAtlasContainsResName = true;
					}
				}
				if( lv_IfAtlasContainsResName)
				{
					for( int i=0; i<PrefabIconAtlas.Length; i++)
					{
						if( PrefabIconAtlas[i].GetListOfSprites().Contains( m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name))
						{
							MissionIcon.atlas = PrefabIconAtlas[i];
							break;
						}
					}
					MissionIcon.spriteName = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
				}
				else
				{
					// Without an atlas match the icon is loaded from icon/<mission name>.png when
					// that file exists; otherwise MissionIcon keeps what it had.
					string lv_F_filePath = "icon/" + m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name + ".png";
					if( m_ControlMgr.m_ResHelper.F_IsExitsFileInRes( lv_F_filePath))
					{
						Texture2D lv_Image = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile( lv_F_filePath);
						m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack( MissionIcon, lv_F_filePath, lv_Image, "AllPngWH", "icon");
					}
				}
				MissionIcon.transform.localScale = new Vector3( 250, 250, 1);
			}
			// This sound plays only in the start panel branches and only when effects are not set
			// to Close; OnClickStart stops it.
			if( m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close)
			{
				m_EffSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(SoundEff, false);
			}
		}
	}
	
	/// <summary>
	/// Places one animated icon copy on the board: AnimPos selects the position and the depth
	/// offset, and index is handed to InitICONAnim.
	/// </summary>
	private void CreateIconWildSon( int AnimPos, int index)
	{
		Vector3 lv_pos = m_ControlMgr.m_DBMgr.m_RewardConfig.F_GetPosByIconIndex( AnimPos);
		GameObject lv_IconPrefab = (GameObject)Instantiate(IconAdnim);
		lv_IconPrefab.name = "IconWildSon";
		GameObject lv_SlotsAndReward = GameObject.FindGameObjectWithTag("SlotsAndReward");
		lv_IconPrefab.transform.parent = lv_SlotsAndReward.transform;
		// When either icon-count list has entries, depth moves forward by V_AddIconDList[AnimPos]
		// thousandths plus 0.2; e.g. 50 gives -223 - 0.05 - 0.2 = -223.25, otherwise the fixed
		// -223 is used.
		if( m_ControlMgr.m_DBMgr.m_slotsDB.V_SlotsIconNumLow.Count > 0 || m_ControlMgr.m_DBMgr.m_slotsDB.V_SlotsIconNumHigh.Count > 0)
		{
			float addDepth = -223f - m_ControlMgr.m_DBMgr.m_slotsDB.V_AddIconDList[AnimPos] * 0.001f - 0.2f;
			lv_IconPrefab.transform.localPosition = new Vector3( lv_pos.x, lv_pos.y, addDepth);
		}
		else
		{
			lv_IconPrefab.transform.localPosition = new Vector3( lv_pos.x, lv_pos.y, -223f);
		}
		lv_IconPrefab.transform.localScale = new Vector3( 1, 1, 1);
		ICONAnim_pre  lv_IconScript = lv_IconPrefab.GetComponent<ICONAnim_pre>();
		if( lv_IconScript != null){
			lv_IconScript.InitICONAnim( index, 0);
		}
		else
		{
			UnityEngine.Debug.LogError( "没有找到standWild动画");
		}		
	}

	/// <summary>
	/// Four separate per-frame timers; the intro, added-spins and wheel timers clear their own flag
	/// when done, so their end action runs once.
	/// </summary>
	void Update()
	{
		//***振动***
		if( m_Ifzhendong)
		{
			m_TimezhendongGo += Time.deltaTime;
			// A pulse fires each time more than m_Timezhendong seconds have built up, until the
			// count reaches zero; the flag itself stays set.
			if(m_ZhendongTime > 0 && m_TimezhendongGo > m_Timezhendong)
			{
				m_ZhendongTime--;
				m_TimezhendongGo = 0f;
                Handheld.Vibrate();
			}
		}
		if( m_IfEffSound1)
		{
			m_EffTimeSoundGo1 += Time.deltaTime;
			if( m_EffTimeSoundGo1 > m_EffTimeSound1)
			{
                m_EffTimeSoundGo1 = 0;
				m_IfEffSound1 = false;
				// Ends the added-spins display 2 seconds after it began.
				OnClickStart();
				StopFreeSpinAddEff();
			}
		}
		//***图片缩放***
		if( m_IfStartEff)
		{
			m_StartEffGo += Time.deltaTime;
			if( m_StartEffGo > m_StartEffAll)
			{
				m_StartEffGo = 0;
				m_IfStartEff = false;
				EndEffBox.enabled = false;
				Destroy( EffObj);
				StartAlert();
			}
		}
		//***转盘停在该次FreeSpin上***
		if( m_IfRestinger)
		{
			m_RestingerGo += Time.deltaTime;
			
             // Ends the wheel display; OnClickStart runs before the sound is stopped.
             if (m_RestingerGo > m_RestingerfAll)
			{
				m_RestingerGo = 0;
				m_IfRestinger = false;
				OnClickStart();
				StopRestingerEff();
			}
		}
	}
	
	/// <summary>
	/// Esc while the pop-up is open closes it through OnClickStart.
	/// </summary>
	public void HandleEventMsg( EM_GAMEEVENT EventId, object Parameter1, object Parameter2)		//esc退出弹窗中的响应事件
	{
		if( EventId == EM_GAMEEVENT.EscCloseAlert)
		{
			OnClickStart();
		}
	}
	
	/// <summary>
	/// Finishes the pop-up: stops the alert sound, drops the event registrations and reports OK to
	/// the alert manager.
	/// </summary>
	void OnClickStart()
	{
		//停止开始音效
		if( m_EffSource != null)
		{
			m_EffSource.Stop();
		}
		UnregisterObjEvent( this);
		m_ControlMgr.m_AlertMgr.F_SetAlertRetVal( EM_AlertRetVal.OK);
		// The flag is cleared before AddRank is sent, so a second call to OnClickStart does not
		// send it again.
		if( m_ControlMgr.m_DBMgr.m_slotsDB.V_IfTopFreeSpin)
		{
			m_ControlMgr.m_DBMgr.m_slotsDB.V_IfTopFreeSpin = false;
			m_ControlMgr.m_EventMgr.SendEvent( EM_GAMEEVENT.AddRank, 3);
		}
	}
	
	public void F_ShowAlert( string Parameter)
	{
	}

	/// <summary>
	/// Called when the alert is closed; safeUseDB runs again before OnClickStart reads the data.
	/// </summary>
	public void F_ClosedAlert()
	{
        safeUseDB();
		OnClickStart();
	}
	
	//***开始音效***
	private void initSoundEff()
	{
		// Looks up ChangeBgOnceSound in the current mission's resource pack; a null result makes
		// PlayDiamondStartEff fall back to SoundEff.
		string nowMiss = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
		if( m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack( nowMiss, "ChangeBgOnceSound") != null)			//声效mission资源包中的声效
		{
			m_Audio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack( nowMiss, "ChangeBgOnceSound");
        }
        else
		{
			m_Audio = null;
        }
    }
    /// <summary>
    /// With a mission clip the source is created on first play and replayed afterwards; without one
    /// SoundEff is played on a new source each call, and nothing plays when effects are set to
    /// Close.
    /// </summary>
    private void PlayDiamondStartEff()
	{
		if( m_Audio != null)	
		{
			if( m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close)
			{
				if( m_Source == null)
				{
					m_Source = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_Audio, false);
				}
	            else
	            {
	                m_Source.Play();
				}
	        }
        }
        else
		{
			if( m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close)
			{
				m_Source = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(SoundEff, false);
			}
        }
    }
	
	/// <summary>
	/// Stops the intro sound only when effects are on and the source is still playing.
	/// </summary>
	private void StopDiamondStartEff()
	{
		if( m_Source != null)
		{
			if ( m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close && m_Source.isPlaying)
				m_Source.Stop();
		}
	}
	
	//***转盘音效***
	private void initRestingerSoundEff()
	{
		// Same pattern as the intro sound, using RestingerSound from the mission pack with
		// SoundEff2 as the fallback.
		string nowMiss = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
		if( m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack( nowMiss, "RestingerSound") != null)			//声效mission资源包中的声效
		{
			m_RestingerAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack( nowMiss, "RestingerSound");
        }
        else
		{
			m_RestingerAudio = null;
        }
    }
    private void PlayRestingerEff()
	{
		if( m_RestingerAudio != null)	
		{
			if( m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close)
			{
				if( m_RestingerSource == null)
				{
					m_RestingerSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_RestingerAudio, false);
				}
	            else
	            {
	                m_RestingerSource.Play();
				}
	        }
        }
        else
		{
			if( m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close)
			{
				m_RestingerSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(SoundEff2, false);
			}
        }
    }
	
	/// <summary>
	/// Called by Update when the wheel timer ends; stops the wheel sound if effects are on and it
	/// is still playing.
	/// </summary>
	private void StopRestingerEff()
	{
		if ( m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close && m_RestingerSource.isPlaying)
			m_RestingerSource.Stop();
			
	}
	
	//***FreeSpinAdd音效***
	private void initFreeSpinAddSoundEff()
	{
		// Same pattern again, using FreeSpinAddSound with SoundEff as the fallback.
		string nowMiss = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
		if( m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack( nowMiss, "FreeSpinAddSound") != null)			//声效mission资源包中的声效
		{
			m_FreeSpinAddAudio = m_ControlMgr.m_ResHelper.F_GetAudioClipInResPack( nowMiss, "FreeSpinAddSound");
        }
        else
		{
			m_FreeSpinAddAudio = null;
        }
    }
    private void PlayFreeSpinAddEff()
	{
		if( m_FreeSpinAddAudio != null)	
		{
			if( m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close)
			{
				if( m_FreeSpinAddSource == null)
				{
					m_FreeSpinAddSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(m_FreeSpinAddAudio, false);
				}
	            else
	            {
	                m_FreeSpinAddSource.Play();
				}
	        }
        }
        else
		{
			if( m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close)
			{
				m_FreeSpinAddSource = m_ControlMgr.m_SoundMgr.F_PlayNewAudioClip(SoundEff, false);
			}
        }
    }
	
	/// <summary>
	/// Called by Update when the added-spins timer ends; stops that sound under the same conditions
	/// as the wheel sound.
	/// </summary>
	private void StopFreeSpinAddEff()
	{
		if ( m_ControlMgr.m_DBMgr.m_SettingDB.V_Effect != EM_EffType.Close && m_FreeSpinAddSource.isPlaying)
			m_FreeSpinAddSource.Stop();
			
	}
}
