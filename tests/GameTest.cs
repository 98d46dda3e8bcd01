/*
 * Base for every test class: its constructor resets the whole player before each test, and its
 * helpers wrap the host's controls so tests read like a user at the screen. Test parallelization
 * is turned off for the assembly because all tests share these statics and the host.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts a fresh player at Splash, with clean PlayerPrefs, clean statics and a
/// fixed seed, and drives it through the host's side like a user at the player.</summary>
public abstract class GameTest
{
    /// <summary>
    /// Snapshot, taken once when the class loads, of every static field in the game and host
    /// assemblies that is neither const nor readonly; generic type definitions are skipped because
    /// their statics cannot be read without type arguments. Restoring a field puts back the same
    /// object it held, not its old contents, which is why Social's collections are cleared below.
    /// </summary>
    static readonly (FieldInfo field, object value)[] statics = new[] { typeof(Manager).Assembly, typeof(Host).Assembly }
        .SelectMany(a => a.GetTypes()).Where(t => !t.IsGenericTypeDefinition)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToArray();

    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from Fresh.
    /// </summary>
    protected GameTest() => Fresh();

    protected static void Fresh()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.txt"));
        Host.Reset();
        foreach (var (field, value) in statics) field.SetValue(null, value);
        Social.achievements.Clear();
        Social.scores.Clear();
        PlayerPrefs.DeleteAll();
        // A fixed seed makes random effects such as shakes repeat on each run.
        UnityEngine.Random.InitState(7);
        Scenes.Register();
    }

    protected static void Start()
    {
        Host.Start("Splash");
        // Gives the Splash scene 2 s to move on before a test takes over.
        Wait(2);
    }

    protected static void Wait(float seconds) => Host.RunSeconds(seconds);
    /// <summary>
    /// Fails the test, naming the button, when the click finds no button.
    /// </summary>
    protected static void Click(string name) => Assert.True(Program.Click(name), "no button " + name);
    protected static void Tap() => Program.Run("tap", new string[0]);
    protected static void Back() => Program.Run("back", new string[0]);
    protected static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    /// <summary>
    /// Null unless the notification canvas is showing; otherwise it is the action being offered.
    /// </summary>
    protected static Notification.TYPE? PopUp => Notification.Notify.canvas.activeSelf ? Notification.Notify.CURRENT_ACTION : (Notification.TYPE?)null;
    /// <summary>
    /// Matches a substring of any log line, not a whole line.
    /// </summary>
    protected static bool Logged(string text) => Host.log.Any(l => l.Contains(text));
    protected static GameObject Find(string name) => Host.Find(name);
}
