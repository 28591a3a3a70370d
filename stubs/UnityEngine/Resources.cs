// Unity engine stand-in: Resources.Load (prefabs are view files, see Views.cs; text files are TextAssets).
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return Views.Template(path); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            if (type == typeof(TextAsset)) return TextAsset.Load(path);
            Object o = Load(path);
            GameObject go = o as GameObject;
            if (go == null || type == typeof(GameObject) || type == typeof(Object)) return type.IsInstanceOfType(o) ? o : null;
            return go.GetComponent(type);
        }
        /// <summary>
        /// This does nothing here, unlike Unity, which frees unreferenced assets and returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; private set; }
        public string text { get { return new StreamReader(new MemoryStream(bytes), Encoding.UTF8).ReadToEnd(); } }

        // Resources 下同名的 .txt/.xml/.json/.bytes 等文件
        internal static TextAsset Load(string path)
        {
            string full = Path.Combine(Engine.ResourcesPath, path), dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
                if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full))
                    return new TextAsset { name = Path.GetFileName(full), bytes = File.ReadAllBytes(f) };
            return null;
        }
    }
}
