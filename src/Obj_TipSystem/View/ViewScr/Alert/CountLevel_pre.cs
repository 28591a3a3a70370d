using UnityEngine;

/*
 * 等级进度: 当前等级, 前后关卡(等级与名称), 下一级的经验/奖励/下注
 */
public class CountLevel_pre : MonoBehaviour
{
    public UILabel MyLevelLab, LeftLevelLab, RightLevelLab, LeftNameLab, RightNameLab, NextExpLab, NextBonusLab, NextBetLab;

    public void InitCountLevel(int myLevel, int leftLevel, int rightLevel, string leftName, string rightName, long nextExp, long nextBonus, long nextBet, bool ifLevelUp)
    {
        MyLevelLab.text = myLevel.ToString();
        LeftLevelLab.text = leftLevel.ToString();
        RightLevelLab.text = rightLevel.ToString();
        LeftNameLab.text = leftName;
        RightNameLab.text = rightName;
        NextExpLab.text = nextExp.ToString("n0");
        NextBonusLab.text = nextBonus.ToString("n0");
        NextBetLab.text = nextBet.ToString("n0");
    }
}
