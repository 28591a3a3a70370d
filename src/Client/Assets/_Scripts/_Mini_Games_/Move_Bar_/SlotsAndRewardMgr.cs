using UnityEngine;

/*
 * 老虎机与奖励区域(移动条打开时为"max", 关闭时为"min")
 */
public class SlotsAndRewardMgr : MonoBehaviour
{
    public string minify = "min";
}
