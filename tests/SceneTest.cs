/*
 * Base for scene tests that gives each test a fresh start: the constructor clears the static state
 * an earlier scene leaves behind and subscribes to Unity's log, and Dispose unsubscribes. Parallel
 * runs are off for the assembly because every test shares these statics.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Resets what outlives a scene (the static events and counters) and gathers the log lines.
/// </summary>
public abstract class SceneTest : System.IDisposable
{
    protected readonly List<string> logs = new List<string>();

    protected SceneTest()
    {
        // Nulling every non-public static delegate field drops handlers left by earlier scenes, so
        // events reach only the current one.
        foreach (var f in typeof(EventsManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            if (typeof(System.Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
        EventsManager.feverEnabled = false;
        MissileManager.missileTotal = 0;
        Features.maxMissileCollision = 0;
        WWW.offline = false;
        WWW.requests.Clear();
        Application.logMessageReceived += Log;
    }

    private void Log(string condition, string stackTrace, LogType type) => logs.Add(condition);

    public void Dispose() => Application.logMessageReceived -= Log;
}
