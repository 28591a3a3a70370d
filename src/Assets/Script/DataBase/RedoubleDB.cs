/*
 * 加倍盘数据库
 */
public class RedoubleDB : DataBase
{
    #region 小游戏
    //小游戏: 是否玩过, 得分, 进关卡时要显示的得分
    bool m_IsPlayedMiniGame;
    public bool V_IsPlayedMiniGame
    {
        get { return m_IsPlayedMiniGame; }
        set { m_IsPlayedMiniGame = value; }
    }
    //得分
    int m_GetAllReward;
    /// <summary>
    /// F_InitMiniGame resets this to 0. The setters do no range checks, so callers own the values.
    /// </summary>
    public int V_GetAllReward
    {
        get { return m_GetAllReward; }
        set { m_GetAllReward = value; }
    }
    //进关卡时要显示的得分
    int m_GetScoreNumTemp;
    public int V_GetScoreNumTemp
    {
        get { return m_GetScoreNumTemp; }
        set { m_GetScoreNumTemp = value; }
    }
    //小游戏赢的金币(金币栏还没有加上)
    long m_PlayMiniGameGet;
    public long V_PlayMiniGameGet
    {
        get { return m_PlayMiniGameGet; }
        set { m_PlayMiniGameGet = value; }
    }
    //上次的小游戏已结束(大于0时)
    int m_PlayMiniGameGetSpc;
    public int V_PlayMiniGameGetSpc
    {
        get { return m_PlayMiniGameGetSpc; }
        set { m_PlayMiniGameGetSpc = value; }
    }
    //开始小游戏(清空上次得分)
    public void F_InitMiniGame()
    {
        // Marks the mini game as played and zeroes both score fields. V_PlayMiniGameGet and
        // V_PlayMiniGameGetSpc keep their values.
        V_IsPlayedMiniGame = true;
        V_GetAllReward = 0;
        V_GetScoreNumTemp = 0;
    }
    #endregion
}
