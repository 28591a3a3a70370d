// Unity engine stand-in: Component, Behaviour and Transform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { Alive(); return m_GameObject; } }
        public Transform transform { get { Alive(); return m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }

        public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }

        internal override void DoDestroy()
        {
            if (m_Destroyed) return;
            // Destroying a Transform here destroys its whole GameObject, while Unity refuses and
            // logs an error telling you to destroy the GameObject instead.
            if (this is Transform && !m_GameObject.m_Destroyed) { m_GameObject.DoDestroy(); return; }
            if (this is Behaviour) ((Behaviour)this).Shutdown();
            m_Destroyed = true;
            if (!m_GameObject.m_Destroyed) m_GameObject.m_Components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool m_Awoken, m_Running, m_Started;

        public bool enabled
        {
            get { return m_Enabled; }
            set { if (m_Enabled == value) return; m_Enabled = value; Refresh(); }
        }

        internal virtual void Refresh()
        {
            if (m_Destroyed) return;
            bool act = m_GameObject.activeInHierarchy;
            if (act && !m_Awoken) { m_Awoken = true; Engine.Call(this, "Awake"); if (m_Destroyed) return; act = m_GameObject.activeInHierarchy; }
            if (!act && this is MonoBehaviour) ((MonoBehaviour)this).StopAllCoroutines();
            bool run = act && m_Enabled;
            if (run == m_Running) return;
            m_Running = run;
            Engine.Call(this, run ? "OnEnable" : "OnDisable");
        }

        internal void Shutdown()
        {
            if (m_Running) { m_Running = false; Engine.Call(this, "OnDisable"); }
            if (this is MonoBehaviour) ((MonoBehaviour)this).StopAll();
            if (m_Awoken) Engine.Call(this, "OnDestroy");
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition, m_LocalScale = Vector3.one;
        internal Quaternion m_LocalRotation = Quaternion.identity;

        #region 层级
        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            gameObject.RefreshTree();
        }
        static float Div(float a, float b) { return b == 0 ? a : a / b; }
        public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount { get { return m_Children.Count; } }
        public Transform GetChild(int index) { return m_Children[index]; }
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform ch in t.m_Children) if (ch.name == part) { next = ch; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }
        public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }
        #endregion

        #region 位置
        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }
        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : m_Parent.rotation.inverse * value; }
        }
        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }
        /// <summary>
        /// Adds the rotated, lossy-scaled offset to position; this matches Unity's full
        /// local-to-world matrix only when no non-uniform scale sits above a rotation, where
        /// Unity's result can skew.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = rotation.inverse * (p - position), s = lossyScale;
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }
        #endregion
    }
}
