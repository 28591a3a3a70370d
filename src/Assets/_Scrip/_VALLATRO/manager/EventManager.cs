/*
 * Message hub that keeps, for each integer event id, a list of EventHandler objects. Registration
 * rejects null handlers and refuses to add the same handler to an id twice. SendEvent calls
 * HandleEventMsg on each handler for the id, in the order they were registered, passing up to two
 * object parameters. Every registration is dropped when a scene loads, so handlers must register
 * again in each new scene.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * 消息类统一管理器
 * 用于作为消息传递系统的主要管理
 */
public class EventManager : MonoBehaviour {
    //消息列表
    private Dictionary<int, List<EventHandler>> m_EventList = new Dictionary<int, List<EventHandler>>();

	// Use this for initialization
	void Start () {
	}

    //切换场景时自动调用销毁所有事件监听
    void OnLevelWasLoaded(int level)
    {
        // Runs on each scene load, so listeners from the previous scene are never called
        // afterwards.
        CleanAllHandle();
    }

    //注册事件
    public bool RegisterEvent(EM_GAMEEVENT eventId, EventHandler obj)
    {
        if (obj == null)
        {
            Debug.Log("Register obj is null");
            return false;
        }

        int evId = (int)eventId;
        //先检查这个事件id是否已经注册过，如果没有注册过，就建立一个新的链表
        if (m_EventList.ContainsKey(evId))
        {
            // Handlers are matched with ==, so a list never holds the same handler twice; a repeat
            // returns false.
            if (FindSameObj(evId, obj) == -1)
            {
                m_EventList[evId].Add(obj);
            }
            else
            {
                Debug.Log("插入已经拥有的事件,event id = "+evId);
                return false;
            }
        }
        else
        {
            // The first registration for an id creates that id's list.
            m_EventList.Add(evId,new List<EventHandler>());
            m_EventList[evId].Add(obj);
        }

        return true;
    }

    //取消事件
    public bool UnregisterEvent(EM_GAMEEVENT eventId, EventHandler obj)
    {
        if (obj == null)
        {
            return false;
        }

        int evId = (int)eventId;
        //先检查这个事件id是否已经注册过，如果没有注册过，直接返回
        if (m_EventList.ContainsKey(evId))
        {
            // Only the first matching entry is removed; since registration blocks duplicates,
            // there is at most one.
            int i = FindSameObj(evId, obj);
            if (i == -1)
            {
                return false;
            }
            else
            {
                //把该事件相关处理移除
                m_EventList[evId].RemoveAt(i);
                return true;
            }
        }

        return false;
    }

    //取消事件(此HANDLE的所有事件)
    public bool UnregisterObjForAllEvent(EventHandler obj)
    {
        if (obj == null)
        {
            return false;
        }
        // Each list holds a handler at most once, so this removes at most one entry per id; it
        // returns true even when nothing matched.
        foreach (KeyValuePair<int, List<EventHandler>> items in m_EventList)
        {
            for (int i = 0; i < items.Value.Count; i++)
            {
                if (items.Value[i] == obj)
                {
                    items.Value.Remove(items.Value[i]);
                }
            }

        }
        return true;
    }

    //发送消息
    public void SendEvent(EM_GAMEEVENT eventId, object Parameter1 = null, object Parameter2 = null)
    {
        int evId = (int)eventId;
        //先检查这个事件id是否已经注册过，如果没有注册过，直接返回
        if (m_EventList.ContainsKey(evId))
        {
            //每个消息值都有多个处理类，所以遍历处理
            for (int i = 0; i < m_EventList[evId].Count; i++)
            {
                m_EventList[evId][i].HandleEventMsg(eventId, Parameter1, Parameter2);
            }
        }
    }

    //寻找特定事件的相应是否存在
    private int FindSameObj(int evId, EventHandler s)
    {
        // Callers check ContainsKey before calling, because indexing an id that is not there would
        // throw.
        for (int i = 0; i < m_EventList[evId].Count; i++)
        {
            if (m_EventList[evId][i] == s)
            {
                return i;
            }
        }
        return -1;
    }

    //场景切换时请掉消息中心的所有事件
    private void CleanAllHandle()
    {
        foreach (KeyValuePair<int, List<EventHandler>> items in m_EventList)
        {
            items.Value.Clear();
        }
        // Empties each list before dropping the keys, so any outside reference to an old list is
        // also left empty.
        m_EventList.Clear();
    }
}
