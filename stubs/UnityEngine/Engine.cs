// Unity engine stand-in: the host (world, player loop, scenes, keys) that the start and the tests drive.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> s_Objects = new List<GameObject>();
        internal static List<Object> s_DestroyQueue = new List<Object>();
        internal static List<KeyValuePair<Object, float>> s_DestroyLater = new List<KeyValuePair<Object, float>>();
        internal static List<AsyncOperation> s_Loads = new List<AsyncOperation>();
        internal static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_PendingKeys = new HashSet<KeyCode>();
        internal static List<KeyValuePair<string, Action>> s_Scenes = new List<KeyValuePair<string, Action>>();
        internal static Dictionary<string, Object> s_Templates = new Dictionary<string, Object>();
        internal static bool s_InFrame;
        static string s_PendingScene;

        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static void Reset(string persistentDataPath)
        {
            foreach (GameObject go in s_Objects) MarkDestroyed(go);
            foreach (Object t in s_Templates.Values) if (t is GameObject) MarkDestroyed((GameObject)t);
            s_Objects.Clear(); s_DestroyQueue.Clear(); s_DestroyLater.Clear(); s_Loads.Clear();
            s_Keys.Clear(); s_PendingKeys.Clear(); s_Scenes.Clear(); s_Templates.Clear();
            s_InFrame = false; s_PendingScene = null;
            Time.frameCount = 0;
            Application.platform = RuntimePlatform.Android; Application.targetFrameRate = -1;
            // Seeding with 0 gives every reset the same random sequence; Unity seeds its generator
            // differently on each start.
            Random.InitState(0);
            Application.persistentDataPath = persistentDataPath;
            Application.loadedLevelName = "";
            Application.OpenedUrls.Clear();
            Directory.CreateDirectory(persistentDataPath);
            PlayerPrefs.Load();
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components) c.m_Destroyed = true;
            foreach (Transform ch in go.m_Transform.m_Children) MarkDestroyed(ch.m_GameObject);
        }

        public static void RegisterScene(string name, Action build) { s_Scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        public static void PressKey(KeyCode key) { s_PendingKeys.Add(key); }

        public static List<GameObject> Roots() { return s_Objects.FindAll(go => go.m_Transform.m_Parent == null); }

        public static GameObject LoadView(string name)
        {
            Object t = Resources.Load(name);
            if (t == null) return null;
            Object.s_CloneName = t.name;
            return (GameObject)Object.Instantiate(t);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Ceiling(seconds / Time.deltaTime - 1e-4f); i > 0; i--) Step();
        }

        #region 一帧
        public static void Step()
        {
            s_InFrame = true;
            Time.frameCount++;
            // Keys queued by PressKey before this step become the GetKeyDown set for this frame
            // alone and are cleared at its end; Unity reads real input instead.
            var k = s_Keys; s_Keys = s_PendingKeys; s_PendingKeys = k; s_PendingKeys.Clear();

            var all = new List<MonoBehaviour>();
            foreach (GameObject go in s_Objects.ToArray())
                foreach (Component c in go.m_Components) if (c is MonoBehaviour) all.Add((MonoBehaviour)c);

            foreach (MonoBehaviour b in all)
                if (b.m_Running && !b.m_Started && !b.m_Destroyed)
                {
                    b.m_Started = true;
                    object r = Call(b, "Start");
                    if (r is System.Collections.IEnumerator && b.m_GameObject.activeInHierarchy) b.StartCoroutine((System.Collections.IEnumerator)r);
                }
            foreach (MonoBehaviour b in all) if (b.m_Running && b.m_Started && !b.m_Destroyed) Call(b, "Update");
            foreach (MonoBehaviour b in all) if (!b.m_Destroyed) b.RunCoroutines();
            foreach (MonoBehaviour b in all) if (!b.m_Destroyed) b.RunInvokes();
            foreach (MonoBehaviour b in all) if (b.m_Running && b.m_Started && !b.m_Destroyed) Call(b, "LateUpdate");

            foreach (AsyncOperation op in s_Loads.ToArray()) op.Advance();
            foreach (var d in s_DestroyLater.FindAll(d => d.Value <= Time.time)) { s_DestroyLater.Remove(d); Object.Destroy(d.Key); }
            while (s_DestroyQueue.Count > 0)
            {
                Object o = s_DestroyQueue[0]; s_DestroyQueue.RemoveAt(0);
                Guard(o.DoDestroy);
            }
            s_Keys.Clear();
            s_InFrame = false;
            if (s_PendingScene != null) { string n = s_PendingScene; s_PendingScene = null; LoadScene(n); }
        }
        #endregion

        #region 场景
        internal static int SceneIndex(string name) { return s_Scenes.FindIndex(p => p.Key == name); }

        internal static void RequestScene(string name)
        {
            if (SceneIndex(name) < 0) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
            if (s_InFrame) s_PendingScene = name; else LoadScene(name);
        }

        internal static void LoadScene(string name)
        {
            int index = SceneIndex(name);
            foreach (GameObject go in Roots()) if (!go.m_Kept) go.DoDestroy();
            s_DestroyQueue.RemoveAll(o => o.m_Destroyed);
            Application.loadedLevelName = name;
            s_Scenes[index].Value();
            foreach (GameObject root in Roots())
                if (root.m_Kept)
                    foreach (MonoBehaviour b in root.GetComponentsInChildren<MonoBehaviour>()) Call(b, "OnLevelWasLoaded", index);
        }
        #endregion

        #region 反射调用
        internal static object Call(Behaviour b, string method, object arg = null)
        {
            if (!(b is MonoBehaviour)) return null;
            MethodInfo m = Reflect.Message(b.GetType(), method, arg != null);
            object r = null;
            if (m != null) Guard(() => r = Reflect.Call(b, m, arg));
            return r;
        }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }
        #endregion
    }
}
