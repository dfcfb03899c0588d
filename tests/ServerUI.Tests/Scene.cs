using System;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets the example's scene, connected to its own judge server stand-in. A check list
/// given here is written to a fresh StreamingAssets folder that the scene loads.
/// </summary>
public abstract class Scene : IDisposable
{
    protected readonly JudgeServer server;
    protected readonly StringWriter log = new StringWriter();
    private readonly TextWriter console = Console.Out;

    protected Scene(string checkList = null, params (byte, byte)[] armors)
    {
        EngineLoop.Reset();
        Console.SetOut(log);
        if (checkList != null)
        {
            Application.streamingAssetsPath = Directory.CreateTempSubdirectory().FullName;
            Directory.CreateDirectory(Path.Combine(Application.streamingAssetsPath, "Config"));
            File.WriteAllText(CheckListFile, checkList);
        }
        server = new JudgeServer(0, new List<(byte, byte)>(armors));
        Host.Start("localhost", server.Port);
    }

    public void Dispose()
    {
        server.Dispose();
        EngineLoop.Reset();
        Console.SetOut(console);
        Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    }

    protected static App app => App.Instance;

    protected static string CheckListFile => Path.Combine(Application.streamingAssetsPath, "Config/CheckList.txt");

    protected static GameObject Find(string path) => GameObject.Find(path);

    protected static string Text(string path) => Find(path).GetComponent<TMP_Text>().text;

    /// <summary>
    /// Each click then the order it should send.
    /// </summary>
    protected void AssertOrders(string root, params string[] clicksAndOrders)
    {
        for (int i = 0; i < clicksAndOrders.Length; i += 2)
        {
            Host.Click(root + clicksAndOrders[i]);
            Assert.Equal(clicksAndOrders[i + 1], server.NextOrder());
        }
    }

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
