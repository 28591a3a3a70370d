/*
 * Shows a rotating notice about scene jackpot and tournament events by filling one of two label
 * pairs and sliding its tween in and out. While m_StartMove is set, Update runs a ten-second
 * timer. Each time the timer expires, Update picks a jackpot or tournament entry from the mission
 * data, choosing at random when both exist. m_NoticeShowing blocks a new notice until the end
 * handler has run twice. The loop stops when no entry exists, or outside a scene during free spins
 * or a respin; a JackPotMissonOk event restarts it.
 */
using UnityEngine;
using System.Globalization;

public class JackPotMove_pre : ViewBase , EventHandler{
  
    /// <summary>
    /// When true, notices cycle without checking slot state. When false, they show only while no
    /// free spins remain and no respin is active.
    /// </summary>
    public bool IfScence;
    //奥奖
    public UILabel JackPotStr;
    public UILabel JackPotBonus;
    public TweenPosition JackPotTween;

    //奥赛
    public UILabel JackPotStr2;
    public UILabel JackPotBonus2;
    public TweenPosition JackPotTween2;

    private MissionDB.ScenceJackPotInfo m_JackPotNoticeInfo;
    /// <summary>
    /// Seconds counted toward the next notice. It starts equal to m_StartMoveTime, so the strict
    /// comparison passes on the first frame with a positive delta time.
    /// </summary>
    private float m_StartMoveGo = 10;
    private float m_StartMoveTime = 10;
    /// <summary>
    /// True while the timer loop runs. Start and HandleEventMsg set it only when a jackpot or
    /// tournament entry exists.
    /// </summary>
    private bool m_StartMove;
    /// <summary>
    /// Set when a tween starts forward, so the next end call plays it backward instead of ending
    /// the notice.
    /// </summary>
    private bool m_StartMoving;
    private bool m_NoticeShowing;

    private void Start () {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.JackPotMissonOk, this);
        if (m_ControlMgr.m_DBMgr.m_MissionDB.F_IfScenceJackPotIndex() || m_ControlMgr.m_DBMgr.m_MissionDB.F_IfScenceTournamentIndex()) {
            m_StartMove = true;
        }
    }
	
	private void Update () {
        if (m_StartMove) {
            m_StartMoveGo += Time.deltaTime;
            // Every branch below resets the timer. An entry fetched while a notice is still
            // showing is skipped, and the next try comes ten seconds later.
            if (m_StartMoveGo > m_StartMoveTime) {
                // Outside a scene, FreeTime above zero or an active respin falls to the outer
                // else, which stops the loop until the event restarts it.
                if (IfScence || (!IfScence && m_ControlMgr.m_DBMgr.m_slotsDB.V_NowMission.FreeTime <= 0 && !m_ControlMgr.m_DBMgr.m_slotsDB.V_IfRespin)){
                    if (m_ControlMgr.m_DBMgr.m_MissionDB.F_IfScenceJackPotIndex() && m_ControlMgr.m_DBMgr.m_MissionDB.F_IfScenceTournamentIndex()) {
                        // Range with int arguments excludes the upper bound, so randNum is 0 or 1
                        // and each kind shows about half the time.
                        int randNum = Random.Range(0,2);
                        if (randNum < 1) {
                            m_StartMoveGo = 0;
                            m_JackPotNoticeInfo = m_ControlMgr.m_DBMgr.m_MissionDB.F_GetScenceJackPot(m_ControlMgr.m_DBMgr.m_MissionDB.F_GetScenceJackPotIndex());
                            // The chapter is looked up because its name goes into the text. A
                            // missing chapter, or a notice still on screen, skips this round.
                            if (m_JackPotNoticeInfo != null && !m_NoticeShowing && m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoById2(m_JackPotNoticeInfo.sid) != null) {
                                string nameStr = m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoById2(m_JackPotNoticeInfo.sid).name;
                                // Drops one trailing ASCII digit (the characters between '/' and
                                // ':'), so a chapter name such as "Ocean3" shows as "Ocean".
                                if (nameStr[nameStr.Length - 1] > '/' && nameStr[nameStr.Length - 1] < ':') {
                                    nameStr = nameStr.Substring(0, nameStr.Length - 1);
                                }
                                JackPotStr.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10272), m_JackPotNoticeInfo.name, nameStr);
                                JackPotBonus.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10285),
                                              float.Parse(m_JackPotNoticeInfo.bonus, CultureInfo.InvariantCulture).ToString("n0"));
                                m_NoticeShowing = true;
                                m_StartMoving = true;
                                JackPotTween.Play(true);
                            }
                        } else {
                            m_StartMoveGo = 0;
                            m_JackPotNoticeInfo = m_ControlMgr.m_DBMgr.m_MissionDB.F_GetScenceTournament(m_ControlMgr.m_DBMgr.m_MissionDB.F_GetScenceTournamentIndex());
                            if (m_JackPotNoticeInfo != null && !m_NoticeShowing && m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoById2(m_JackPotNoticeInfo.sid) != null) {
                                string nameStr = m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoById2(m_JackPotNoticeInfo.sid).name;
                                if (nameStr.Contains("2") || nameStr.Contains("3") || nameStr.Contains("4") || nameStr.Contains("5") || nameStr.Contains("6")) {
                                    nameStr = nameStr.Substring(0, nameStr.Length - 1);
                                }
                                // The tournament text uses this copy of the name, trimmed by the
                                // same trailing-digit rule as the jackpot text.
                                string nameStr2 = m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoById2(m_JackPotNoticeInfo.sid).name;
                                if (nameStr2[nameStr2.Length - 1] > '/' && nameStr2[nameStr2.Length - 1] < ':') {
                                    nameStr2 = nameStr2.Substring(0, nameStr2.Length - 1);
                                }
                                JackPotStr2.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10325), m_JackPotNoticeInfo.name, nameStr2);
                                JackPotBonus2.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10285),
                                              float.Parse(m_JackPotNoticeInfo.bonus, CultureInfo.InvariantCulture).ToString("n0"));
                                m_NoticeShowing = true;
                                m_StartMoving = true;
                                JackPotTween2.Play(true);
                            }
                        }
                    } else if (m_ControlMgr.m_DBMgr.m_MissionDB.F_IfScenceJackPotIndex()) {
                        m_StartMoveGo = 0;
                        m_JackPotNoticeInfo = m_ControlMgr.m_DBMgr.m_MissionDB.F_GetScenceJackPot(m_ControlMgr.m_DBMgr.m_MissionDB.F_GetScenceJackPotIndex());
                        if (m_JackPotNoticeInfo != null && !m_NoticeShowing && m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoById2(m_JackPotNoticeInfo.sid) != null) {
                            string nameStr = m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoById2(m_JackPotNoticeInfo.sid).name;
                            if (nameStr[nameStr.Length - 1] > '/' && nameStr[nameStr.Length - 1] < ':') {
                                nameStr = nameStr.Substring(0, nameStr.Length - 1);
                            }
                            JackPotStr.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10272), m_JackPotNoticeInfo.name, nameStr);
                            JackPotBonus.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10285),
                                          float.Parse(m_JackPotNoticeInfo.bonus, CultureInfo.InvariantCulture).ToString("n0"));
                            m_NoticeShowing = true;
                            m_StartMoving = true;
                            JackPotTween.Play(true);
                        }
                    } else if (m_ControlMgr.m_DBMgr.m_MissionDB.F_IfScenceTournamentIndex()) {
                        m_StartMoveGo = 0;
                        m_JackPotNoticeInfo = m_ControlMgr.m_DBMgr.m_MissionDB.F_GetScenceTournament(m_ControlMgr.m_DBMgr.m_MissionDB.F_GetScenceTournamentIndex());
                        if (m_JackPotNoticeInfo != null && !m_NoticeShowing && m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoById2(m_JackPotNoticeInfo.sid) != null) {
                            string nameStr = m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoById2(m_JackPotNoticeInfo.sid).name;
                            if (nameStr.Contains("2") || nameStr.Contains("3") || nameStr.Contains("4") || nameStr.Contains("5") || nameStr.Contains("6")) {
                                nameStr = nameStr.Substring(0, nameStr.Length - 1);
                            }
                            string nameStr2 = m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoById2(m_JackPotNoticeInfo.sid).name;
                            if (nameStr2[nameStr2.Length - 1] > '/' && nameStr2[nameStr2.Length - 1] < ':') {
                                nameStr2 = nameStr2.Substring(0, nameStr2.Length - 1);
                            }
                            JackPotStr2.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10325), m_JackPotNoticeInfo.name,nameStr2);
                            JackPotBonus2.text = string.Format(m_ControlMgr.m_DBMgr.F_GetStrById(10285),
                                          float.Parse(m_JackPotNoticeInfo.bonus, CultureInfo.InvariantCulture).ToString("n0"));
                            m_NoticeShowing = true;
                            m_StartMoving = true;
                            JackPotTween2.Play(true);
                        }
                    } else {
                        // Neither index exists any more, so the loop stops until HandleEventMsg
                        // sees a JackPotMissonOk event.
                        m_StartMoveGo = 0;
                        m_StartMove = false;
                    }
                } else {
                    m_StartMoveGo = 0;
                    m_StartMove = false;
                }
            }
        }
	}
    /// <summary>
    /// Restarts a stopped loop when the first parameter is 1 or 2 and entry data now exists.
    /// Parameter1 must be a boxed int for the cast.
    /// </summary>
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2) {
        if (EventId == EM_GAMEEVENT.JackPotMissonOk) {
            if ((int)Parameter1 == 1 || (int)Parameter1 == 2) {
                if (!m_StartMove) {
                    if (m_ControlMgr.m_DBMgr.m_MissionDB.F_IfScenceJackPotIndex() || m_ControlMgr.m_DBMgr.m_MissionDB.F_IfScenceTournamentIndex()) {
                        m_StartMove = true;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Two-step end handler for the jackpot tween. The first call after a notice starts plays the
    /// tween backward. The next call, with m_StartMoving now false, clears m_NoticeShowing so
    /// Update may show another notice.
    /// </summary>
    private void JackPotMoveEnd() {
        if (m_StartMoving) {
            JackPotTween.Play(false);
            m_StartMoving = false;
        } else {
            m_NoticeShowing = false;
        }
    }
    /// <summary>
    /// Same two-step handling for the tournament tween. Both handlers share m_StartMoving and
    /// m_NoticeShowing, since only one notice shows at a time.
    /// </summary>
    private void RaceMoveEnd() {
        if (m_StartMoving) {
            JackPotTween2.Play(false);
            m_StartMoving = false;
        } else {
            m_NoticeShowing = false;
        }
    }
}
