using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty engine, with its own folder for saved data.
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter mOutput = new StringWriter();
    protected readonly Host mHost;
    readonly string mDataPath = Path.Combine(Path.GetTempPath(), "rcat-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("RCAT_DATA_PATH", mDataPath);
        Application.echoLog = false;
        mHost = new Host(mOutput);
    }

    public virtual void Dispose()
    {
        EngineLoop.Reset();
        Environment.SetEnvironmentVariable("RCAT_DATA_PATH", null);
        if (Directory.Exists(mDataPath)) Directory.Delete(mDataPath, true);
    }
}
