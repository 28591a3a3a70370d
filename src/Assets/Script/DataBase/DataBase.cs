
/*
 * 数据库基类
 */
public class DataBase
{
    //开关效果
    public enum EffectType
    {
        OFF,
    }

    //系统控制管理
    protected ControlManager m_ControlMgr
    {
        // Every database reads the same static controller from ViewBase, so they all share one
        // instance.
        get { return ViewBase.m_ControlMgr; }
    }

    //初始化数据
    public virtual void F_InitData()
    {
        // Subclasses override CheckAllDataReal.
        CheckAllDataReal();
    }

    //检查数据
    protected virtual void CheckAllDataReal()
    {
    }

    //从服务器取数据
    public virtual void F_GetGameDataFromServer()
    {
    }

    //重置数据
    public virtual void F_ReSetData()
    {
    }
}
