using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the example host as a player would, in a fresh save folder, and keeps what it prints.
/// </summary>
public sealed class TestHost : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    public readonly Host host = new Host();
    public readonly string saveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    public TestHost(string scene = "Splash", bool freshSave = true)
    {
        if (freshSave) Environment.SetEnvironmentVariable("GAME_SAVE_DIR", saveDir);
        Console.SetOut(output);
        host.Start(scene);
    }

    /// <summary>Runs typed commands and returns what they printed.</summary>
    public string Run(params string[] commands)
    {
        int start = output.GetStringBuilder().Length;
        foreach (var line in commands) host.Execute(line);
        return output.ToString().Substring(start);
    }

    public string Output { get { return output.ToString(); } }

    public static T Find<T>() where T : Component
    {
        foreach (var go in Engine.sceneObjects)
        {
            var c = go.GetComponent<T>();
            if (c) return c;
        }
        return null;
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }
}
