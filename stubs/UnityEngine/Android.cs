// Stand-in for Unity's Android bridge (AndroidJavaObject/AndroidJavaClass): there is no Java device here,
// so each call is logged, recorded in AndroidJavaObject.Calls and answers the type's default; the store answers
// a purchase unpaid, the next frame, through BuyItemInfo_CallBack on the object named when the billing was made.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public static List<string> Calls = new List<string>();
        protected string m_ClassName;
        object[] m_Args;

        /// <summary>
        /// Any class name is accepted and nothing is created; Unity throws when the Java class is
        /// missing.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; m_Args = args; }

        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args);
            //商店: 购买不付款(用户取消), 下一帧回复给创建时指定的对象
            if (methodName == "purchase")
            {
                GameObject receiver = GameObject.Find((string)m_Args[1]);
                receiver.GetComponent<MonoBehaviour>().StartCoroutine(Unpaid(receiver));
            }
        }
        public void CallStatic(string methodName, params object[] args) { Record(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { Record(methodName, args); return default(T); }

        static IEnumerator Unpaid(GameObject receiver)
        {
            yield return null;
            receiver.SendMessage("BuyItemInfo_CallBack", "{\"ret\":\"false\",\"desc\":\"\",\"sign\":\"\",\"msg\":\"cancelled\"}");
        }

        void Record(string methodName, object[] args)
        {
            string call = m_ClassName + "." + methodName + "(" + (args == null ? "null" : string.Join(", ", System.Array.ConvertAll(args, a => a == null ? "null" : a.ToString()))) + ")";
            Calls.Add(call);
            Debug.Log("[Android] " + call);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
