/*
 * Keeps the start-of-game gift list and the credited bag rewards parsed from server XML. It also
 * posts gift claims and ad reward requests through the web helper. One XmlDocument is reloaded by
 * every callback, so each parse replaces the earlier content. Gift_CallBack credits coins through
 * LvDB and reports success or failure by event, while ad reward replies go straight to
 * LvDB.Bonus_CallBack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/*
 * 背包数据库
 * 开始游戏的礼包, 背包奖励, 广告奖励
 */
public class BagDB : DataBase
{
    XmlDocument m_xmlDoc = new XmlDocument { XmlResolver = null };

    //开始游戏的礼包id
    List<string> m_StartGameBagList = new List<string>();
    public List<string> V_StartGameBagList { get { return m_StartGameBagList; } }
    public int V_StartGameBagNum { get { return m_StartGameBagList.Count; } }
    /// <summary>
    /// Throws when the list is empty, so check V_StartGameBagNum first.
    /// </summary>
    public string V_StartGameBagID { get { return m_StartGameBagList[0]; } }
    //已到帐的背包奖励(金币)
    List<long> m_BagBonusList = new List<long>();
    public List<long> V_BagBonusList { get { return m_BagBonusList; } }

    //win节点: g=待领取的礼包, b=已到帐的奖励
    public void StartGameBagInfo_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        // Both lists are cleared before filling, so each reply replaces the old entries rather
        // than adding to them. A reply without g or b nodes leaves the lists empty.
        m_StartGameBagList.Clear();
        foreach (XmlNode node in m_xmlDoc.SelectNodes("win/g"))
        {
            m_StartGameBagList.Add(node.Attributes["id"].Value);
        }
        m_BagBonusList.Clear();
        foreach (XmlNode node in m_xmlDoc.SelectNodes("win/b"))
        {
            // coins must be an integer string, or long.Parse throws.
            m_BagBonusList.Add(long.Parse(node.Attributes["coins"].Value));
        }
    }

    //领取礼包
    public void F_GetGiftById(string id, int type)
    {
        Hashtable hash = new Hashtable();
        hash.Add("id", id);
        hash.Add("type", type);
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("getGift", hash, Gift_CallBack);
    }

    private void Gift_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNode node = m_xmlDoc.SelectSingleNode("root/gift");
        // A missing gift node goes straight to the failure event without reading ok.
        if (node != null && node.Attributes["ok"].Value == "1")
        {
            m_ControlMgr.m_DBMgr.m_LvDB.F_ChangePlayerPoint(long.Parse(node.Attributes["coins"].Value));
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GetBagOK, null, null);
        }
        else
        {
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.GetBagNotOK, null, null);
        }
    }

    //广告/推荐应用奖励 ifCoin:只给金币(没有新装应用) appType:推荐应用类型 ifNotEnough:金币不足时看的广告
    public void F_GetADCoins2(bool ifCoin, string appType, bool ifNotEnough)
    {
        Hashtable hash = new Hashtable();
        hash.Add("coin", ifCoin ? 1 : 0);
        hash.Add("app", appType);
        hash.Add("notEnough", ifNotEnough ? 1 : 0);
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("adCoins", hash, m_ControlMgr.m_DBMgr.m_LvDB.Bonus_CallBack);
    }
}
