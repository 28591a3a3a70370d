/*
 * Writes the player's and the neighbours' levels and names into labels. The level-up title shows
 * only when IfLevelUp is true.
 */
using UnityEngine;

/// <summary>
/// 等级排名: 我和前后玩家的等级, 下一级的经验, 奖励, 下注
/// </summary>
public class CountLevel_pre : MonoBehaviour
{
    public UILabel MyLevel;
    public UILabel LeftLevel;
    public UILabel RightLevel;
    public UILabel LeftName;
    public UILabel RightName;
    public UILabel NextExp;
    public UILabel NextBonus;
    public UILabel NextBet;
    public GameObject LevelUpTitle;

    public void InitCountLevel(int myLevel, int leftLevel, int rightLevel, string leftName, string rightName, long nextExp, long nextBonus, long nextBet, bool IfLevelUp)
    {
        MyLevel.text = myLevel.ToString();
        LeftLevel.text = leftLevel.ToString();
        RightLevel.text = rightLevel.ToString();
        LeftName.text = leftName;
        RightName.text = rightName;
        NextExp.text = nextExp.ToString("n0");
        // The n0 format groups digits without decimals, so 1234567 shows as $1,234,567 in an en-US
        // culture.
        NextBonus.text = "$" + nextBonus.ToString("n0");
        NextBet.text = nextBet.ToString("n0");
        LevelUpTitle.SetActive(IfLevelUp);
    }
}
