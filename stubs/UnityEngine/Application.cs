// Unity engine stand-in: Application, AsyncOperation, Time, Screen, Input, Handheld.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, Android = 11 }

    public static class Application
    {
        public static string persistentDataPath = "";
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static int targetFrameRate = -1;
        public static string loadedLevelName { get; internal set; } = "";
        public static readonly List<string> OpenedUrls = new List<string>();

        public static void OpenURL(string url)
        {
            Console.Error.WriteLine("[OpenURL] " + url);
            OpenedUrls.Add(url);
        }

        public static void LoadLevel(string name) { Engine.RequestScene(name); }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation(name);
            if (Engine.SceneIndex(name) < 0) { Engine.RequestScene(name); return op; }
            Engine.s_Loads.Add(op);
            return op;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        string m_Scene;
        public bool isDone { get; private set; }
        public float progress { get; private set; }
        public bool allowSceneActivation = true;

        internal AsyncOperation(string scene) { m_Scene = scene; }

        // 每帧进度加 0.1，到 0.9 等 allowSceneActivation
        internal void Advance()
        {
            if (progress < 0.9f) { progress = Math.Min(0.9f, progress + 0.1f); return; }
            if (!allowSceneActivation) return;
            Engine.s_Loads.Remove(this);
            Engine.LoadScene(m_Scene);
            progress = 1; isDone = true;
        }
    }

    public static class Time
    {
        public static float time { get { return (float)(frameCount * 0.05); } }
        public static int frameCount { get; internal set; }
        /// <summary>
        /// Each Engine.Step is a fixed 0.05 s, so time is frameCount × 0.05 (20 frames → 1 s);
        /// Unity measures real frame time.
        /// </summary>
        public static float deltaTime { get { return 0.05f; } }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public enum KeyCode { None = 0, Escape = 27, Home = 278 }

    public static class Input
    {
        /// <summary>
        /// True only during the Engine.Step after Engine.PressKey queued the key; no device is
        /// read, unlike Unity.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return Engine.s_Keys.Contains(key); }
    }

    public static class Handheld
    {
        public static void Vibrate() { Console.Error.WriteLine("[Handheld.Vibrate]"); }
    }
}
