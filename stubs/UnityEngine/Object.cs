// Unity engine stand-in: UnityEngine.Object (fake null, Destroy, Instantiate, DontDestroyOnLoad).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;
        string m_Name = "";

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return m_Destroyed ? "null" : name + " (" + GetType().Name + ")"; }
        internal void Alive()
        {
            if (m_Destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
        }

        #region Destroy
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj) && !Engine.s_DestroyQueue.Contains(obj)) Engine.s_DestroyQueue.Add(obj);
        }
        // t 秒后销毁
        public static void Destroy(Object obj, float t)
        {
            if (t <= 0f) Destroy(obj); else Engine.s_DestroyLater.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }
        internal virtual void DoDestroy() { m_Destroyed = true; }

        /// <summary>
        /// A GameObject or Component anywhere in a hierarchy marks its root as kept, unlike Unity,
        /// which keeps only root objects and warns otherwise. An asset, which has no GameObject, is
        /// ignored.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
            if (go != null) go.transform.root.gameObject.m_Kept = true;
        }
        #endregion

        #region Instantiate
        public static Object Instantiate(Object original) { return Clone(original); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original); }

        internal static string s_CloneName;

        static Object Clone(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (src == null)
            {
                Object asset = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, asset, new Dictionary<Object, Object>(), true);
                asset.name = original.name + "(Clone)";
                return asset;
            }
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<GameObject, GameObject>>();
            GameObject copy = CopyTree(src, null, map, pairs);
            copy.name = s_CloneName ?? src.name + "(Clone)";
            s_CloneName = null;
            foreach (var p in pairs)
                for (int i = 0; i < p.Key.m_Components.Count; i++)
                    CopyFields(p.Key.m_Components[i], p.Value.m_Components[i], map, false);
            copy.transform.position = src.transform.position;
            copy.transform.rotation = src.transform.rotation;
            foreach (var p in pairs) p.Value.m_Live = true;
            foreach (var p in pairs) Engine.s_Objects.Add(p.Value);
            copy.RefreshTree();
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<GameObject, GameObject>> pairs)
        {
            var go = new GameObject(src.name, false);
            go.tag = src.tag; go.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = go;
            pairs.Add(new KeyValuePair<GameObject, GameObject>(src, go));
            map[src.transform] = go.transform;
            for (int i = 1; i < src.m_Components.Count; i++)
            {
                Component c = src.m_Components[i];
                Component nc = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                if (c is Behaviour) ((Behaviour)nc).m_Enabled = ((Behaviour)c).m_Enabled;
                map[c] = nc;
            }
            Transform t = go.transform, st = src.transform;
            t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
            if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
            foreach (Transform ch in st.m_Children) CopyTree(ch.gameObject, t, map, pairs);
            return go;
        }

        internal static bool IsEngineField(FieldInfo f)
        {
            Type d = f.DeclaringType;
            return d == typeof(Object) || d == typeof(Component) || d == typeof(Behaviour) || d == typeof(MonoBehaviour) || d == typeof(Transform) || d == typeof(GameObject);
        }

        // Unity copies serialized fields; the stand-ins' own components (NGUI, engine) keep all their state.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map, bool all)
        {
            bool stubType = from.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsEngineField(f) && !all) continue;
                    // Fields of types from outside the stub assembly are copied only if they are
                    // public and their types pass Serialized. Unity also copies private fields
                    // marked SerializeField.
                    if (!all && !stubType && (!f.IsPublic || f.IsDefined(typeof(NonSerializedAttribute)) || !Serialized(f.FieldType))) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }

        static bool Serialized(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Serialized(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
            // A class from outside the stub assembly that is not an Object fails this check, so
            // the clone keeps that field's default. Unity copies Serializable classes by value.
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType && t.Assembly == typeof(Object).Assembly;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            Object o = v as Object;
            if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            Array arr = v as Array;
            if (arr != null)
            {
                Array c = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) c.SetValue(CopyValue(arr.GetValue(i), map), i);
                return c;
            }
            Type t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList c = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) c.Add(CopyValue(e, map));
                return c;
            }
            return v;
        }
        #endregion
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
}
