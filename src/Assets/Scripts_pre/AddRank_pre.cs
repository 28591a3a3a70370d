/*
 * Plays a rank-up effect: an AddRank event picks one of five effect objects, slides it from a
 * start position chosen by type to the origin, and records the 1-based type in the settings
 * database. An AddRankEff event shows or hides RankEff from the settings flag. Closing hides the
 * last effect and, while the first-top flag is nonzero, clears it and opens the top-rank info
 * alert. Start registers both handlers.
 */
using UnityEngine;

public class AddRank_pre : ViewBase , EventHandler
{

    public GameObject RankEff;

    public GameObject[]     EffList;
    public TweenPosition[]  EffListPos;

    private int m_Type = 0;

    //top info delay
    private bool m_IfDelayTop = true;
    private float m_DelayGoTop = 115;
    private float m_DelayTimeTop = 120;


    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {

        if (EventId == EM_GAMEEVENT.AddRank)
        {
            // Parameter1 must be a boxed int from 1 to 5; 1 gives index 0 into EffList and
            // EffListPos. Any other index matches no branch, so the start stays at the origin and
            // V_ClickTop1 is unchanged.
            m_Type = (int)Parameter1 - 1;

            // Resetting before setting from and to lets the tween replay from the new start each
            // time.
            EffListPos[m_Type].Reset();

            Vector3 posFrom = Vector3.zero;

            if (m_Type == 0)
            {
                posFrom = new Vector3(566, -266, 0);

                m_ControlMgr.m_DBMgr.m_SettingDB.V_ClickTop1 = 1;
            }
            else if (m_Type == 1)
            {
                posFrom = new Vector3(10, -613, 0);


                m_ControlMgr.m_DBMgr.m_SettingDB.V_ClickTop1 = 2;
            }
            else if (m_Type == 2)
            {
                posFrom = new Vector3(566, -263, 0);

                m_ControlMgr.m_DBMgr.m_SettingDB.V_ClickTop1 = 3;
            }
            else if (m_Type == 3)
            {
                posFrom = new Vector3(566, -402, 0);

                m_ControlMgr.m_DBMgr.m_SettingDB.V_ClickTop1 = 4;
            }
            else if (m_Type == 4)
            {
                posFrom = new Vector3(566, -402, 0);

                m_ControlMgr.m_DBMgr.m_SettingDB.V_ClickTop1 = 5;
            }



            EffListPos[m_Type].from = posFrom;
            EffListPos[m_Type].to = new Vector3(0, 0, 0);


            EffListPos[m_Type].enabled = true;



            EffList[m_Type].SetActive(true);



        }
        else if (EventId == EM_GAMEEVENT.AddRankEff)
        {

            if (m_ControlMgr.m_DBMgr.m_SettingDB.V_RankEff)
            {
                RankEff.SetActive(true);

            }
            else
            {
                RankEff.SetActive(false);

            }

        }

    }





    private void OnClickClose()
    {

        // m_Type holds the last AddRank index, so this hides the effect that event showed.
        EffList[m_Type].SetActive(false);

        //first info not yet shown
        if (m_ControlMgr.m_DBMgr.m_slotsDB.V_IfFirstTop != 0)
        {
            m_ControlMgr.m_DBMgr.m_slotsDB.V_IfFirstTop = 0;
            // The type goes back as 1-based text, e.g. index 2 becomes "3".
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.topRankInfo, (m_Type + 1).ToString(), null, string.Empty, true);


        }






    }



    private void Start()
    {

        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.AddRank, this);
        RegisterEventHandle(EM_GAMEEVENT.AddRankEff, this);

    }



    private void Update()
    {

        if (m_IfDelayTop)
        {
            m_DelayGoTop += Time.deltaTime;

            // The counter starts at 115, so the first reset comes after about 5 seconds, then
            // every 120.
            if (m_DelayGoTop > m_DelayTimeTop)
            {
                m_DelayGoTop = 0;

            }



        }


    }
}
