/*
 * Posts Facebook invites and gifts through the web helper. From the invite reply, it records
 * whether the invited friend has joined.
 */
using System;
using System.Collections;
using System.Xml;
using UnityEngine;

/*
 * Facebook好友邀请与送礼
 */
public class FriendGiftDB : DataBase
{
    XmlDocument m_xmlDoc = new XmlDocument { XmlResolver = null };

    //被邀请的好友已进入游戏(有邀请奖励)
    bool m_IsFBFriendInvited;
    public bool V_IsFBFriendInvited { get { return m_IsFBFriendInvited; } }

    //邀请好友 ids:好友id,逗号分隔
    public void F_FBInviteFriend(string ids)
    {
        Hashtable hash = new Hashtable();
        hash.Add("ids", ids);
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("fbInvite", hash, Invite_CallBack);
    }

    private void Invite_CallBack(string xml)
    {
        m_xmlDoc.LoadXml(xml);
        XmlNode node = m_xmlDoc.SelectSingleNode("root/invite");
        // On failure, only InviteSuccessNotOk is sent and V_IsFBFriendInvited keeps its earlier
        // value. Success sends no event.
        if (node == null || node.Attributes["ok"].Value != "1")
        {
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.InviteSuccessNotOk, null, null);
            return;
        }
        m_IsFBFriendInvited = node.Attributes["joined"].Value == "1";
    }

    //送礼物
    public void F_SendFriendGift(string ids)
    {
        Hashtable hash = new Hashtable();
        hash.Add("ids", ids);
        // With a null callback, the reply to a gift send is not read here.
        m_ControlMgr.m_WebHelper.F_PostInfoGetResult("sendGift", hash, null);
    }
}
