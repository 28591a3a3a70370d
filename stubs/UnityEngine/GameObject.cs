// Unity engine stand-in: GameObject (activation, components, Find, SendMessage).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_Live;   // in the scene (false for prefab templates)
        internal bool m_Kept;   // DontDestroyOnLoad
        internal Transform m_Transform;

        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool live)
        {
            this.name = name;
            m_Transform = (Transform)Attach(new Transform());
            if (live) { m_Live = true; Engine.s_Objects.Add(this); }
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { Alive(); return m_Transform; } }

        #region 激活
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get { return m_Live && !m_Destroyed && m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            Alive();
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            RefreshTree();
        }

        // 按 Unity 顺序调 Awake / OnEnable / OnDisable
        internal void RefreshTree()
        {
            foreach (Component c in m_Components.ToArray())
                if (c is Behaviour) ((Behaviour)c).Refresh();
            foreach (Transform ch in m_Transform.m_Children.ToArray()) ch.gameObject.RefreshTree();
        }
        #endregion

        #region 组件
        internal Component Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Alive();
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            if (c is Behaviour) ((Behaviour)c).Refresh();
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            Alive();
            foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() { var l = new List<T>(); Collect(l, false, true); return l.ToArray(); }
        public T GetComponentInChildren<T>()
        {
            var l = new List<T>(); if (ActiveChain()) Collect(l, true, false);
            return l.Count > 0 ? l[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>(); if (includeInactive || ActiveChain()) Collect(l, true, includeInactive); return l.ToArray();
        }
        // 模板（不在场景里）也算：只看 activeSelf 链
        bool ActiveChain() { return m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.ActiveChain()); }

        internal void Collect<T>(List<T> list, bool deep, bool includeInactive)
        {
            if (deep && !includeInactive && !m_ActiveSelf) return;
            foreach (Component c in m_Components) if (!c.m_Destroyed && c is T) list.Add((T)(object)c);
            if (deep) foreach (Transform ch in m_Transform.m_Children) ch.gameObject.Collect(list, true, includeInactive);
        }
        #endregion

        #region 查找
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.s_Objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                Transform t = go.transform; int i = parts.Length - 1;
                while (i >= 0 && t != null && t.name == parts[i]) { t = t.parent; i--; }
                if (i < 0 && (!name.StartsWith("/") || t == null)) return go;
            }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined just gives null here, unlike Unity, which throws a
            // UnityException for an undefined tag.
            foreach (GameObject go in Engine.s_Objects) if (go.activeInHierarchy && go.tag == tag) return go;
            return null;
        }
        #endregion

        #region 消息
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
        }

        internal bool Deliver(string methodName, object value)
        {
            if (!activeInHierarchy) return false;
            bool got = false;
            foreach (Component c in m_Components.ToArray())
            {
                if (c.m_Destroyed || !(c is MonoBehaviour)) continue;
                MethodInfo m = Reflect.Message(c.GetType(), methodName, value != null);
                if (m == null) continue;
                got = true;
                object r = null;
                Engine.Guard(() => r = Reflect.Call(c, m, value));   // 和 Unity 一样：接收方的异常只记日志
                if (r is IEnumerator) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
            }
            return got;
        }
        #endregion

        internal override void DoDestroy()
        {
            if (m_Destroyed) return;
            foreach (Transform ch in m_Transform.m_Children.ToArray()) ch.gameObject.DoDestroy();
            for (int i = m_Components.Count - 1; i > 0; i--) m_Components[i].DoDestroy();
            m_Destroyed = m_Transform.m_Destroyed = true;
            Transform p = m_Transform.m_Parent;
            if (p != null) p.m_Children.Remove(m_Transform);
            Engine.s_Objects.Remove(this);
        }
    }

    static class Reflect
    {
        static Dictionary<string, MethodInfo> s_Cache = new Dictionary<string, MethodInfo>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // 同名重载时，有参数就先找带一个参数的
        public static MethodInfo Message(Type type, string name, bool withArg = false)
        {
            string key = type.AssemblyQualifiedName + ":" + name + withArg;
            MethodInfo m, any = null;
            if (s_Cache.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(All))
                {
                    int n = mi.GetParameters().Length;
                    if (mi.Name != name || n > 1 || mi.IsGenericMethodDefinition) continue;
                    if (n == (withArg ? 1 : 0)) { m = mi; break; }
                    if (any == null) any = mi;
                }
            return s_Cache[key] = m ?? any;
        }

        public static object Call(object target, MethodInfo m, object value)
        {
            ParameterInfo[] ps = m.GetParameters();
            // A one-parameter receiver sent no value gets null or its type's default (0 for an
            // int); Unity refuses that call and logs that the function requires a parameter.
            object[] args = ps.Length == 0 ? null : new object[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); return null; }
        }
    }
}
