/*
 * Sends form-encoded POST requests from a Unity coroutine and passes the response text to a
 * callback. WebHelper is a MonoBehaviour because StartCoroutine needs one. Both public entry
 * points go through PostInfo. They differ only in whether V_WebUrl is prefixed to the address and
 * whether a failure still invokes the callback. The disconnect flag is shared by every request: a
 * failed request that checks disconnection sets it, and any successful request clears it,
 * whichever entry point sent it.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

/*
 * 网络管理
 * 以表单POST到服务器, 把返回的文本交给回调
 */
public class NetManager
{
    //请求回调
    public delegate void RequestCallbackStringTable(string msg);

    /*
     * Web请求
     * 动作名是地址的最后一段: V_WebUrl + action
     */
    public class WebHelper : MonoBehaviour
    {
        //服务器地址(以/结尾)
        private string m_WebUrl = string.Empty;
        //是否断线
        private bool m_IfDisconnect = false;

        public string V_WebUrl
        {
            get { return m_WebUrl; }
            set { m_WebUrl = value; }
        }

        public bool V_IfDisconnect
        {
            get { return m_IfDisconnect; }
            set { m_IfDisconnect = value; }
        }

        /// <summary>
        /// 发送动作请求
        /// </summary>
        /// <param name="action">动作名</param>
        /// <param name="param">表单字段, 可为null</param>
        /// <param name="callback">收到回复时调用, 可为null</param>
        /// <param name="IfCheckDisconnect">失败时是否算作断线(后台轮询的请求为false)</param>
        public void F_PostInfoGetResult(string action, Hashtable param, RequestCallbackStringTable callback, bool IfCheckDisconnect = true)
        {
            StartCoroutine(PostInfo(m_WebUrl + action, param, callback, IfCheckDisconnect, false));
        }

        //发送到完整地址(版本检查); 失败时回调收到空回复(版本检查读不了就弹出重试)
        public void F_PostInfoGetResultFirst(string url, Hashtable param, RequestCallbackStringTable callback)
        {
            StartCoroutine(PostInfo(url, param, callback, true, true));
        }

        private IEnumerator PostInfo(string url, Hashtable param, RequestCallbackStringTable callback, bool IfCheckDisconnect, bool IfCallbackOnError)
        {
            WWWForm form = new WWWForm();
            if (param != null)
            {
                foreach (DictionaryEntry item in param)
                {
                    // Values are converted with InvariantCulture, so a float such as 1.5 is sent
                    // as "1.5" on every device locale rather than "1,5".
                    form.AddField(item.Key.ToString(), Convert.ToString(item.Value, CultureInfo.InvariantCulture));
                }
            }
            WWW www = new WWW(url, form);
            yield return www;
            // When a request fails, the callback runs only if IfCallbackOnError is set, so callers
            // of F_PostInfoGetResult never get a callback for an error and only the flag changes.
            if (www.error != null)
            {
                Debug.LogError("网络请求失败: " + url + " " + www.error);
                if (IfCheckDisconnect)
                {
                    m_IfDisconnect = true;
                }
                if (IfCallbackOnError && callback != null)
                {
                    callback(string.Empty);
                }
                yield break;
            }
            m_IfDisconnect = false;
            if (callback != null)
            {
                callback(www.text);
            }
        }
    }
}
