/*
 * One group panel of the table. It loads its background, end, left and right sprites from the
 * current mission's resource pack and switches its arrow and end controls on or off. Clicks go
 * upward through SendMessage: to the parent for paging and two levels up for leaving.
 */
using UnityEngine;

public class PlayTableSon_pre : ViewBase {
	public GameObject 	LeftObj;
	public GameObject 	RightObj;
	public GameObject 	EndObj;

	public UISprite 	BGImg;
	public UISprite 	LeftImg;
	public UISprite 	RightImg;
	public UISprite 	EndImg;

	public void F_InitPlayTable(string BG,string End,string Left, string Right,string IconId) {

		safeUseDB ();
		
		string typestr = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;
		
		Texture2D tempT = m_ControlMgr.m_ResHelper.F_GetTextureInResPack (typestr, BG);
		// Each sprite is found by name in the pack named after the current mission and registered
		// under IconId, the tag the owning panel later uses to release it.
		m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack (BGImg, BG, tempT, "AllPngWH", IconId);
		tempT = m_ControlMgr.m_ResHelper.F_GetTextureInResPack (typestr, End);
		m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack (EndImg, End, tempT, "AllPngWH", IconId);
		tempT = m_ControlMgr.m_ResHelper.F_GetTextureInResPack (typestr, Left);
		m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack (LeftImg, Left, tempT, "AllPngWH", IconId);
		tempT = m_ControlMgr.m_ResHelper.F_GetTextureInResPack (typestr, Right);
		m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack (RightImg, Right, tempT, "AllPngWH", IconId);
	}

	void Start() {
	}
	
	void Update() {
	}
	
	/// <summary>
	/// Called on every panel when a touch stops; ScenceTouchStart restores the three overlays on a
	/// single panel.
	/// </summary>
	public void ScenceTouchStop() {
		EndObj.SetActive (false);
		
		LeftObj.SetActive (false);
		RightObj.SetActive (false);
	}
	
	public void ScenceTouchStart() {
		EndObj.SetActive (true);
		
		LeftObj.SetActive (true);
		RightObj.SetActive (true);
	}
	
	private void OnClickRight() {
		// SendMessage calls ChangeNextGroup on every component of the parent object, which is
		// ChildRoot once the panel has been parented.
		transform.parent.SendMessage("ChangeNextGroup");
	}
	
	private void OnClickLeft() {
		transform.parent.SendMessage("ChangeUpGroup");
	}
	
	private void OnClickBackToGame() {
		transform.parent.parent.SendMessage("OnClickBackToGame");
	}

	public void ShowGroupMission() {
		gameObject.SetActive (true);
	}
	
	public void HideGroupMission() {
		gameObject.SetActive (false);
	}

}
