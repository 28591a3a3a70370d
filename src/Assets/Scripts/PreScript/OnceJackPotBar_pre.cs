/*
 * Hides every collect sprite before a new spin; an empty array does nothing.
 */
using UnityEngine;

/// <summary>
/// 单次奖池收集条: 新的Spin前清掉上次收集的图标
/// </summary>
public class OnceJackPotBar_pre : MonoBehaviour
{
    public UISprite[] CollectSprites;

    public void CleanCollectSprite()
    {
        foreach (UISprite sprite in CollectSprites)
        {
            sprite.enabled = false;
        }
    }
}
