// Each test plays the games through the example, as a player would, with its own PlayerPrefs file
// and no achievements yet.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly string prefs = Path.GetTempFileName();
    protected readonly Game game;

    protected Play()
    {
        // Each test gets its own temporary PlayerPrefs file, which Dispose deletes.
        PlayerPrefs.UseFile(prefs);
        SteamScript.ResetAchievements();
        game = new Game(output);
    }

    public void Dispose() => File.Delete(prefs);

    // Runs the player's commands, one a line.
    protected void Do(params string[] commands)
    {
        foreach (string c in commands) game.Run(c);
    }

    // Lets game time pass until the condition holds, failing past the time given.
    protected void Until(Func<bool> condition, float seconds = 120f)
    {
        // t grows by frame time, so the limit counts game seconds, not wall-clock time.
        for (float t = 0; !condition(); t += Time.deltaTime)
        {
            // The check runs before each frame, so a condition that already holds costs no frame.
            Assert.True(t < seconds, "timed out");
            game.Frame();
        }
    }

    protected string Output => output.ToString();
    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    protected static GameObject Named(string name) => Engine.AllObjects.First(o => o.name == name);
    protected static bool Unlocked(string achievement) => Steamworks.SteamUserStats.Stored.Contains(achievement);
}
