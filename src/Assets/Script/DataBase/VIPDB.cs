/*
 * Parses a VIP reply into the single VipInfo instance and raises VipInfoOk once every field is
 * set.
 */
using System;
using System.Xml;
using UnityEngine;

/*
 * VIP数据库
 */
public class VIPDB : DataBase
{
    public class VipInfo
    {
        //VIP等级, -1=不是VIP
        public int Lv = -1;
        //经验加成
        public string AddExp = "0%";
        //购买时额外的VIP经验, 这次购买是否升了VIP
        public string ShopAddExp = "0";
        public bool isLvUp;
    }

    XmlDocument m_xmlDoc = new XmlDocument { XmlResolver = null };
    VipInfo m_VipInfo = new VipInfo();
    public VipInfo V_VipInfo { get { return m_VipInfo; } }

    //vip节点
    public void VipInfo_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        // Attributes are read from the document root, whatever its name. lv must be an integer,
        // while exp and shopexp are kept as text exactly as given.
        m_VipInfo.Lv = int.Parse(m_xmlDoc.DocumentElement.Attributes["lv"].Value);
        m_VipInfo.AddExp = m_xmlDoc.DocumentElement.Attributes["exp"].Value;
        m_VipInfo.ShopAddExp = m_xmlDoc.DocumentElement.Attributes["shopexp"].Value;
        // Only "1" counts as a level-up.
        m_VipInfo.isLvUp = m_xmlDoc.DocumentElement.Attributes["up"].Value == "1";
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.VipInfoOk, null, null);
    }

}
