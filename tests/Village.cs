using System;
using System.IO;
using Play;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The scene that the start builds, with its own preferences file, played through the start's
/// commands; what it prints is kept, and a script's exception fails the test.
/// </summary>
public sealed class Village : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly StringWriter errors = new StringWriter();
    readonly TextWriter standardOutput = Console.Out, standardError = Console.Error;
    readonly string prefs = Path.GetTempFileName();
    public readonly Driver Driver = new Driver();

    public Village(string savedPrefs = "", bool yard = false)
    {
        File.WriteAllText(prefs, savedPrefs.Replace(' ', '\n'));
        Environment.SetEnvironmentVariable("PLAYERPREFS", prefs);
        Console.SetOut(output);
        Console.SetError(errors);
        if (yard) Scene.Yard();
        else Scene.Village();
        Driver.Frames(1);
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public string Do(params string[] commands)
    {
        int start = output.GetStringBuilder().Length;
        foreach (string command in commands) Driver.Do(command);
        return output.ToString().Substring(start);
    }

    public string Printed { get { return output.ToString(); } }
    public string Prefs { get { return File.ReadAllText(prefs); } }

    public static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    /// <summary>Starts Village Archer (or another level) with the instructions already read.</summary>
    public static Village Playing(string level = "VillageArcher")
    {
        Village v = new Village("InstructionsShown=3");
        v.Do("tap " + level);
        return v;
    }

    /// <summary>Ends the current round as its shots would: each scores, then the view resets while playing.</summary>
    public string EndRound(int score)
    {
        Player p = (Player)UnityEngine.Object.FindObjectOfType(typeof(Player));
        Player.Round r = p.levels[p.currentLevel].rounds[p.currentRound];
        int start = output.GetStringBuilder().Length;
        for (int i = r.arrow; i < r.maxArrows; i++) Messenger.Broadcast("ShotScored", score);
        if (GameManager.State == GameManager.GameState.Playing) Messenger.Broadcast("ArrowResetView");
        Do("wait 0.1");
        return output.ToString().Substring(start);
    }

    public void Dispose()
    {
        Console.SetOut(standardOutput);
        Console.SetError(standardError);
        File.Delete(prefs);
        Assert.Equal("", errors.ToString());
    }
}
