// Stand-in for Unity's Android bridge (AndroidJavaObject/AndroidJavaClass): there is no Java device here,
// so each call is logged, recorded in AndroidJavaObject.Calls and answers the type's default (a purchase never completes).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public static List<string> Calls = new List<string>();
        protected string m_ClassName;

        public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }

        public void Call(string methodName, params object[] args) { Record(methodName, args); }
        public void CallStatic(string methodName, params object[] args) { Record(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { Record(methodName, args); return default(T); }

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
