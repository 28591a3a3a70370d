/*
 * Background layer of the table, faded in or out through BGAlpha. Each run of OnEndPlayTable
 * alternately asks the owning panel to reveal the groups or to destroy them.
 */
using UnityEngine;

public class PlayTableSonBG_pre : ViewBase
{
	public UISprite			BGImg;
	public TweenAlpha		BGAlpha;
	private bool			m_PlayTableStart;
	private GameObject		m_PlayTable;

	public void F_InitPlayTable(string BG,string IconId) {
		safeUseDB ();

		string typestr = m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.name;

		Texture2D tempT = m_ControlMgr.m_ResHelper.F_GetTextureInResPack (typestr, BG);
		
		m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack (BGImg, BG, tempT, "AllPngWH", IconId);
		
		BGImg.transform.localScale = new Vector3 (1072,596,1);
	}
	
	/// <summary>
	/// Must be given the object carrying PlayTablePanel_pre before OnEndPlayTable runs, since that
	/// method looks the component up on it.
	/// </summary>
	public void F_InitPlayTableFather(GameObject Obj) {
		m_PlayTable = Obj;
	}
	
	public void OnClickPlayTable() {
		BGAlpha.Play(true);
	}

	private void OnEndPlayTable() {
		if (!m_PlayTableStart) {
			m_PlayTableStart = true;
			m_PlayTable.GetComponent<PlayTablePanel_pre>().OnEndPlayTableStart();
		}else {
			m_PlayTableStart = false;
			m_PlayTable.GetComponent<PlayTablePanel_pre>().OnEndPlayTableEnd();
		}
	}
	
	public void OnClickBackToGame() {
		BGAlpha.Play (false);
	}
}
