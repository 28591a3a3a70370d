/*
 * Sets a card's sprite from the double-game result. For a true Result, it tweens the card left by
 * 280 plus 30 per PaiAdd and forward by 0.1 per PaiAdd; for example, PaiAdd 2 ends at (-340, 0,
 * -0.5).
 */
using UnityEngine;

public class pai_pre : ViewBase
{
    public TweenScale PaiScl;
    public TweenPosition paiPos;

    public UISprite PaiSprite;

    public void InitPai(bool Result, int DoubleIndex,int PaiAdd)
    {
        if (Result)
        {
            paiPos.from = new Vector3(0, 0, -0.3f-0.1f* PaiAdd);
            paiPos.to = new Vector3(-280-30 * PaiAdd, 0, -0.3f - 0.1f * PaiAdd);

            paiPos.enabled = true;
            PaiScl.enabled = true;

        }
        else
        {


           

        }

        PaiSprite.spriteName = m_ControlMgr.m_DBMgr.m_slotsDB.V_DoubleGameResult2.ToString();

    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
