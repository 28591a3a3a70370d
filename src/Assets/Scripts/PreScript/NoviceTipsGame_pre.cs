/*
 * Shows the first-level tips and hides them as the player spins or changes the bet. On the first
 * win, it saves the tutorial state to SettingDB and hides itself two seconds later.
 */
using UnityEngine;

/// <summary>
/// 第一次进关卡的新手提示: 点Spin, 加减下注, 第一次赢钱后结束引导
/// </summary>
public class NoviceTipsGame_pre : ViewBase
{
    public GameObject TipSpin;
    public GameObject TipBet;
    public GameObject TipWin;

    public void F_Init()
    {
        safeUseDB();
        TipSpin.SetActive(true);
        TipBet.SetActive(true);
        TipWin.SetActive(false);
    }

    public void OnSpin()
    {
        TipSpin.SetActive(false);
        TipBet.SetActive(false);
    }

    public void OnAddOK()
    {
        TipBet.SetActive(false);
    }

    public void OnMinusOK()
    {
        TipBet.SetActive(false);
    }

    //第一次赢钱: 引导结束
    public void OnSpinOK()
    {
        TipWin.SetActive(true);
        m_ControlMgr.m_DBMgr.m_SettingDB.V_NoviceTips = (int)SettingDB.EM_CloseNoviceTipsStyle.Show;
        m_ControlMgr.m_DBMgr.m_SettingDB.V_IfNoviceTipsThird = 1;
        m_ControlMgr.m_DBMgr.m_SettingDB.SaveNoviceTipsInfo();
        // Invoke calls Close by name, so that method must keep its name.
        Invoke("Close", 2f);
    }

    void Close()
    {
        gameObject.SetActive(false);
    }
}
