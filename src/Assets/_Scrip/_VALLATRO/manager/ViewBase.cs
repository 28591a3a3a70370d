/*
 * Base view that shares one static ControlManager, found once by object name and then reused.
 * Event registration goes through that manager's event manager.
 */
using UnityEngine;

/*
 * 所有视图的基类
 * 持有常驻的系统控制管理类
 */
public class ViewBase : MonoBehaviour
{
    //系统控制管理
    public static ControlManager m_ControlMgr;

    //取得常驻的系统控制管理
    protected void safeUseDB()
    {
        if (m_ControlMgr == null)
        {
            // Requires an object named ControlManager in the scene at first use; after that the
            // static field serves all views.
            m_ControlMgr = GameObject.Find("ControlManager").GetComponent<ControlManager>();
        }
    }

    //注册事件
    protected bool RegisterEventHandle(EM_GAMEEVENT eventId, EventHandler obj)
    {
        safeUseDB();
        return m_ControlMgr.m_EventMgr.RegisterEvent(eventId, obj);
    }

    //取消此HANDLE的所有事件
    protected bool UnregisterObjEvent(EventHandler obj)
    {
        safeUseDB();
        return m_ControlMgr.m_EventMgr.UnregisterObjForAllEvent(obj);
    }
}
