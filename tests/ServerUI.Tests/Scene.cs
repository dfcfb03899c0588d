using System;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets the example's scene, connected to its own judge server stand-in.
/// </summary>
public abstract class Scene : IDisposable
{
    protected readonly JudgeServer server;

    protected Scene(params (byte, byte)[] armors)
    {
        EngineLoop.Reset();
        server = new JudgeServer(0, new System.Collections.Generic.List<(byte, byte)>(armors));
        Host.Start("localhost", server.Port);
    }

    public void Dispose()
    {
        server.Dispose();
        EngineLoop.Reset();
    }

    protected static App app => App.Instance;

    protected static string Text(string path) => GameObject.Find(path).GetComponent<TMP_Text>().text;

    /// <summary>
    /// Orders go out in order on one connection, so when a marker sent now is the next order to
    /// arrive, nothing was sent before it.
    /// </summary>
    protected void AssertNothingSent()
    {
        Utility.JudgeSendGMOrder("-marker");
        Assert.Equal("-marker", server.NextOrder());
    }
}
