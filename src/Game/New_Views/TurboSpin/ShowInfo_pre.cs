/*
 * Toggles between a first info object and a second tweened panel. While the panel is shown, a
 * timer closes it after six seconds. MoveEnd brings back the first object and the RaceBox collider
 * only when the panel is hidden.
 */
using UnityEngine;

public class ShowInfo_pre : MonoBehaviour {

    public GameObject FirstObj;
    public TweenPosition SecondTween;

    public BoxCollider RaceBox;

    bool m_IfShowInfo = false;
    float m_showGo = 0;
    float m_showTime = 6f;

    bool m_IfShowInfo1 = true;
    bool m_IfShowInfo2 = true;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    // The timer runs only while the panel is shown, and OnClickFirst then hides the panel.
	    if (m_IfShowInfo && m_IfShowInfo1 && m_IfShowInfo2)
        {
            m_showGo += Time.deltaTime;
            if (m_showGo > m_showTime)
            {
                m_showGo = 0;
                OnClickFirst();
            }
        }
	}
    void MoveEnd()
    {
        if(!m_IfShowInfo)
        {
            FirstObj.SetActive(true);
            RaceBox.enabled = true;
        }
    }

    void OnClickFirst()
    {
        if (m_IfShowInfo)
        {
            m_IfShowInfo = false;
            SecondTween.Play(false);
        }
        else
        {
            m_IfShowInfo = true;
            FirstObj.SetActive(false);
            SecondTween.Play(true);
            RaceBox.enabled = false;
        }
    }
}
