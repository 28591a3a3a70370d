/*
 * Shows a server-driven promotional popup. Start registers for CheckPay, ActiveOk2 and Escape
 * events and calls GetEventTrackActiviesNum. The ActiveOk2 event supplies SettingDB.m_RActiveInfo;
 * its three images come from resources or downloads, and its x, y, z, w layout fields place the
 * hit boxes and labels. m_FinshNum counts ready images, and at three they are swapped into the
 * "active" atlas group and RactObj is shown. The goto button acts by activity type. Closing clears
 * the random-activity markers and the "active" resources.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class RandomActiveInfoBox_pre : ViewBase, AlertHandler, EventHandler
{
    public UILabel Coins;
    public UILabel Price;
    public BoxCollider BtnBox;
    public BoxCollider CloseBox;

    public UISprite BtnImg;
    public UISprite CloseImg;
    public UISprite backImg;

    public GameObject RactObj;
    public GameObject loadingAnim;

    /// <summary>
    /// Set only by the ActiveOk2 event, so OnClickGoto and ShowActiveInfo rely on that event having
    /// arrived.
    /// </summary>
    private SettingDB.ActivityInfo2 m_activeInfo;
    private XmlDocument m_xmlDoc = new XmlDocument();
    private int m_ActiveIndex = 0;
    private string m_BackImg = string.Empty;
    private string m_GoToImg = string.Empty;
    private string m_CloseImg = string.Empty;

    /// <summary>
    /// Count of finished image callbacks, shared by ShowActiveInfo, DownFinsh_CallBack and Update.
    /// Three or more means all three images are ready.
    /// </summary>
    private int m_FinshNum = 0;
    
    private List<string> m_ItemPid = new List<string>();

    void Start()
    {
        safeUseDB();
        RegisterEventHandle(EM_GAMEEVENT.CheckPay, this);
        RegisterEventHandle(EM_GAMEEVENT.ActiveOk2, this);
        RegisterEventHandle(EM_GAMEEVENT.EscCloseAlert, this);

        m_ControlMgr.m_PhoneHelper.GetEventTrackActiviesNum();

        Coins.text = string.Empty;
        Price.text = string.Empty;

    }
    void Update()
    {
        // Once the count reaches 3, this calls SetActive(true) on every frame. Until then RactObj
        // stays hidden.
        if (m_FinshNum >= 3)
        {
            RactObj.SetActive(true);
        }
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2)
    {
        switch (EventId)
        {
            case EM_GAMEEVENT.CheckPay:
                {
                    OnClickClose();
                }
                break;
            case EM_GAMEEVENT.EscCloseAlert:
                {
                    OnClickClose();
                }
                break;
            case EM_GAMEEVENT.ActiveOk2:
                {
                    m_activeInfo = SettingDB.m_RActiveInfo;
                    ShowActiveInfo();
                    // Type 1 is the only type that initialises the shop item here with Pid, which
                    // OnClickGoto later passes to F_BuyItem.
                    if(m_activeInfo.type == 1)
                    {
                        m_ControlMgr.m_PhoneHelper.F_InitShopItem(m_activeInfo.Pid);
                    }
                }
                break;
            default:
                break;
        }
    }
    #region LamAlert接口
    public void F_ShowAlert(string Parameter)
    {

    }
    public void F_ClosedAlert()
    {
        // Unlike OnClickClose, this does not reset the shared activity type, call F_GetUserCollect
        // or set StopRandomCallBack. OnClickGoto calls it before opening the next alert.
        m_ControlMgr.m_DBMgr.m_slotsDB.RandomActivityOnce = true;
        safeUseDB();
        m_ControlMgr.m_DBMgr.m_slotsDB.M_RandomActivityType = string.Empty;
        m_ControlMgr.m_DBMgr.m_RaceDB.M_RandomActivityType = string.Empty;
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty);
        //关闭窗口顺便清理下缓存
        m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("active");
    }
    #endregion
    //关闭时的处理方法
    private void OnClickClose()
    {
        // Besides the markers F_ClosedAlert clears, this also sets SettingDB.m_RActiveInfo.type to
        // 0, calls F_GetUserCollect(0) and sets StopRandomCallBack.
        m_ControlMgr.m_DBMgr.m_slotsDB.RandomActivityOnce = true;
        SettingDB.m_RActiveInfo.type = 0;
        m_ControlMgr.m_DBMgr.m_LvDB.F_GetUserCollect(0);
        m_ControlMgr.m_DBMgr.m_SettingDB.StopRandomCallBack = true;
        m_ControlMgr.m_DBMgr.m_slotsDB.M_RandomActivityType = string.Empty;
        m_ControlMgr.m_DBMgr.m_RaceDB.M_RandomActivityType = string.Empty;
        UnregisterObjEvent(this);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty);
        m_ControlMgr.m_AlertMgr.F_SetAlertRetVal(EM_AlertRetVal.Cancel, string.Empty);
        //关闭窗口顺便清理下缓存
        m_ControlMgr.m_AtlasMgr.F_DelResByTagetStr("active");
    }
    //前往
    private void OnClickGoto()
    {
        switch (m_activeInfo.type)
        {
            case 1:
                // The loading overlay shows only on platforms other than Android and the Windows
                // editor, and DisableLoading hides it after 30 seconds. CancelInvoke comes first
                // so repeated taps restart the timer instead of stacking timers.
                if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.WindowsEditor)
                {
                    loadingAnim.SetActive(true);
                    CancelInvoke("DisableLoading");
                    Invoke("DisableLoading", 30f);
                }
                // int.Parse throws if the activity Id is not an integer string.
                m_ControlMgr.m_PhoneHelper.F_BuyItem(m_activeInfo.Pid, 10001, "PRODUCT_SKU_AND_USER_ID_AND_DATE", int.Parse(m_activeInfo.Id));
                m_ControlMgr.m_PhoneHelper.GetEventTrack("buy_activies", "CLICK", "BUY", 1);
                break;
            case 2:
                // Types 2 to 5 close this alert through F_ClosedAlert first, then open the next
                // alert or send the web request.
                F_ClosedAlert();
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.PigCoins);
                m_ControlMgr.m_PhoneHelper.GetEventTrack("click_pig", "CLICK", "UI", 1);
                break;
            case 3:
                F_ClosedAlert();
                m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.DayBouns, string.Empty, this.gameObject);
                break;
            case 4:
                F_ClosedAlert();
                m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getRb", null, GetBonus_CallBackEff);
                break;
            case 5:
                F_ClosedAlert();
                m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getRb", null, GetBonus_CallBackEff);
                // Type 5 sends the same "getRb" request as type 4 and also queues the DayBouns
                // alert 2.5 seconds later.
                m_ControlMgr.m_AlertMgr.F_WaitForShowAlert(EM_AlertStyle.DayBouns, 2.5f, string.Empty, null);
                break;
            default:
                break;
        }
    }
    private void GetBonus_CallBackEff(string xml)
    {
        Debug.Log("点击金币StartFacebookBonus_CallBackEff:" + xml);
        m_xmlDoc.LoadXml(xml);
        XmlNode xn = m_xmlDoc.SelectSingleNode("root/result");
        // Only a root/result node whose suc attribute is exactly "true" grants anything. Its gold
        // and plg attributes are then parsed as long.
        if (xn != null && xn.Attributes["suc"].Value == "true")
        {
            long point = long.Parse(xn.Attributes["gold"].Value);
            long Diamonds = long.Parse(xn.Attributes["plg"].Value);

            // When the object named Camera has a GameView, only plg is applied, through
            // F_SetPlayerPoint. Otherwise gold is added and an OnlyAddCoinAdmin event is sent.
            if (GameObject.Find("Camera").GetComponent<GameView>() != null)
            { //当前在ballon不加转盘币20140928

                Debug.Log("当前是游戏场景");

                m_ControlMgr.m_DBMgr.m_LvDB.F_SetPlayerPoint(Diamonds);
            }
            else
            {
                //增加封调用时并不增加任务系统的钻石，在此加一条不需加内购任务的接口
                m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.OnlyAddCoinAdmin, point, true);
                m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPointOnly(point);

            }
        }
    }
    private void OnclickBuyDiam()
    {
        OnClickClose();
        m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.Shop, "2");
    }

    //显示活动信息
    private void ShowActiveInfo()
    {
        // Image paths are keyed by activity Id. For example, Id "12" gives "active/12_back.png",
        // "active/12_goto.png" and "active/12_close.png".
        m_BackImg = "active/" + m_activeInfo.Id + "_back.png";
        m_GoToImg = "active/" + m_activeInfo.Id + "_goto.png";
        m_CloseImg = "active/" + m_activeInfo.Id + "_close.png";
        if (m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(m_BackImg) &&
            m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(m_GoToImg) &&
            m_ControlMgr.m_ResHelper.F_IsExitsFileInRes(m_CloseImg))
        {
            // Setting 3 before the call means the callback's increment gives 4, which is still at
            // least 3, so the atlas swap runs at once.
            m_FinshNum = 3;
            DownFinsh_CallBack(string.Empty);
            Debuger.Log("文件都存在直接显示：" + m_BackImg);
        }
        else
        {
            // DownFinsh_CallBack is passed for all three downloads and swaps the images once it
            // has counted three calls.
            m_ControlMgr.m_ResHelper.F_DownLoadFile(m_activeInfo.ActiveImgAdd, m_BackImg, DownFinsh_CallBack);
            m_ControlMgr.m_ResHelper.F_DownLoadFile(m_activeInfo.GotoImgAdd, m_GoToImg, DownFinsh_CallBack);
            m_ControlMgr.m_ResHelper.F_DownLoadFile(m_activeInfo.CloseImgAdd, m_CloseImg, DownFinsh_CallBack);
        }

        // x and y give the local position, and z and w give the collider width and height. The
        // close box sits at depth -2, while the goto box sits at -1.
        BtnBox.size = new Vector3(m_activeInfo.GotoInfo.z, m_activeInfo.GotoInfo.w, 1);
        BtnBox.gameObject.transform.localPosition = new Vector3(m_activeInfo.GotoInfo.x, m_activeInfo.GotoInfo.y, -1.0f);

        CloseBox.size = new Vector3(m_activeInfo.CloseInfo.z, m_activeInfo.CloseInfo.w, 1);
        CloseBox.gameObject.transform.localPosition = new Vector3(m_activeInfo.CloseInfo.x, m_activeInfo.CloseInfo.y, -2.0f);

        // Types 1 and 2 show both coin and price labels; types 4 and 5 show coins only. Here z and
        // w set label scale, not size. Coins goes through int.Parse, so "250000" shows as
        // "250,000".
        if(m_activeInfo.type == 1 || m_activeInfo.type == 2)
        {
            Coins.gameObject.transform.localScale = new Vector3(m_activeInfo.CoinsInfo.z, m_activeInfo.CoinsInfo.w, 1);
            Coins.gameObject.transform.localPosition = new Vector3(m_activeInfo.CoinsInfo.x, m_activeInfo.CoinsInfo.y, -2.0f);

            Price.gameObject.transform.localScale = new Vector3(m_activeInfo.PriceInfo.z, m_activeInfo.PriceInfo.w, 1);
            Price.gameObject.transform.localPosition = new Vector3(m_activeInfo.PriceInfo.x, m_activeInfo.PriceInfo.y, -2.0f);
            Coins.text = int.Parse(m_activeInfo.Coins).ToString("n0");
            Price.text = "$ " + m_activeInfo.Price;
        }
        if(m_activeInfo.type == 4 || m_activeInfo.type == 5)
        {
            Coins.gameObject.transform.localScale = new Vector3(m_activeInfo.CoinsInfo.z, m_activeInfo.CoinsInfo.w, 1);
            Coins.gameObject.transform.localPosition = new Vector3(m_activeInfo.CoinsInfo.x, m_activeInfo.CoinsInfo.y, -2.0f);
            Coins.text = int.Parse(m_activeInfo.Coins).ToString("n0");
        }
        
    }

    //图片下载回调
    private void DownFinsh_CallBack(string xml)
    {
        m_FinshNum++;
        if (m_FinshNum >= 3)
        {
            Texture2D texture = null;

            //增加切换图集的方法
            texture = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(m_BackImg);
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(backImg, m_BackImg, texture, "AllPngWH", "active");
            texture = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(m_GoToImg);
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(BtnImg, m_GoToImg, texture, "AllPngWH", "active");
            texture = m_ControlMgr.m_ResHelper.F_LoadImgFromResFile(m_CloseImg);
            m_ControlMgr.m_AtlasMgr.F_ChangeImageAtlasFromResPack(CloseImg, m_CloseImg, texture, "AllPngWH", "active");
            // If loadingAnim is missing, the method returns after the atlas swap without
            // re-enabling the three sprites.
            if(loadingAnim == null) return;
            loadingAnim.SetActive(false);
            backImg.enabled = true;
            CloseImg.enabled = true;
            BtnImg.enabled = true;
        }
        
    }

    /// <summary>
    /// Target of the 30-second Invoke in OnClickGoto; it hides the loading overlay.
    /// </summary>
    private void DisableLoading()
    {
        CancelInvoke("DisableLoading");
        loadingAnim.SetActive(false);
    }

}
