using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the host's scenes with the typed commands a player would give.
/// </summary>
public abstract class Play
{
    // Screen points of the keypad keys 1 to 4 from the start's view.
    protected static readonly string[] Keys = { "680 353", "867 353", "1053 353", "1240 353" };

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines) Commands.Run(line);
    }

    protected static void Tap(string path) => Run("press " + path, "wait 0.1", "release " + path, "wait 0.1");

    // 100 px of mouse turn 10 degrees once the view has settled.
    protected static void Turn(int steps, int dx = 100, int dy = 0)
    {
        for (int i = 0; i < steps; i++) Run($"move <Mouse>/delta {dx} {dy}", "wait 0.05");
        Run("wait 1");
    }

    protected static void StartGame()
    {
        Commands.Start(1);
        Run("wait 0.1");
        Tap("<Keyboard>/escape");
    }

    protected static GameObject Obj(string name) => Engine.Objects.First(o => o.name == name);
    protected static T Get<T>(string name) => Obj(name).GetComponent<T>();
    protected static bool Shown(string name) => Engine.Objects.Any(o => o.name == name);
    protected static string LastTrigger(string name) => Get<Animator>(name).triggers.LastOrDefault();
}
