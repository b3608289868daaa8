using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the engine stand-in afresh with its own data folder, and ends as the SUMATORI release.</summary>
public abstract class HostTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected HostTest()
    {
        Host.Reset(DataPath);
    }

    public virtual void Dispose()
    {
        C.kPROJECT = C.PROJECT.SUMATORI;
        C.isDEBUGMODE = false;
        C.IsTestDoubtsTracking = false;
        Host.Reset(Path.Combine(Path.GetTempPath(), "game-tests", "idle"));
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}
