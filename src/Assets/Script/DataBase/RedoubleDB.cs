/*
 * 加倍盘数据库
 */
public class RedoubleDB : DataBase
{
    #region Slot Popups Bonus
    //小游戏得分(大奖动画类型>2时显示)
    public long V_GetScoreNumTemp { get; set; }

    //进入小游戏前清空得分
    public void F_InitMiniGame()
    {
        V_GetScoreNumTemp = 0;
    }
    #endregion
}
