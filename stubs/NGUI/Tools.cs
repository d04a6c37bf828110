// Stand-in for NGUI (Tasharen UI toolkit): EventDelegate, NGUITools, NGUIDebug
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback callback;

    public EventDelegate(Callback call) { callback = call; }

    public void Execute() { if (callback != null) callback(); }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        var del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate del in list.ToArray()) del.Execute();
    }
}

public static class NGUITools
{
    // The first T on the object or above it; null where there is none.
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go == null ? null : go.GetComponentInParent<T>();
    }
}

public static class NGUIDebug
{
    public static void Log(params object[] objs) { Debug.Log(string.Join(", ", objs)); }
}
