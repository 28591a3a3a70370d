/*
 * Builds a horizontally scrolling loop of group panels under ChildRoot from the comma-separated
 * background list in the slots DB, and recycles the panels as the user pages. F_InitPlayTable
 * creates the panels and starts the background fade. The background component then calls
 * OnEndPlayTableStart to reveal the loop, and later OnEndPlayTableEnd to tear it down. On each
 * MissionGroupMove event it hides the panel leaving range and shows the one entering. When the new
 * centre sits at an edge, it moves the far panel to the other side. m_MinPosX and m_MaxPosX hold
 * the leftmost and rightmost occupied x and must match the panels' real positions.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayTablePanel_pre : ViewBase, EventHandler {
	public GameObject PlayTablePre;
	public Transform  ChildRoot;
	private float 	  m_MinPosX;
	private float	  m_MaxPosX;
	/// <summary>
	/// Local spacing between neighbouring panels; edge checks compare positions for exact equality,
	/// so panels must sit on multiples of this value.
	/// </summary>
	public int  	  m_infoWidth = 920;
	private int		  m_NeedGroupNum;
	private string	  m_BackGround;
	
	private List<PlayTableSon_pre> m_PlayTableLists = new List<PlayTableSon_pre>();
	private int m_indexTemp;
	
	private bool m_IfScenceTouchStartDelay;
	private float m_ScenceTouchStartDelayGo;
	private float m_ScenceTouchStartDelay = 0.1f;
	
	private string[] m_PlayTableName;
	private string	 m_PlayTableEnd  = string.Empty;
	private string	 m_PlayTableLeft = string.Empty;
	private string	 m_PlayTableRight = string.Empty;
	
	private PlayTableSonBG_pre m_scenceBG;
	
	void Start () {
		RegisterEventHandle (EM_GAMEEVENT.MissionGroupMove, this);
		RegisterEventHandle (EM_GAMEEVENT.ScenceTouchStop, this);
	}
	
	void Update () {
		if (m_IfScenceTouchStartDelay) {
			m_ScenceTouchStartDelayGo += Time.deltaTime;
			if (m_ScenceTouchStartDelayGo > m_ScenceTouchStartDelay) {
				m_ScenceTouchStartDelayGo = 0;
				m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.ScenceTouchStart,null,null);
			}
		}
	}
	
	/// <summary>
	/// Must run before any MissionGroupMove event, because the handler indexes m_PlayTableLists
	/// modulo the m_NeedGroupNum set here.
	/// </summary>
	public void F_InitPlayTable(GameObject BG,string BackGround) {
		safeUseDB ();
		m_BackGround = BackGround;
		
		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PlayTableInfo,false,null);
		
		InitAllPlayTable ();
		
		m_scenceBG = BG.GetComponent<PlayTableSonBG_pre> ();
		
		m_scenceBG.OnClickPlayTable ();
	}
	
	private void OnClickPlayTable() {
		m_scenceBG.OnClickPlayTable ();
	}
	
	/// <summary>
	/// Hides the root and resets the centring component to group 0 before the fade-out starts.
	/// </summary>
	private void OnClickBackToGame() {
		
		ChildRoot.gameObject.SetActive(false);
		ChildRoot.GetComponent<UICenterOnChild> ().F_SetShowGroupIndex (0,true);
		m_scenceBG.OnClickBackToGame ();
	}
	
	public void HandleEventMsg( EM_GAMEEVENT EventId, object Parameter1, object Parameter2 ) {
		// Parameter1 is the direction (1 forward, -1 back) and Parameter2 the group centred before
		// the move.
		if (EventId == EM_GAMEEVENT.MissionGroupMove) {
			int temp = 0;
			
			// Example with 4 panels after ShowLastGroup (panels 3,0,1,2 at -920,0,920,1840, max
			// 1840): moving forward from group 1 hides 0 and shows 3. Panel 2 is found at the max,
			// so panel 3 jumps to 2760 and the window becomes 0..2760.
			if ((int)Parameter1 == 1) {
				m_indexTemp = (int)Parameter2 - 1;
				if(m_indexTemp < 0) {
					m_indexTemp += m_NeedGroupNum;
				}
				m_PlayTableLists[m_indexTemp].HideGroupMission();
				
				m_indexTemp = (int)Parameter2 + 2;
				m_indexTemp %= m_NeedGroupNum;
				m_PlayTableLists[m_indexTemp].ShowGroupMission();
				
				
				m_indexTemp = (int)Parameter2 + 1;
				m_indexTemp %= m_NeedGroupNum;
				
				if(m_PlayTableLists[m_indexTemp].transform.localPosition.x == m_MaxPosX) {
					m_indexTemp ++;
					m_indexTemp %= m_NeedGroupNum;
					m_PlayTableLists[m_indexTemp].transform.localPosition = new Vector3(m_MaxPosX + m_infoWidth,0,-1);
					m_MinPosX += m_infoWidth;
					m_MaxPosX += m_infoWidth;
				}

				temp = (int)Parameter2 + 1;//因为面板动过，CenterOnChild里面的序号还是旧的
				
				temp %= m_NeedGroupNum;
				ScenceTouchStart(temp);
			}else if ((int)Parameter1 == -1) {
				  
				m_indexTemp = (int)Parameter2 + 1;
				m_indexTemp %= m_NeedGroupNum;
				m_PlayTableLists[m_indexTemp].HideGroupMission();
				
				m_indexTemp = (int)Parameter2 - 2;
				if(m_indexTemp < 0) {
					m_indexTemp += m_NeedGroupNum;
				}
				m_PlayTableLists[m_indexTemp].ShowGroupMission();
				
				m_indexTemp = (int)Parameter2 - 1;
				if(m_indexTemp < 0) {
					m_indexTemp += m_NeedGroupNum;
				}
				if(m_PlayTableLists[m_indexTemp].transform.localPosition.x == m_MinPosX) {
					m_indexTemp --;
					if(m_indexTemp < 0) {
						m_indexTemp += m_NeedGroupNum;
					}
					m_PlayTableLists[m_indexTemp].transform.localPosition = new Vector3(m_MinPosX - m_infoWidth,0,-1);
					m_MinPosX -= m_infoWidth;
					m_MaxPosX -= m_infoWidth;
				}

				temp = (int)Parameter2 - 1;
				if(temp < 0) {
					temp += m_NeedGroupNum;
				}
				ScenceTouchStart(temp);

			}
			// Sent whatever Parameter1 was, after the centred panel's arrows are already on.
			m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.ScenceTouchStart,null,null);
		}else if (EventId == EM_GAMEEVENT.ScenceTouchStop) {
			// Hides the arrows on every panel; ScenceTouchStart turns them back on for the centred
			// panel only.
			ScenceTouchStop();
		}
		
	}
	
	private void ScenceTouchStop() {
		for (int i = 0; i < m_NeedGroupNum; i++) {
			m_PlayTableLists[i].ScenceTouchStop();
		}
	}
	
	private void ScenceTouchStart(int index) {
		m_PlayTableLists[index].ScenceTouchStart();
	}
	
	/// <summary>
	/// The left neighbour is placed and shown before ChildRoot is activated.
	/// </summary>
	public void OnEndPlayTableStart() {
		ShowLastGroup ();
	
		ChildRoot.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// PlayTableInfo true mirrors the false sent in F_InitPlayTable.
	/// </summary>
	public void OnEndPlayTableEnd() {
		DestroyAllPlayTable ();
		m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PlayTableInfo,true,null);
	}
	
	private void DestroyAllPlayTable() {
		// Releases atlas entries under the background tag, which every panel passed as IconId when
		// loading its sprites.
		m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr (m_BackGround,false);
		
		for (int i = 0; i < m_PlayTableLists.Count; i++) {
			Destroy (m_PlayTableLists[i].gameObject);
		}
		
		m_PlayTableLists.Clear ();
		
		Destroy(m_scenceBG.gameObject);
	}
	
	private void InitAllPlayTable() {
		
		m_PlayTableName = m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayerTable.BG.Split(',');
		
		m_PlayTableEnd = m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayerTable.End;
		m_PlayTableLeft = m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayerTable.Left;
		m_PlayTableRight = m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayerTable.Right;
		
		m_NeedGroupNum = m_PlayTableName.Length;
		
		// One or two names are padded to three or four panels so the centre has neighbours on both
		// sides; InitPlayTable repeats the names, e.g. "a,b" gives a,b,a,b.
		if (m_NeedGroupNum == 1) {
			m_NeedGroupNum = 3;
		}
		if (m_NeedGroupNum == 2) {
			m_NeedGroupNum = 4;
		}
		
		m_PlayTableLists.Clear ();
		
		for (int i = 0; i < m_NeedGroupNum; i++) {
			InitPlayTable(i);
		}
		
		m_MinPosX = 0;
		// e.g. 4 panels at 920 give an initial span of 0..2760.
		m_MaxPosX = (m_NeedGroupNum - 1) * m_infoWidth;
	}
	
	private void InitPlayTable(int index) {
		GameObject tempobj = (GameObject)Instantiate(PlayTablePre) ;
		PlayTableSon_pre tempscript = tempobj.GetComponent<PlayTableSon_pre> ();
		if(tempscript != null) {
			if(m_PlayTableName.Length == 1){
				tempscript.F_InitPlayTable(m_PlayTableName[0],m_PlayTableEnd,m_PlayTableLeft,m_PlayTableRight,m_BackGround);
			}
			else if(m_PlayTableName.Length == 2){
				tempscript.F_InitPlayTable(m_PlayTableName[index % 2],m_PlayTableEnd,m_PlayTableLeft,m_PlayTableRight,m_BackGround);
			}
			else{
				tempscript.F_InitPlayTable(m_PlayTableName[index],m_PlayTableEnd,m_PlayTableLeft,m_PlayTableRight,m_BackGround);
			}
			m_PlayTableLists.Add(tempscript);
			
		}else {
			Debug.LogError("PlayTable序号为："+index);
		}
		tempobj.name = "MissionGroup_" + index;
		tempobj.transform.parent = ChildRoot;
		// Panel i starts at x = i * m_infoWidth; z is -1 here and in every later move.
		tempobj.transform.localPosition = new Vector3((m_infoWidth * index),0,-1);
		tempobj.transform.localScale = new Vector3(1,1,1);
		
	}
	
	/// <summary>
	/// If panel 0 still sits at the left edge, the last panel moves to -m_infoWidth so the first
	/// group gets a left neighbour. Only panels last, 0 and 1 are shown, and only panel 0 gets its
	/// arrows.
	/// </summary>
	private void ShowLastGroup() {
		
		int index = 0;
		
		UICenterOnChild childroot = ChildRoot.GetComponent<UICenterOnChild> ();
		if(childroot != null) {
			if(m_PlayTableLists[index].transform.localPosition.x == m_MinPosX) {
				m_PlayTableLists[m_NeedGroupNum - 1].transform.localPosition = new Vector3( - m_infoWidth,0,-1);
				m_MinPosX -= m_infoWidth;
				m_MaxPosX -= m_infoWidth;
				m_PlayTableLists[m_NeedGroupNum - 1].ShowGroupMission();
				
				m_PlayTableLists[index].ShowGroupMission();
				m_PlayTableLists[index + 1].ShowGroupMission();
				
				m_PlayTableLists[index].ScenceTouchStart();
			}
		}
	}

}
