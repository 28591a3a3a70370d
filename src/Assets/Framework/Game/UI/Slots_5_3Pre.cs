/*
 * Drives one reel panel: StartSpin marks it rolling, each Update shows random icons on the columns
 * not yet stopped, and after slotsResultOk the columns stop in index order on result icons read
 * from slotsDB, on a timer or all at once after SpinStop or a not-enough-money result. Once the
 * last column stops it stops rolling and sends SpinEnd with 0. Icons is one flat array with the
 * columns stored back to back, sized by V_IconEachRow. Start registers the handlers and settles
 * the reels on the first Update.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 老虎机转轮(5x3, 5x4, 3-4-5, 3-3-3共用): 开始转动, 结果返回后按列停在结果图标上, 全部停止后发SpinEnd
/// </summary>
public class Slots_5_3Pre : ViewBase, EventHandler
{
    //此转轮的面板类型, 与关卡不同时隐藏
    public EM_SlotPanelType PanelType;
    //图标, 按列从上到下(与结果的位置相同)
    public UISprite[] Icons;
    public float RollTime = 1.5f;
    public float StopGap = 0.3f;
    public float FastRollTime = 0.5f;

    bool m_IsRolling;
    bool m_ResultOk;
    /// <summary>
    /// Set by SpinStop, by a not-enough-money result or by Start; makes every remaining column stop
    /// in the same Update.
    /// </summary>
    bool m_StopAtOnce;
    bool m_IsFast;
    float m_RollGo;
    /// <summary>
    /// Index of the next column to stop; columns before it already show result icons.
    /// </summary>
    int m_StopRow;
    List<int> m_WildAnimPos = new List<int>();

    void Awake()
    {
        safeUseDB();
        // Only the panel matching slotsDB.V_SlotPanel stays active; Unity does not run Start on
        // the others, so they register no handlers until activated.
        gameObject.SetActive(m_ControlMgr.m_DBMgr.m_slotsDB.V_SlotPanel == PanelType);
    }

    void Start()
    {
        RegisterEventHandle(EM_GAMEEVENT.slotsResultOk, this);
        RegisterEventHandle(EM_GAMEEVENT.SpinStop, this);
        RegisterEventHandle(EM_GAMEEVENT.FastMode, this);
        RegisterEventHandle(EM_GAMEEVENT.PropWildAnim, this);
        RegisterEventHandle(EM_GAMEEVENT.ChangeIconPic, this);
        //进关卡时停在初始图标上
        StartSpin();
        m_ResultOk = true;
        m_StopAtOnce = true;
    }

    /// <summary>
    /// 开始转动
    /// </summary>
    public void StartSpin()
    {
        m_IsRolling = true;
        m_ResultOk = false;
        m_StopAtOnce = false;
        m_RollGo = 0;
        m_StopRow = 0;
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        switch (EventId)
        {
            case EM_GAMEEVENT.slotsResultOk:
                // A result arriving while the reels are not rolling is ignored.
                if (!m_IsRolling)
                {
                    break;
                }
                m_ResultOk = true;
                //钱不够, 服务器没有转: 退回下注, 停在原图标上, 打开商店
                if (m_ControlMgr.m_DBMgr.m_slotsDB.V_NotEnoughMoney)
                {
                    m_StopAtOnce = true;
                    if (m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips == (int)SettingDB.EM_CloseNoviceTipsStyle.Show)
                    {
                        // The cost goes back to the coins only when the novice-tips setting equals
                        // Show; the shop alert opens in both cases.
                        m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPoint(m_ControlMgr.m_DBMgr.m_slotsDB.V_PlayCost);
                    }
                    m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.Shop);
                }
                break;
            case EM_GAMEEVENT.SpinStop:
                m_StopAtOnce = true;
                break;
            case EM_GAMEEVENT.FastMode:
                // FastMode needs an int parameter; 1 turns fast stop timing on and any other value
                // turns it off.
                m_IsFast = (int)Parameter1 == 1;
                break;
            case EM_GAMEEVENT.PropWildAnim:
                //Wild道具闪过图标: 下一帧回复0
                if ((int)Parameter1 > 0)
                {
                    m_WildAnimPos.Add((int)Parameter2);
                }
                break;
            case EM_GAMEEVENT.ChangeIconPic:
                Icons[(int)Parameter1].spriteName = Parameter2.ToString();
                break;
        }
    }

    void Update()
    {
        if (m_WildAnimPos.Count > 0)
        {
            // The list is copied and cleared before sending; the resets carry 0, which this
            // handler does not queue again.
            List<int> posList = new List<int>(m_WildAnimPos);
            m_WildAnimPos.Clear();
            foreach (int pos in posList)
            {
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PropWildAnim, 0, pos);
            }
        }
        if (!m_IsRolling)
        {
            return;
        }
        m_RollGo += Time.deltaTime;
        List<int> iconEachRow = m_ControlMgr.m_DBMgr.m_slotsDB.V_IconEachRow;
        //没停的列显示随机图标
        for (int row = m_StopRow, pos = RowStart(row); row < iconEachRow.Count; row++)
        {
            for (int i = 0; i < iconEachRow[row]; i++, pos++)
            {
                Icons[pos].spriteName = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetRandomSlotsIcon(row, i).ToString();
            }
        }
        if (!m_ResultOk)
        {
            return;
        }
        float rollTime = m_IsFast ? FastRollTime : RollTime;
        // With RollTime 1.5 and StopGap 0.3, columns 0 to 4 stop at 1.5, 1.8, 2.1, 2.4 and 2.7
        // seconds; the while lets several columns stop in one long frame.
        while (m_StopRow < iconEachRow.Count && (m_StopAtOnce || m_RollGo >= rollTime + m_StopRow * StopGap))
        {
            ShowRow(m_StopRow);
            m_StopRow++;
        }
        // SpinEnd is sent once per spin, since m_IsRolling turns false here.
        if (m_StopRow >= iconEachRow.Count)
        {
            m_IsRolling = false;
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.SpinEnd, 0, null);
        }
    }

    //列的第一个图标位置
    int RowStart(int row)
    {
        // Sums the sizes of earlier columns: with columns of 3, 4 and 5 icons, column 2 starts at
        // 7.
        int pos = 0;
        for (int i = 0; i < row; i++)
        {
            pos += m_ControlMgr.m_DBMgr.m_slotsDB.V_IconEachRow[i];
        }
        return pos;
    }

    //一列显示结果图标
    void ShowRow(int row)
    {
        // The column's result is a comma list of sprite names, written from that column's first
        // icon onward.
        string[] icons = m_ControlMgr.m_DBMgr.m_slotsDB.F_GetSlotsRowInfo(row).Split(',');
        int pos = RowStart(row);
        for (int i = 0; i < icons.Length; i++)
        {
            Icons[pos + i].spriteName = icons[i];
        }
    }
}
