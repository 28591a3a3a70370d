// Each test runs in a fresh world and a fresh persistent-data folder, one test at a time.
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "slots-test-" + Guid.NewGuid().ToString("N"));

    protected World()
    {
        Directory.CreateDirectory(DataPath);
    }

    public void Dispose()
    {
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}
