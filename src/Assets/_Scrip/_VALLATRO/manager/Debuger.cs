/*
 * Wraps Unity logging behind one static switch shared by every caller. The flag is read on each
 * call, so changing it takes effect at once.
 */
using UnityEngine;

/*
 * 日志输出
 * EnableLog关闭时不输出
 */
public static class Debuger
{
    //是否输出日志
    public static bool EnableLog = true;

    public static void Log(object message)
    {
        if (EnableLog)
        {
            Debug.Log(message);
        }
    }

    public static void LogError(object message)
    {
        if (EnableLog)
        {
            Debug.LogError(message);
        }
    }
}
