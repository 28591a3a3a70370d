/*
 * Wraps three Facebook SDK calls, each of which reports through a callback or an event when the
 * SDK answers.
 */
using UnityEngine;

/*
 * Facebook管理
 * 登录, 取得昵称和好友, 分享
 */
public class FBHelper : MonoBehaviour
{
    //登录Facebook, 成功时回调结果
    public void FB_CallFBLogin(NetManager.RequestCallbackStringTable callback)
    {
        FB.Login("public_profile,email,user_friends", delegate(FBResult result)
        {
            // On error the callback is never invoked, so a waiting caller is not told of the
            // failure.
            if (result.Error != null)
            {
                Debug.LogError("Facebook登录失败: " + result.Error);
                return;
            }
            if (callback != null)
            {
                callback(result.Text);
            }
        });
    }

    //取得昵称和好友(json)
    public void FB_GetUserNickNameAndFriend(NetManager.RequestCallbackStringTable callback)
    {
        FB.API("/me?fields=name,friends", Facebook.HttpMethod.GET, delegate(FBResult result)
        {
            if (result.Error != null)
            {
                Debug.LogError("Facebook信息获取失败: " + result.Error);
                return;
            }
            // Unlike login, callback is not null-checked here, so it must be supplied.
            callback(result.Text);
        });
    }

    /// <summary>
    /// 分享, 结束时发送EndShare(1: 成功, 0: 失败)
    /// </summary>
    /// <param name="style">分享类型</param>
    /// <param name="IfBonus">是否有分享奖励</param>
    /// <param name="IfPicture">是否分享图片(否则只分享链接)</param>
    public void F_SendFeed(EM_ShareStyle style, bool IfBonus, bool IfPicture = false)
    {
        string link = ViewBase.m_ControlMgr.m_PhoneHelper.m_FeedAdd;
        Debuger.Log("分享: " + style + " 奖励: " + IfBonus);
        // With IfPicture set, the image URL is the feed address plus "/", the style name and
        // ".png" (for example .../LevelUp.png); otherwise it is empty.
        FB.Feed(link: link, linkName: style.ToString(), picture: IfPicture ? link + "/" + style + ".png" : string.Empty, callback: delegate(FBResult result)
        {
            // EndShare is raised whenever the feed callback runs, with 1 when the result has no
            // error and 0 otherwise.
            ViewBase.m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.EndShare, result.Error == null ? 1 : 0);
        });
    }
}
