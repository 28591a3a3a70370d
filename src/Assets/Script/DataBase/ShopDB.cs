/*
 * Verifies in-app purchases with the server and keeps the amounts from the last verified payment.
 * A device success calls one of the F_CheckBuyIsSuccess methods, which may save the purchase
 * through SettingDB under a numeric kind code and then call the matching method ending in 2. Those
 * build the pay request in PostPay and can also be called directly to resend a saved purchase.
 * Pay_CallBack stores the amounts, overwrites the saved purchase with kind 0, passes the whole
 * reply to LvDB.UserCollect_CallBack, shows the ShopPayEnd alert and raises PayOver. Device
 * failures log and overwrite the saved purchase in the same way.
 */
using System;
using System.Collections;
using System.Xml;
using UnityEngine;

/*
 * 商店数据库
 * 金币/钻石/道具商城, 支付后向服务器验证
 */
public class ShopDB : DataBase
{
    XmlDocument m_xmlDoc = new XmlDocument { XmlResolver = null };

    //商店促销特效 "1"=显示
    string m_BuyEffect = "0";
    public string V_BuyEffect
    {
        get { return m_BuyEffect; }
    }

    //是否有道具商城
    bool m_IfShopProp;
    public bool V_IfShopProp
    {
        get { return m_IfShopProp; }
        set { m_IfShopProp = value; }
    }

    #region 商城信息
    //金币商城(整个loading2返回)
    public void ShopInfo_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNode node = m_xmlDoc.SelectSingleNode("root/shop");
        if (node != null)
        {
            // Without a shop node, the earlier value is kept; it starts as "0".
            m_BuyEffect = node.Attributes["eff"].Value;
        }
    }

    //钻石商城(商品列表没有用到)
    public void DiamInfo_CallBack(string xml)
    {
    }

    //道具商城(每个mall节点一类, 商品列表没有用到)
    public void PropInfo_CallBack(string xml)
    {
    }
    #endregion

    #region 支付验证
    //支付成功: 记下未完成的支付(SettingDB), 再向服务器验证
    public void F_CheckBuyIsSuccess(string pid, string desc, string sign, int type, bool ifSave)
    {
        if (ifSave)
        {
            // Kind code 3 is the shop. Here the arguments run desc, sign, type, pid, while the
            // pig, wheel and race saves put pid fourth and an extra value fifth.
            m_ControlMgr.m_DBMgr.m_SettingDB.F_SaveLastPurchase(3, desc, sign, type.ToString(), pid);
        }
        F_CheckBuyIsSuccess2(pid, desc, sign, type.ToString());
    }

    public void F_CheckBuyIsSuccessPig(string pid, string desc, string sign, bool ifSave)
    {
        if (ifSave)
        {
            m_ControlMgr.m_DBMgr.m_SettingDB.F_SaveLastPurchase(1, desc, sign, pid, string.Empty);
        }
        F_CheckBuyIsSuccessPig2(pid, desc, sign);
    }

    public void F_CheckBuyIsSuccessWheel(string pid, string desc, string sign, bool ifSave)
    {
        if (ifSave)
        {
            m_ControlMgr.m_DBMgr.m_SettingDB.F_SaveLastPurchase(2, desc, sign, pid, string.Empty);
        }
        F_CheckBuyIsSuccessWheel2(pid, desc, sign);
    }

    public void F_CheckBuyIsSuccessRace(string pid, string desc, string sign, bool ifSave)
    {
        // The reward is read from RaceDB at call time, so a race end result must already be
        // loaded. The same value is both saved and posted as extra.
        string reward = m_ControlMgr.m_DBMgr.m_RaceDB.V_GetRaceEndInfo.Reward;
        if (ifSave)
        {
            m_ControlMgr.m_DBMgr.m_SettingDB.F_SaveLastPurchase(4, desc, sign, pid, reward);
        }
        F_CheckBuyIsSuccessRace2(pid, desc, sign, reward);
    }

    //验证(重发上次未完成的支付也走这里)
    public void F_CheckBuyIsSuccess2(string pid, string desc, string sign, string type)
    {
        PostPay("shop", pid, desc, sign, type);
    }

    public void F_CheckBuyIsSuccessPig2(string pid, string desc, string sign)
    {
        PostPay("pig", pid, desc, sign, string.Empty);
    }

    public void F_CheckBuyIsSuccessWheel2(string pid, string desc, string sign)
    {
        PostPay("wheel", pid, desc, sign, string.Empty);
    }

    public void F_CheckBuyIsSuccessRace2(string pid, string desc, string sign, string reward)
    {
        PostPay("race", pid, desc, sign, reward);
    }

    private void PostPay(string kind, string pid, string desc, string sign, string extra)
    {
        Hashtable hash = new Hashtable();
        hash.Add("kind", kind);
        hash.Add("pid", pid);
        hash.Add("desc", desc);
        hash.Add("sign", sign);
        hash.Add("extra", extra);
        // All four flows share the pay endpoint and Pay_CallBack, told apart by kind. extra is the
        // shop type or the race reward, and it is empty for pig and wheel.
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("pay", hash, Pay_CallBack);
    }

    //服务器验证结果, collect节点为到帐后的金币钻石
    private void Pay_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNode node = m_xmlDoc.SelectSingleNode("root/pay");
        // A missing pay node or an ok other than "1" changes nothing, so the saved purchase and
        // the previous amounts stay.
        if (node != null && node.Attributes["ok"].Value == "1")
        {
            m_GetGold = long.Parse(node.Attributes["get"].Value);
            m_NorGold = long.Parse(node.Attributes["nor"].Value);
            m_FirstBuy = long.Parse(node.Attributes["first"].Value);
            m_VipBonus = long.Parse(node.Attributes["vip"].Value);
            // The amounts are stored before the events below, so PayOver handlers can read the new
            // values.
            m_ControlMgr.m_DBMgr.m_SettingDB.F_SaveLastPurchase(0, string.Empty, string.Empty, string.Empty, string.Empty);
            m_ControlMgr.m_DBMgr.m_LvDB.UserCollect_CallBack(xml);
            m_ControlMgr.m_AlertMgr.F_ShowAlert(EM_AlertStyle.ShopPayEnd, "true", null, string.Empty, true);
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.PayOver, null, null);
        }
    }

    //设备返回支付失败: 没有要重发的支付
    public void F_CheckBuyFalse(string pid, string desc, string sign, string msg)
    {
        BuyFalse(pid, msg);
    }

    public void F_CheckBuyIsSuccessPigFalse(string pid, string desc, string sign, string msg)
    {
        BuyFalse(pid, msg);
    }

    public void F_CheckBuyIsSuccessWheelFalse(string pid, string desc, string sign, string msg)
    {
        BuyFalse(pid, msg);
    }

    public void F_CheckBuyIsSuccessRaceFalse(string pid, string desc, string sign, string msg)
    {
        BuyFalse(pid, msg);
    }

    private void BuyFalse(string pid, string msg)
    {
        // Only pid and the device message are logged; desc and sign are not used.
        Debuger.Log("支付失败:" + pid + " " + msg);
        m_ControlMgr.m_DBMgr.m_SettingDB.F_SaveLastPurchase(0, string.Empty, string.Empty, string.Empty, string.Empty);
    }
    #endregion

    #region 支付到帐
    //额外的限时商品个数
    int m_ShopInfoExtra;
    public int V_ShopInfoExtra
    {
        get { return m_ShopInfoExtra; }
    }

    //支付到帐(验证通过的支付回复设置): 实际获得
    long m_GetGold;
    public long V_GetGold
    {
        get { return m_GetGold; }
    }

    //购买的金币
    long m_NorGold;
    public long V_NorGold
    {
        get { return m_NorGold; }
    }

    //首冲赠送
    long m_FirstBuy;
    public long V_FirstBuy
    {
        get { return m_FirstBuy; }
    }

    //VIP赠送
    long m_VipBonus;
    public long V_VipBonus
    {
        get { return m_VipBonus; }
    }
    #endregion
}
