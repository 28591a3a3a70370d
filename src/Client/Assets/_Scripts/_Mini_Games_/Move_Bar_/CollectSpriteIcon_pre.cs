/*
 * Tweens this icon from its start point to its end point, then tells the move bar and removes
 * itself.
 */
using UnityEngine;

/*
 * 收集图标: 从中奖图标位置飞到移动条, 到达后通知移动条
 */
public class CollectSpriteIcon_pre : MonoBehaviour
{
    public TweenPosition MoveAnim;

    public void F_Init(float x, float y, float endx, float endy)
    {
        MoveAnim.from = new Vector3(x, y, -5);
        MoveAnim.to = new Vector3(endx, endy, -5);
        MoveAnim.eventReceiver = gameObject;
        MoveAnim.callWhenFinished = "MoveEnd";
        MoveAnim.Reset();
        MoveAnim.Play(true);
    }

    void MoveEnd()
    {
        // Finds the bar by the name MoveBarObj, which SlotsAndRewardMgr assigns when it creates
        // the bar.
        GameObject.Find("MoveBarObj").GetComponent<MoveBar_pre>().EndWalletPoint();
        Destroy(gameObject);
    }
}
