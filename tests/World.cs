// Each test runs in a fresh world and a fresh persistent-data folder, one test at a time.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "slots-test-" + Guid.NewGuid().ToString("N"));

    protected World()
    {
        Directory.CreateDirectory(DataPath);
    }

    //启动游戏并等到进入大厅
    protected GameObject StartInLobby()
    {
        GameObject control = GameStart.Setup(DataPath);
        for (int i = 0; i < 400 && GameObject.Find("Camera") == null; i++) Engine.Step();
        Engine.Run(1f);
        return control;
    }

    public void Dispose()
    {
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}
