using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/*
 * 商店数据库
 * 金币/钻石/道具商城, 支付后向服务器验证
 */
public class ShopDB : DataBase
{
    //商品
    public class ShopItem
    {
        public string Pid = string.Empty;
        public string Price = string.Empty;
        public long Num;
    }

    XmlDocument m_xmlDoc = new XmlDocument { XmlResolver = null };
    List<ShopItem> m_ShopList = new List<ShopItem>();
    List<ShopItem> m_DiamList = new List<ShopItem>();
    //道具商城 key:类型
    Dictionary<string, List<ShopItem>> m_PropList = new Dictionary<string, List<ShopItem>>();

    //商店促销特效 "1"=显示
    string m_BuyEffect = "0";
    public string V_BuyEffect { get { return m_BuyEffect; } }
    //是否有道具商城
    public bool V_IfShopProp { get; set; }

    #region 商城信息
    //金币商城(整个loading2返回)
    public void ShopInfo_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNode node = m_xmlDoc.SelectSingleNode("root/shop");
        if (node != null)
        {
            m_BuyEffect = node.Attributes["eff"].Value;
            ReadItems(node, m_ShopList);
        }
    }

    //钻石商城
    public void DiamInfo_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        ReadItems(m_xmlDoc.DocumentElement, m_DiamList);
    }

    //道具商城(每个mall节点一类)
    public void PropInfo_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        List<ShopItem> list = new List<ShopItem>();
        ReadItems(m_xmlDoc.DocumentElement, list);
        m_PropList[m_xmlDoc.DocumentElement.Attributes["type"].Value] = list;
    }

    private void ReadItems(XmlNode node, List<ShopItem> list)
    {
        list.Clear();
        foreach (XmlNode item in node.SelectNodes("i"))
        {
            ShopItem info = new ShopItem();
            info.Pid = item.Attributes["pid"].Value;
            info.Price = item.Attributes["price"].Value;
            info.Num = long.Parse(item.Attributes["num"].Value);
            list.Add(info);
        }
    }
    #endregion

    #region 支付验证
    //支付成功: 记下未完成的支付(SettingDB), 再向服务器验证
    public void F_CheckBuyIsSuccess(string pid, string desc, string sign, int type, bool ifSave)
    {
        if (ifSave)
        {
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
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("pay", hash, Pay_CallBack);
    }

    //服务器验证结果, collect节点为到帐后的金币钻石
    private void Pay_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNode node = m_xmlDoc.SelectSingleNode("root/pay");
        if (node != null && node.Attributes["ok"].Value == "1")
        {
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
        Debuger.Log("支付失败:" + pid + " " + msg);
        m_ControlMgr.m_DBMgr.m_SettingDB.F_SaveLastPurchase(0, string.Empty, string.Empty, string.Empty, string.Empty);
    }
    #endregion

    #region 支付到帐
    //额外的限时商品个数
    public int V_ShopInfoExtra { get; set; }
    //支付到帐(验证通过的支付回复设置): 实际获得, 购买的金币, 首冲赠送, VIP赠送
    public long V_GetGold { get; set; }
    public long V_NorGold { get; set; }
    public long V_FirstBuy { get; set; }
    public long V_VipBonus { get; set; }
    #endregion
}
