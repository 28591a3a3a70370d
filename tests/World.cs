// Each test runs in a fresh world and a fresh persistent-data folder, one test at a time.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Test base class that gives each instance its own temporary data folder, created in the
/// constructor and deleted in Dispose, and offers helpers that start the game, play the tutorial,
/// or fake a return from background, each by stepping the engine.
/// </summary>
public abstract class World : IDisposable
{
    /// <summary>
    /// A random GUID in "N" form keeps the folders of separate tests apart.
    /// </summary>
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "slots-test-" + Guid.NewGuid().ToString("N"));

    protected World()
    {
        Directory.CreateDirectory(DataPath);
        // Recorded Java calls are cleared so a test sees only the calls it makes itself.
        AndroidJavaObject.Calls.Clear();
    }

    //启动游戏并等到进入大厅
    protected GameObject StartInLobby()
    {
        GameObject control = GameStart.Setup(DataPath);
        // Steps at most 400 frames until "Camera" exists, then runs one more second.
        for (int i = 0; i < 400 && GameObject.Find("Camera") == null; i++) Engine.Step();
        Engine.Run(1f);
        return control;
    }

    //新玩家在让客户端做新手引导的服务器(tutorial/)上进关卡做完引导
    protected void Tutorial()
    {
        GameStart.Setup(DataPath, "tutorial/");
        Engine.Run(8f);
        GameStart.Command("close");   //欢迎弹窗(空白)
        GameStart.Command("enter LuckySevens");
        Engine.Run(8f);
        GameStart.Command("click Console OnClickSpin");
        GameStart.Command("click Console OnClickedSpinRelease");
        Engine.Run(8f);
    }

    //做完引导后再次启动进入大厅
    protected GameObject StartTutored()
    {
        // Both starts use the same DataPath, so the second start reuses the folder the tutorial
        // run wrote to.
        Tutorial();
        return StartInLobby();
    }

    //设备把游戏放在后台91秒又回来: 大厅再检查版本和要弹的窗
    protected static void BackAfter91s()
    {
        // Sets the private field on the phone helper to 91 seconds ago, then runs 0.15 seconds.
        typeof(PhoneHelper).GetField("m_TimeOutReloadGo", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ViewBase.m_ControlMgr.m_PhoneHelper, DateTime.Now.AddSeconds(-91));
        Engine.Run(0.15f);
    }

    public void Dispose()
    {
        // Only an IOException is swallowed, so a locked file does not fail the test.
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}
