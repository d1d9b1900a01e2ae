using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, on a save folder of its own, and plays lines of input.
/// The engine is one per process, so tests run one at a time.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string data = Path.Combine(Path.GetTempPath(), "runner-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(data);
        Application.persistentDataPath = data;
        Load();
    }

    /// <summary>
    /// The engine reset destroys the last test's objects, but the game's static events keep their
    /// handlers (a new process starts them empty): those of destroyed objects and of the game's plain
    /// objects (the cloud save that each start makes) are dropped before the start. The start's
    /// loader scene runs until it has loaded the main scene.
    /// </summary>
    protected static void Load()
    {
        PlayerLoop.Reset();
        foreach (Type t in typeof(StatsManager).Assembly.GetTypes().Concat(typeof(GameObject).Assembly.GetTypes()))
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!t.ContainsGenericParameters && typeof(Delegate).IsAssignableFrom(f.FieldType) && f.GetValue(null) != null)
                {
                    var d = (Delegate)f.GetValue(null);
                    foreach (Delegate h in d.GetInvocationList())
                        if (h.Target is UnityEngine.Object o ? !o : h.Target != null && h.Target.GetType().Assembly == typeof(StatsManager).Assembly)
                            d = Delegate.Remove(d, h);
                    f.SetValue(null, d);
                }
        Program.Start();
        for (int i = 0; i < 100 && !GameStateManager.Instance; i++) Program.Frames(1);
    }

    protected static void Play(params string[] lines)
    {
        foreach (string line in lines) Program.RunLine(line);
    }

    /// <summary>What the game logs while act runs.</summary>
    protected static string Log(Action act)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { act(); } finally { Console.SetOut(console); }
        return log.ToString();
    }

    protected static State State { get { return GameStateManager.Instance.State; } }

    /// <summary>Quits as the player would and starts the game again on the same save.</summary>
    protected void Restart()
    {
        PlayerLoop.Quit();
        Load();
    }

    public void Dispose()
    {
        PlayerLoop.Reset();
        GameServer.Stop();
        Directory.Delete(data, true);
    }
}
