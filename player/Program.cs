// Stands in for the Unity player: builds the scenes, starts at Splash and runs frames of the engine
// stand-in, driven by commands typed on standard input (see README).
using System;
using System.Globalization;
using System.Linq;
using TheNextFlow.UnityPlugins;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Reads one command per line from standard input, hands it to Run, prints any new Host.log
/// entries, then prints the reply.
/// </summary>
public static class Program
{
    /// <summary>
    /// Counts the Host.log entries already written, so each Flush prints only the entries added
    /// since the last one.
    /// </summary>
    static int printed;

    public static void Main()
    {
        Scenes.Register();
        // The log from building Splash and from the RunSeconds(2) call is flushed before the first
        // command is read.
        Host.Start("Splash");
        Host.RunSeconds(2);
        Flush();
        string line;
        // The loop ends at end of input, or on the check after a command sets Host.quit (the
        // "quit" command does this).
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            // Empty entries are dropped, so "  tap  10 20 " gives ["tap", "10", "20"] and a blank
            // line gives no words and is skipped.
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            var reply = Run(words[0], words.Skip(1).ToArray());
            // Flushing before the reply puts the log lines a command caused above its reply text.
            Flush();
            if (reply != null) Console.WriteLine(reply);
        }
    }

    static void Flush()
    {
        foreach (var entry in Host.log.Skip(printed)) Console.WriteLine("  " + entry);
        printed = Host.log.Count;
    }

    /// <summary>
    /// Returns argument i as a float, or fallback when there are too few arguments. The invariant
    /// culture makes "1.5" parse the same on every system. A word that is not a number makes
    /// float.Parse throw.
    /// </summary>
    static float Number(string[] args, int i, float fallback) =>
        args.Length > i ? float.Parse(args[i], CultureInfo.InvariantCulture) : fallback;

    public static string Run(string command, string[] args)
    {
        switch (command)
        {
            // With no coordinates the tap lands at the screen centre, for example (540, 960) on a
            // 1080 x 1920 screen. A frame runs after the press and again after the release.
            case "tap":
                Host.Press(Number(args, 0, Screen.width / 2f), Number(args, 1, Screen.height / 2f));
                Host.Frame();
                Host.Release();
                Host.Frame();
                return null;
            case "press":
                Host.Press(Number(args, 0, Screen.width / 2f), Number(args, 1, Screen.height / 2f));
                Host.Frame();
                return null;
            case "release":
                Host.Release();
                Host.Frame();
                return null;
            case "click":
                // The remaining words are joined with single spaces, so a button name that
                // contains spaces can be typed after "click".
                return Click(string.Join(" ", args)) ? null : "No active button named " + string.Join(" ", args);
            case "back":
                Host.Escape();
                Host.Frame();
                return null;
            case "pause":
                Host.ApplicationPause(true);
                Host.Frame();
                return null;
            case "wait":
                Host.RunSeconds(Number(args, 0, 1));
                return null;
            case "answer":
                // Only "decline" clears the accept flag. Any other word, or no word, sets it. A
                // word that parses as a PermissionAnswer, ignoring case, also sets nextAnswer.
                // Other words leave nextAnswer unchanged.
                MobileNativePopups.accept = args.FirstOrDefault() != "decline";
                if (Enum.TryParse(args.FirstOrDefault(), true, out PermissionAnswer answer)) NativeActivity.nextAnswer = answer;
                return null;
            case "video":
                // Only the exact word "yes" makes a video available. "no", any other word or no
                // word makes it unavailable.
                AdService.videoAvailable = args.FirstOrDefault() == "yes";
                return null;
            case "state":
                return State();
            case "quit":
                Host.quit = true;
                return null;
            default:
                // Any unknown command gets this usage line and changes nothing.
                return "Commands: tap [x y], press [x y], release, click NAME, back, pause, wait SECONDS, answer accept|decline|grant|denyonce|denyforever, video yes|no, state, quit";
        }
    }

    /// <summary>A UI button is pressed and released on itself; a sprite button is tapped where it is
    /// on the screen.</summary>
    public static bool Click(string name)
    {
        // Returns the first object Host.Find gives for this name that has a Button or a
        // ButtonSprite.
        var target = Host.Find(name, g => g.GetComponent<Button>() || g.GetComponent<ButtonSprite>());
        if (!target) return false;
        if (target.GetComponent<ButtonSprite>())
        {
            var cam = Camera.main;
            // Converts world units to pixels, because an orthographic size is half the view
            // height. Example: height 1920 and size 5 give 192 pixels per unit.
            var unit = Screen.height / (2 * cam.orthographicSize);
            // The offset is measured from the camera, so the camera's position maps to the screen
            // centre. With 192 pixels per unit, a sprite 1.5 units above the camera is pressed at
            // y = 960 + 288 = 1248.
            var p = target.transform.position - cam.transform.position;
            Host.Press(Screen.width / 2f + p.x * unit, Screen.height / 2f + p.y * unit);
        }
        else Host.Press(Screen.width / 2f, Screen.height / 2f, target);
        // The same press, frame, release, frame sequence as the "tap" command.
        Host.Frame();
        Host.Release();
        Host.Frame();
        return true;
    }

    static string State()
    {
        var lines = new System.Collections.Generic.List<string>
        {
            "scene: " + SceneManager.GetActiveScene().name + "   level: " + LevelManager.LevelNumber + "   score: " + ScoreManager.score +
            "   stars: " + IStore.GetBalance("vc") + "   paused: " + (Time.timeScale == 0)
        };
        // The pop-up line is added only when a Notification exists and its canvas is active.
        // Otherwise it is left out.
        var n = Notification.Notify;
        if (n && n.canvas.activeSelf)
            lines.Add("pop-up: " + n.CURRENT_ACTION + " \"" + n.UIPopUpTitle.text + "\" " + n.UIPopUpDescription.text);
        // Lists only objects active in the hierarchy, so buttons under an inactive parent are
        // missing until that parent is shown.
        lines.Add("buttons: " + string.Join(", ", Host.objects.Where(g => g.activeInHierarchy &&
            (g.GetComponent<Button>() || g.GetComponent<ButtonSprite>())).Select(g => g.name)));
        var cm = CircleManager.Instance;
        // The timer and target lines are written only in the GamePlay scene, and only when a
        // CircleManager exists.
        if (cm && SceneManager.GetActiveScene().name == "GamePlay")
        {
            // Shows the timer's fill amount with two decimals, for example 0.75. It shows "off"
            // while the timer object is inactive.
            lines.Add("timer: " + (cm.timer.gameObject.activeSelf ? cm.timer.fillAmount.ToString("0.00") : "off") +
                      "   circle-1: " + (Vector2)cm.circle1.position + "   circle-2: " + (Vector2)cm.circle2.position);
            // The name match uses StartsWith, so copies whose names extend "twocircleshadow" also
            // match. The inactive template is skipped by the activeInHierarchy check.
            foreach (var shadow in Host.objects.Where(g => g.activeInHierarchy && g.name.StartsWith("twocircleshadow")).Select(g => g.GetComponent<ShadowCircle>()))
                lines.Add("target " + shadow.name + ": " + (Vector2)shadow.circle1.position + " " + (Vector2)shadow.circle2.position +
                          (shadow.got1 && shadow.got2 ? "   both circles on it" : ""));
        }
        // One line per entry: always the scene line and the buttons line, plus the optional
        // pop-up, timer and target lines.
        return string.Join(Environment.NewLine, lines);
    }
}
