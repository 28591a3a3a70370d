using UnityEngine;

/*
 * Google Play排行榜和成就
 * 没有登录Google Play游戏服务, 只记录日志
 */
public class GoogleServerHelper : MonoBehaviour
{
    //成就
    public enum EM_AchievementsId
    {
        bigWin5,
        megaWin5,
    }

    //增加成就进度
    public void F_AddAchievement(EM_AchievementsId id)
    {
        Debug.Log("Google成就(未登录): " + id);
    }
}
