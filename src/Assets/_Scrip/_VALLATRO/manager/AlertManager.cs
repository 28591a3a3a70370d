/*
 * Keeps open alerts as a stack. F_ShowAlert pushes an instantiated prefab together with its
 * caller. F_SetAlertRetVal or F_CloseAlert pops an alert, destroys it and sends the result to the
 * caller by SendMessage. F_SetAlertRetVal can instead defer that reply by holding the popped entry
 * in a single slot until F_AfterSetAlertRetVal sends it. The shared dark background is recomputed
 * after each push or pop, and a separate full-screen cover fades in or out for scene changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
 * 弹窗管理
 * 弹窗按打开顺序入栈, 关闭栈顶弹窗时把返回值发给打开者
 */
public class AlertManager : MonoBehaviour
{
    #region GameObj
    //弹窗的黑色背景
    public UISprite AlertBack;
    //切换场景的遮罩
    public UISprite ChangeCover;
    #endregion

    //弹窗信息
    private class AlertInfo
    {
        public GameObject Obj;
        public GameObject Caller;
        public string CallerMethod;
        public bool IfShowBack;
    }

    //打开中的弹窗
    private List<AlertInfo> m_AlertList = new List<AlertInfo>();
    //等待F_AfterSetAlertRetVal的弹窗
    private AlertInfo m_AfterAlert;
    //最后的返回值
    private EM_AlertRetVal m_LastRetVal = EM_AlertRetVal.forgo;
    //背景默认透明度
    private float m_BackAlpha = 0.8f;
    //切换场景动画时间
    private float m_ChangeAnimTime = 0.5f;

    void Awake()
    {
        AlertBack.gameObject.SetActive(false);
        ChangeCover.gameObject.SetActive(false);
    }

    #region 弹窗
    /// <summary>
    /// 打开弹窗
    /// </summary>
    /// <param name="style">弹窗类型</param>
    /// <param name="Parameter">传给弹窗的参数</param>
    /// <param name="caller">关闭时接收返回值的对象</param>
    /// <param name="callerMethod">关闭时调用的方法</param>
    /// <param name="IfShowBack">是否显示黑色背景</param>
    public void F_ShowAlert(EM_AlertStyle style, string Parameter = "", GameObject caller = null, string callerMethod = "", bool IfShowBack = true)
    {
        Object pre = Resources.Load("Alerts/" + style);
        // With no prefab at Alerts/style an empty object is used instead. The stack, background
        // and return value still work, but nothing is shown and no handler receives Parameter.
        GameObject obj = pre != null ? (GameObject)Instantiate(pre) : new GameObject();
        obj.name = style.ToString();
        obj.transform.parent = transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;

        AlertInfo info = new AlertInfo();
        info.Obj = obj;
        info.Caller = caller;
        info.CallerMethod = callerMethod;
        info.IfShowBack = IfShowBack;
        m_AlertList.Add(info);
        // Alpha is reset on each open, so a value set by F_SetAlertBackAlpha lasts only until the
        // next alert opens.
        AlertBack.alpha = m_BackAlpha;
        RefreshBack();

        AlertHandler handler = obj.GetComponent<AlertHandler>();
        if (handler != null)
        {
            handler.F_ShowAlert(Parameter);
        }
    }

    //等待一段时间, 且没有弹窗时再打开
    public void F_WaitForShowAlert(EM_AlertStyle style, float waitTime, string Parameter, GameObject caller, string callerMethod = "")
    {
        StartCoroutine(WaitForShowAlert(style, waitTime, Parameter, caller, callerMethod));
    }

    private IEnumerator WaitForShowAlert(EM_AlertStyle style, float waitTime, string Parameter, GameObject caller, string callerMethod)
    {
        yield return new WaitForSeconds(waitTime);
        // Polled every frame, and each resumed wait checks the stack right before showing. A
        // waiting request therefore opens only on an empty stack, even if another waiting request
        // opened earlier in the same frame. Such requests always show the background.
        while (F_IsHasAlert())
        {
            yield return null;
        }
        F_ShowAlert(style, Parameter, caller, callerMethod, true);
    }

    /// <summary>
    /// 关闭栈顶弹窗并设置返回值
    /// afterMethod不为空时先调用打开者的afterMethod, 等F_AfterSetAlertRetVal时再回调打开者
    /// </summary>
    public void F_SetAlertRetVal(EM_AlertRetVal retVal, string afterMethod = "", string afterParam = "")
    {
        m_LastRetVal = retVal;
        // m_LastRetVal is set before this check, so it changes even when no alert is open.
        if (m_AlertList.Count == 0)
        {
            return;
        }
        AlertInfo info = m_AlertList[m_AlertList.Count - 1];
        m_AlertList.RemoveAt(m_AlertList.Count - 1);
        // Destroy takes effect at the end of the frame, but the entry is already off the stack.
        // F_IsHasAlert therefore turns false at once when the last alert closes.
        Destroy(info.Obj);
        RefreshBack();

        if (afterMethod != string.Empty)
        {
            // Only one deferred entry is held. The caller's afterMethod receives afterParam, and
            // the CallerMethod reply waits for F_AfterSetAlertRetVal.
            m_AfterAlert = info;
            if (info.Caller != null)
            {
                info.Caller.SendMessage(afterMethod, afterParam);
            }
        }
        else
        {
            SendRetVal(info);
        }
    }

    //关闭指定的弹窗(它上面可能有后打开的弹窗)并把返回值发给打开者
    public void F_CloseAlert(GameObject obj, EM_AlertRetVal retVal)
    {
        m_LastRetVal = retVal;
        foreach (AlertInfo info in m_AlertList)
        {
            if (info.Obj == obj)
            {
                // Removing inside foreach works only because the method returns right after, and
                // any alerts above this one stay open.
                m_AlertList.Remove(info);
                Destroy(info.Obj);
                RefreshBack();
                SendRetVal(info);
                return;
            }
        }
    }

    //afterMethod结束后回调打开者
    public void F_AfterSetAlertRetVal(EM_AlertRetVal retVal)
    {
        m_LastRetVal = retVal;
        // The slot is cleared before sending, so a second call without a new deferral sends
        // nothing.
        AlertInfo info = m_AfterAlert;
        m_AfterAlert = null;
        if (info != null)
        {
            SendRetVal(info);
        }
    }

    public EM_AlertRetVal V_getLastAlertRetVal
    {
        get { return m_LastRetVal; }
    }

    public bool F_IsHasAlert()
    {
        return m_AlertList.Count > 0;
    }

    //设置背景透明度
    public void F_SetAlertBackAlpha(float alpha)
    {
        AlertBack.alpha = alpha;
    }

    private void SendRetVal(AlertInfo info)
    {
        if (info.Caller != null && info.CallerMethod != string.Empty)
        {
            // The reply carries m_LastRetVal, which was set by whichever method closed the alert.
            info.Caller.SendMessage(info.CallerMethod, m_LastRetVal);
        }
    }

    //有需要背景的弹窗时显示背景
    private void RefreshBack()
    {
        bool ifShowBack = false;
        foreach (AlertInfo info in m_AlertList)
        {
            if (info.IfShowBack)
            {
                ifShowBack = true;
                break;
            }
        }
        AlertBack.gameObject.SetActive(ifShowBack);
    }
    #endregion

    #region 切换场景动画
    /// <summary>
    /// 切换场景动画
    /// IfIn: 遮住屏幕, 结束后向obj发送OnChangeAnimPlayEnd; 否则揭开遮罩
    /// </summary>
    public void F_PlayChangeAnim(bool IfIn, GameObject obj)
    {
        StartCoroutine(PlayChangeAnim(IfIn, obj));
    }

    private IEnumerator PlayChangeAnim(bool IfIn, GameObject obj)
    {
        ChangeCover.gameObject.SetActive(true);
        for (float t = 0f; t < m_ChangeAnimTime; t += Time.deltaTime)
        {
            // Alpha follows elapsed time; for example, 0.25 s into 0.5 s gives 0.5 in either
            // direction.
            ChangeCover.alpha = IfIn ? t / m_ChangeAnimTime : 1f - t / m_ChangeAnimTime;
            yield return null;
        }
        if (IfIn)
        {
            // The loop stops before t reaches m_ChangeAnimTime, so the final alpha is set here.
            // After a fade-in the cover stays up until a fade-out call.
            ChangeCover.alpha = 1f;
            obj.SendMessage("OnChangeAnimPlayEnd");
        }
        else
        {
            ChangeCover.alpha = 0f;
            ChangeCover.gameObject.SetActive(false);
        }
    }
    #endregion
}
