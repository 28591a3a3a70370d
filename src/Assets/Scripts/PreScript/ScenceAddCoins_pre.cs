/*
 * Shows the big or small coin effect and hides both after PlayTime seconds.
 */
using UnityEngine;

/// <summary>
/// 加金币动画: 金币飞向金币栏, 播完隐藏
/// </summary>
public class ScenceAddCoins_pre : MonoBehaviour
{
    public GameObject BigCoins;
    public GameObject SmallCoins;
    public float PlayTime = 2f;

    public void F_StartPlay(bool IfBig)
    {
        BigCoins.SetActive(IfBig);
        SmallCoins.SetActive(!IfBig);
        // Cancelling first restarts the timer. With PlayTime 2, starts at 0 and 1.5 seconds hide
        // the coins at 3.5 seconds.
        CancelInvoke("StopPlay");
        Invoke("StopPlay", PlayTime);
    }

    void StopPlay()
    {
        BigCoins.SetActive(false);
        SmallCoins.SetActive(false);
    }
}
