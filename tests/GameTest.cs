using System;
using System.IO;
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
        PlayerLoop.Reset();
        Scene.Load();
    }

    protected static void Play(params string[] lines)
    {
        foreach (string line in lines) Program.RunLine(line);
    }

    protected static State State { get { return GameStateManager.Instance.State; } }

    /// <summary>Quits as the player would and starts the game again on the same save.</summary>
    protected void Restart()
    {
        PlayerLoop.Quit();
        PlayerLoop.Reset();
        Scene.Load();
    }

    public void Dispose()
    {
        PlayerLoop.Reset();
        Directory.Delete(data, true);
    }
}
