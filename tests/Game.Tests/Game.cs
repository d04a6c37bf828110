// Drives the real game the way host/ does: a fresh save folder, the server stand-in on a free
// loopback port, the "start" scene, then "main"; frames run until what a test waits for is there.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game : IDisposable
{
    static GameServer.Server server;
    public static string Url;
    public readonly string Data = Path.Combine(Path.GetTempPath(), "catgame-" + Guid.NewGuid().ToString("N"));

    // guide: keep the first-run guide; otherwise the save is put past it, as a player who did it.
    public Game(bool guide = false, bool enter = true)
    {
        if (server == null)
        {
            server = new GameServer.Server();
            Url = "http://127.0.0.1:" + server.Start(0) + "/";
        }
        Session.Paced = false;
        Session.Start(Data, Url);
        Until(() => DataManager.GetInstance().initsave && EngineLoop.Find("StartMenu/starting/Btn") != null);
        if (!guide)
        {
            Guide.GetInstance().setCurrentGuide(NormalGuideType.GuideOuther);
            Guide.GetInstance().setCurrentGuide(MagicGuideType.GuideOuther);
        }
        if (enter) Enter();
    }

    public void Enter()
    {
        Click("StartMenu/starting/Btn");
        Until(() => GameManager.application != null && EngineLoop.Find("GameApplication") != null && UIControl.GetInstance().transform != null);
        Wait(2);
    }

    public static DataManager Data_ { get { return DataManager.GetInstance(); } }
    public static Account Account { get { return DataManager.GetInstance().catsavedata.account; } }

    // Runs frames (real time given to the server's replies) until done() holds.
    public static void Until(Func<bool> done, double seconds = 30)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out");
            EngineLoop.Frame();
            Thread.Sleep(1);
        }
    }

    public static void Wait(float seconds) { Session.Wait(seconds); }

    public static void Click(string path)
    {
        Assert.Equal("", Session.Run("click " + path));
    }

    public static void Key(string name) { Assert.Equal("", Session.Run("key " + name)); }

    public static string Show(string path = "") { return Session.Run("show " + path); }

    public static GameObject Find(string path) { return EngineLoop.Find(path); }

    public static bool Active(string path)
    {
        GameObject g = EngineLoop.Find(path);
        return g != null && g.activeInHierarchy;
    }

    public void Dispose()
    {
        var errors = EngineLoop.Errors.ToArray();
        EngineLoop.Reset();
        try { Directory.Delete(Data, true); } catch (IOException) { }
        Assert.Empty(errors);
    }
}
