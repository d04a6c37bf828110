// Drives the real game the way host/ does: a fresh save folder, the server stand-in on a free
// loopback port, the "start" scene, then "main"; frames run until what a test waits for is there.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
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
        FirstRun.Restore();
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

// The game keeps its panels, flags and singletons in statics, as one Unity run does; a test's game
// starts from them as they were before any game ran in this process (taken when the module loads).
static class FirstRun
{
    static readonly List<KeyValuePair<FieldInfo, object>> first = new List<KeyValuePair<FieldInfo, object>>();

    [ModuleInitializer]
    internal static void Take()
    {
        foreach (Type t in typeof(DataManager).Assembly.GetTypes())
        {
            if (t.ContainsGenericParameters) continue;
            RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) first.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
        }
    }

    public static void Restore()
    {
        foreach (var field in first) field.Key.SetValue(null, Copy(field.Value));
    }

    // Values as new as the static initializer made them: a singleton or a collection is made anew.
    static object Copy(object v)
    {
        if (v == null || v is string || v.GetType().IsValueType) return v;
        if (v is Array a) return a.Clone();
        if (v is IEnumerable) return Activator.CreateInstance(v.GetType(), v);
        return Activator.CreateInstance(v.GetType(), true);
    }
}
