// Unity engine stand-in: view files (prefabs in their plainest form) built into template GameObjects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    internal static class Views
    {
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        internal static Object Template(string path)
        {
            Object t;
            if (Engine.s_Templates.TryGetValue(path, out t)) return t;
            string file = Path.Combine(Engine.ResourcesPath, path + ".txt");
            t = File.Exists(file) ? Build(path, File.ReadAllLines(file)) : null;
            Engine.s_Templates[path] = t;
            return t;
        }

        #region 解析
        static GameObject Build(string path, string[] lines)
        {
            var root = new GameObject(Path.GetFileName(path), false);
            var sets = new List<string>();
            foreach (string raw in lines)
            {
                string line = Regex.Replace(raw, @"(^|\s+)#.*$", "").Trim();
                if (line == "") continue;
                if (line.StartsWith("name ")) { root.name = line.Substring(5).Trim(); continue; }
                int eq = line.IndexOf('='), colon = line.IndexOf(':');
                if (eq > 0 && (colon < 0 || colon > eq)) { sets.Add(line); continue; }
                if (colon < 0) { Debug.LogError("View " + path + ": bad line: " + raw); continue; }
                string p = line.Substring(0, colon).Trim();
                bool inactive = p.StartsWith("!");
                GameObject go = Node(root, inactive ? p.Substring(1) : p);
                if (inactive) go.m_ActiveSelf = false;
                foreach (string tn in line.Substring(colon + 1).Split(','))
                {
                    string n = tn.Trim();
                    if (n == "-" || n == "") continue;
                    Type type = FindType(n);
                    // A type listed twice for one object is attached once; a Unity prefab object
                    // can hold several components of most types.
                    if (type == null) Debug.LogError("View " + path + ": no component type " + n);
                    else if (go.GetComponent(type) == null) go.Attach((Component)Activator.CreateInstance(type, true));
                }
            }
            foreach (string line in sets)
            {
                int eq = line.IndexOf('=');
                string lhs = line.Substring(0, eq).Trim(), value = line.Substring(eq + 1).Trim();
                int m = lhs.LastIndexOf('.'), t = m > 0 ? lhs.LastIndexOf('.', m - 1) : -1;
                if (t < 0) { Debug.LogError("View " + path + ": bad line: " + line); continue; }
                string p = lhs.Substring(0, t), typeName = lhs.Substring(t + 1, m - t - 1), member = lhs.Substring(m + 1);
                GameObject go = Node(root, p);
                Type ct = FindType(typeName);
                object target = typeName == "GameObject" ? go : ct == null ? null : (object)go.GetComponent(ct);
                if (target == null) { Debug.LogError("View " + path + ": no " + typeName + " at '" + p + "'"); continue; }
                MemberInfo mi = Member(target.GetType(), member);
                if (mi == null) { Debug.LogError("View " + path + ": no member " + typeName + "." + member); continue; }
                if (mi is FieldInfo) ((FieldInfo)mi).SetValue(target, Parse(root, go, member, ((FieldInfo)mi).FieldType, value));
                else ((PropertyInfo)mi).SetValue(target, Parse(root, go, member, ((PropertyInfo)mi).PropertyType, value));
            }
            Fill(root);
            return root;
        }

        // 路径下的物体（没有就建）; "" 或 "." 是根
        static GameObject Node(GameObject root, string path)
        {
            path = path.Trim();
            if (path == "" || path == ".") return root;
            Transform t = root.transform;
            foreach (string part in path.Split('/'))
            {
                Transform next = t.Find(part);
                if (next == null)
                {
                    next = new GameObject(part, false).transform;
                    next.m_Parent = t; t.m_Children.Add(next);
                }
                t = next;
            }
            return t.gameObject;
        }

        static object Parse(GameObject root, GameObject owner, string member, Type type, string v)
        {
            if (v.StartsWith("@")) return Ref(Node(root, v.Substring(1)), type);
            if (v.StartsWith("<") && v.EndsWith(">"))
            {
                Object t = Template(v.Substring(1, v.Length - 2));
                if (t == null) Debug.LogError("No view " + v);
                return t == null ? null : Ref((GameObject)t, type);
            }
            Type elem = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (elem != null && v.StartsWith("[") && v.EndsWith("]"))
            {
                string inner = v.Substring(1, v.Length - 2).Trim();
                var items = new List<object>();
                int n;
                if (int.TryParse(inner, out n) && typeof(Object).IsAssignableFrom(elem))
                    for (int i = 0; i < n; i++) items.Add(Placeholder(owner, member + i, elem));
                else if (inner != "")
                    foreach (string s in Split(inner)) items.Add(Parse(root, owner, member, elem, s));
                return MakeList(type, elem, items);
            }
            if (v.StartsWith("(") && v.EndsWith(")"))
            {
                float[] f = v.Substring(1, v.Length - 2).Split(',').Select(s => float.Parse(s.Trim(), CultureInfo.InvariantCulture)).ToArray();
                float Get(int i, float d) => i < f.Length ? f[i] : d;
                if (type == typeof(Color)) return new Color(f[0], f[1], f[2], Get(3, 1));
                if (type == typeof(Quaternion)) return Quaternion.Euler(f[0], f[1], Get(2, 0));
                return new Vector3(f[0], f[1], Get(2, 0));
            }
            if (type == typeof(string))
            {
                if (v.Length >= 2 && v.StartsWith("\"") && v.EndsWith("\"")) v = v.Substring(1, v.Length - 2);
                return v.Replace("\\n", "\n");
            }
            if (type.IsEnum) return Enum.Parse(type, v);
            return Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
        }

        static IEnumerable<string> Split(string s)
        {
            int depth = 0, start = 0;
            for (int i = 0; i <= s.Length; i++)
            {
                if (i == s.Length || s[i] == ',' && depth == 0) { yield return s.Substring(start, i - start).Trim(); start = i + 1; }
                else if (s[i] == '(') depth++;
                else if (s[i] == ')') depth--;
            }
        }

        static object MakeList(Type type, Type elem, List<object> items)
        {
            if (type.IsArray)
            {
                Array a = Array.CreateInstance(elem, items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                return a;
            }
            IList l = (IList)Activator.CreateInstance(type);
            foreach (object o in items) l.Add(o);
            return l;
        }

        // 引用：物体本身、Transform，或该类型的组件（没有就加上）
        static object Ref(GameObject go, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object)) return go;
            if (!typeof(Component).IsAssignableFrom(type)) { Debug.LogError("Cannot point a " + type.Name + " at an object"); return null; }
            return go.GetComponent(type) ?? go.Attach((Component)Activator.CreateInstance(type, true));
        }
        #endregion

        #region 占位
        static object Placeholder(GameObject owner, string name, Type type)
        {
            if (typeof(GameObject) == type || typeof(Component).IsAssignableFrom(type)) return Ref(Node(owner, name), type);
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        static bool Blankable(Type t)
        {
            if (t == typeof(GameObject) || t == typeof(Transform)) return true;
            if (typeof(Component).IsAssignableFrom(t)) return t.Assembly == typeof(Object).Assembly && !t.IsAbstract;
            return typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Object);
        }

        // 空着的公有字段：引擎/NGUI 类型给空白占位，数组和 List 给空，字符串给 ""
        static void Fill(GameObject root)
        {
            foreach (Component c in root.GetComponentsInChildren<Component>(true))
            {
                if (c.GetType().Assembly == typeof(Object).Assembly) continue;
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    object v = f.GetValue(c);
                    // Unity's serializer likewise turns a null string, array or List into an empty
                    // one, but leaves an unset object reference null, where this fills in a blank
                    // placeholder.
                    if (v != null && !(v is Object && !(Object)v)) continue;
                    Type t = f.FieldType;
                    if (t == typeof(string)) f.SetValue(c, "");
                    else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
                    else if (Blankable(t)) f.SetValue(c, Placeholder(c.gameObject, f.Name, t));
                }
            }
        }
        #endregion

        #region 反射
        // 字段或可写属性（含私有、基类的）
        static MemberInfo Member(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Inst | BindingFlags.DeclaredOnly);
                if (f != null) return f;
                PropertyInfo p = t.GetProperty(name, Inst | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite) return p;
            }
            return null;
        }

        internal static Type FindType(string name)
        {
            Type found;
            if (s_Types.TryGetValue(name, out found)) return found;
            return s_Types[name] = Search(name);
        }

        static Type Search(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                foreach (Type t in types)
                    if ((t.Name == name || (t.FullName ?? "").Replace('+', '.') == name) && typeof(Component).IsAssignableFrom(t)) return t;
            }
            return null;
        }
        #endregion
    }
}
