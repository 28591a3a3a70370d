/*
 * 加倍盘数据库
 */
public class RedoubleDB : DataBase
{
    #region 小游戏
    //小游戏: 是否玩过, 得分, 进关卡时要显示的得分
    public bool V_IsPlayedMiniGame { get; set; }
    public int V_GetAllReward { get; set; }
    public int V_GetScoreNumTemp { get; set; }
    public long V_PlayMiniGameGet { get; set; }
    public int V_PlayMiniGameGetSpc { get; set; }
    //开始小游戏(清空上次得分)
    public void F_InitMiniGame()
    {
        V_IsPlayedMiniGame = true;
        V_GetAllReward = 0;
        V_GetScoreNumTemp = 0;
    }
    #endregion
}
