/*
 * Runs the double-or-nothing card popup. A click stores the chosen card and asks the slots
 * database for a server draw. The DoubleGame event registered in Start then calls ShowPai, which
 * reveals the card and updates the stake. The stake and the list of earlier results live in the
 * slots database and persist after the popup closes.
 */
using UnityEngine;

/*
 * 翻倍游戏弹窗(GameConsole_pre打开, 关闭时EndDoubleGame结算)
 * 选一张牌, 服务器翻牌: 赢了赢钱翻倍, 输了清零
 */
public class DoubleGame_pre : ViewBase, AlertHandler, EventHandler
{
    //要翻倍的赢钱数
    public UILabel DoubleValue;
    //选牌按钮
    public GameObject Pick;
    //翻开的牌(模板)
    public GameObject Pai;

    //所选的牌
    int m_DoubleIndex;

    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.DoubleGame, this);
        // Clearing the history makes the first reveal of this popup count from zero.
        m_ControlMgr.m_DBMgr.m_slotsDB.V_DoubleGameOld.Clear();
        DoubleValue.text = m_ControlMgr.m_DBMgr.m_slotsDB.V_DoubleGameValue.ToString("n0");
    }

    public void F_ShowAlert(string Parameter)
    {
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        if (EventId == EM_GAMEEVENT.DoubleGame)
        {
            ShowPai();
        }
    }

    #region 选牌
    void OnClick1()
    {
        m_DoubleIndex = 1;
        m_ControlMgr.m_DBMgr.m_slotsDB.F_DoubleGameServer(m_DoubleIndex);
    }

    void OnClick2()
    {
        m_DoubleIndex = 2;
        m_ControlMgr.m_DBMgr.m_slotsDB.F_DoubleGameServer(m_DoubleIndex);
    }

    //服务器翻牌: 赢了翻倍, 输了清零且不能再选
    void ShowPai()
    {
        SlotsMachineDB slotsDB = m_ControlMgr.m_DBMgr.m_slotsDB;
        GameObject lv_Pai = (GameObject)Instantiate(Pai);
        lv_Pai.transform.parent = transform;
        lv_Pai.SetActive(true);
        // The history count is read before the Add below, so the first reveal passes 0 and the
        // third passes 2.
        lv_Pai.GetComponent<pai_pre>().InitPai(slotsDB.V_DoubleGameResult, m_DoubleIndex, slotsDB.V_DoubleGameOld.Count);
        slotsDB.V_DoubleGameOld.Add(slotsDB.V_DoubleGameResult2);
        if (slotsDB.V_DoubleGameResult)
        {
            // Each win doubles the stake, so 500 becomes 1000 and then 2000. A loss sets it to 0
            // and hides Pick, so no further card can be chosen.
            slotsDB.V_DoubleGameValue = slotsDB.V_DoubleGameValue * 2;
        }
        else
        {
            slotsDB.V_DoubleGameValue = 0;
            Pick.SetActive(false);
        }
        DoubleValue.text = slotsDB.V_DoubleGameValue.ToString("n0");
    }
    #endregion

    //收下(EndDoubleGame按V_DoubleGameValue结算)
    void OnClickClose()
    {
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.OK, string.Empty);
    }
}
