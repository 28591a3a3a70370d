/*
 * Shows the icon whose sprite name is the index as text, so index 7 shows sprite "7".
 */
using UnityEngine;

/*
 * 图标动画: 在中奖位置显示该图标(index为图标号, 即图集中的图名)
 */
public class ICONAnim_pre : MonoBehaviour
{
    public UISprite Icon;

    public void InitICONAnim(int index, int type)
    {
        Icon.spriteName = index.ToString();
    }
}
