/*
 * Both methods only write a log line; no Amazon service is contacted, and the achievement id is
 * printed by name.
 */
using UnityEngine;

/*
 * Amazon游戏服务(AGS)和成就
 * 没有登录Amazon游戏服务, 只记录日志
 */
public class AmazonHelper : MonoBehaviour
{
    //成就
    public enum EM_AchievementsId
    {
        bigWin5,
        megaWin5,
    }

    //初始化AGS
    public void F_InitAGS()
    {
        Debug.Log("Amazon游戏服务初始化(不可用)");
    }

    //增加成就进度
    public void F_AddAchievement(EM_AchievementsId id)
    {
        Debug.Log("Amazon成就(未登录): " + id);
    }
}
