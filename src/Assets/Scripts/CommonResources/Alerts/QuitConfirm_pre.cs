/*
 * Quit confirmation that picks one of two layouts. When V_Video777.m_If777 is set and a matching
 * "Quit/<id>_back.png" file exists in resources, it loads that image into the "Quit" atlas group
 * and shows NewQuit; otherwise it shows OldQuit. Yes exits the app, and download passes m_Url777
 * to the phone helper. Closing frees the "Quit" resources before reporting forgo.
 */
using UnityEngine;

public class QuitConfirm_pre : ViewBase, AlertHandler, EventHandler
{
    //原先的退出界面
    public GameObject OldQuit;
    //新增广告弹窗
    public GameObject NewQuit;
    public UISprite QuitBackImg;


    #region LamAlert接口
    public void F_ShowAlert(string Parameter)
    {

    }
    void Start()
    {
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);
        //初步设定的图片格式直接指到Quit目录下，然后三种状态取文件名
        string sUrl = "Quit/" + m_ControlMgr.m_DBMgr.m_LvDB.V_Video777.m_Id777 + "_back.png";
        // Both conditions must hold. If the file is missing, the old layout is used even when
        // m_If777 is set.
        if (m_ControlMgr.m_DBMgr.m_LvDB.V_Video777.m_If777 && m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(sUrl))
        {
            //增加切换图集的方法
            Texture2D texture = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(sUrl);
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(QuitBackImg, sUrl, texture, "AllPngWH","Quit");
            // Resizes the sprite to the loaded image's native pixel size.
            QuitBackImg.MakePixelPerfect();
            NewQuit.SetActive(true);
        }
        else
        {
            OldQuit.SetActive(true);
        }

    }
    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        switch (EventId)
        {
            case EM_GAMEEVENT.EscCloseAlert:
                {
                    OnClickClose();
                }
                break;

            default:
                break;
        }
    }
    public void F_ClosedAlert()
    {
        safeUseDB();
        OnClickClose();
    }
    #endregion
    private void OnClickYes()
    {
        m_ControlMgr.m_PhoneHelper.OutApp();
    }

    private void OnClickDownLoad()
    {
        m_ControlMgr.m_PhoneHelper.F_GotoGolgleShop(m_ControlMgr.m_DBMgr.m_LvDB.V_Video777.m_Url777);
    }
    private void OnClickClose()
    {
        UnregisterObjEvent(this);
        m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("Quit");
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty);
    }
}
