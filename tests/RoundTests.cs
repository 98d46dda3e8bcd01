/*
 * Plays whole rounds and provides helpers that other test classes reuse. StartHome seeds
 * PlayerPrefs and starts the game, Play taps Play, and Targets lists the live targets. TakeTarget
 * waits for both circles to sit on a target and then taps, and Touch moves an object onto a
 * circle. Tests call them in order: StartHome, then Play, then actions. Results are checked
 * through CircleManager.Instance, LevelManager, ScoreManager, PlayerPrefs and the Social records.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : GameTest
{
    /// <summary>The home screen after the tutorial was played once.</summary>
    public static void StartHome(int level = 1, int stars = 0)
    {
        // FirstTimeTutorial 1 skips the tutorial, which the tutorial tests show plays on a plain
        // Start. The version-keyed NEW_UPDATE flag keeps the update notice from opening.
        PlayerPrefs.SetInt("FirstTimeTutorial", 1);
        PlayerPrefs.SetInt("NEW_UPDATE" + Application.version, 1);
        PlayerPrefs.SetInt("CurrentLevelNumber", level);
        // Stars go into the store's vc currency only when asked for, so the default start has a
        // zero balance.
        if (stars > 0) IStore.Give("vc", stars);
        Start();
    }

    public static void Play()
    {
        Click("Play");
        Wait(0.7f);
    }

    /// <summary>
    /// Targets are the active objects whose names start with twocircleshadow. A target drops out of
    /// the list once it is no longer active.
    /// </summary>
    public static ShadowCircle[] Targets => Host.objects.Where(g => g.activeInHierarchy && g.name.StartsWith("twocircleshadow"))
        .Select(g => g.GetComponent<ShadowCircle>()).ToArray();

    /// <summary>Taps when both circles sit on a target, as a player would.</summary>
    public static void TakeTarget()
    {
        var cm = CircleManager.Instance;
        // Ready needs a current shadow object whose ShadowCircle has both got1 and got2 set.
        bool Ready() => cm.shadowObject && cm.shadowObject.GetComponent<ShadowCircle>().got1 && cm.shadowObject.GetComponent<ShadowCircle>().got2;
        // Up to 300 frames are stepped while the circles turn. If Ready is still false, the assert
        // fails the test instead of tapping too early.
        for (var i = 0; i < 300 && !Ready(); i++) Host.Frame();
        Assert.True(Ready());
        Tap();
    }

    public static void Touch(GameObject thing, Transform circle)
    {
        // The object is placed on the circle and one frame is stepped, so the game handles the
        // contact during that frame.
        thing.transform.position = circle.position;
        Host.Frame();
    }

    [Fact]
    public void TakingTheLastTargetCompletesTheLevel()
    {
        StartHome();
        Play();
        Assert.True(GlobalData.isInGamePlay);
        // Level 1 has a single target. The score matches the level number in both checks here: 1
        // now and 2 after completion.
        Assert.Single(Targets);
        Assert.Equal(1, ScoreManager.score);
        TakeTarget();
        Assert.Equal(2, LevelManager.LevelNumber);
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevelNumber"));
        // Completing the first level records this achievement in Social.achievements.
        Assert.True(Social.achievements.ContainsKey("CgkI7M-Gi4gcEAIQAA"));
        Assert.True(Find("LevelComplete").activeInHierarchy);
        // Two seconds later the next level has been built, again with one target.
        Wait(2);
        Assert.Single(Targets);
        Assert.Equal(2, ScoreManager.score);
    }

    [Fact]
    public void TapSwapsThePivotAndHoldingSpeedsTheTurn()
    {
        StartHome();
        Play();
        var cm = CircleManager.Instance;
        // A tap makes circle2 the pivot: it becomes the manager's first child and circle1 becomes
        // its child.
        Tap();
        Assert.Equal(cm.circle2, cm.transform.GetChild(0));
        Assert.Equal(cm.circle2, cm.circle1.parent);
        Assert.True(cm.firstTap);
        // Holding for 40 frames raises angularSpeed to 7.5. One frame after release it is back to
        // 3.5.
        Host.Press(540, 960);
        for (var i = 0; i < 40; i++) Host.Frame();
        Assert.Equal(7.5f, cm.angularSpeed);
        Host.Release();
        Host.Frame();
        Assert.Equal(3.5f, cm.angularSpeed);
    }

    [Fact]
    public void TargetCountGrowsWithTheLevelAndClocksComeFromLevelFive()
    {
        // Each row is (level, expected targets, clocks present). Levels 3 and 5 have 2 targets, 20
        // has 8, 30 has 6 and 60 has 10. Clocks appear from level 5 but not at level 3.
        foreach (var (level, targets, clocks) in new[] { (3, 2, false), (5, 2, true), (20, 8, true), (30, 6, true), (60, 10, true) })
        {
            Fresh();
            StartHome(level);
            Play();
            Assert.Equal(targets, Targets.Length);
            Assert.Equal(clocks, Host.objects.Any(g => g.activeInHierarchy && g.name == "Clock(Clone)"));
        }
    }

    [Fact]
    public void PickupsGiveAStarTimeAndAShieldThatTakesOneHit()
    {
        // Level 5 is used because the clock pickup only appears from level 5 on, as the previous
        // test shows.
        StartHome(5);
        Play();
        var cm = CircleManager.Instance;
        // A star pickup raises the vc balance and the Stars label to 1 at once.
        Touch(Find("Star(Clone)"), cm.circle2);
        Assert.Equal(1, IStore.GetBalance("vc"));
        Assert.Equal("1", Find("Stars").GetComponent<UnityEngine.UI.Text>().text);
        // Setting the timer to 0.5 first makes the clock's gain visible: 0.5 becomes 0.8 to two
        // decimals.
        cm.timer.fillAmount = 0.5f;
        Touch(Find("Clock(Clone)"), cm.circle2);
        Assert.Equal(0.8f, cm.timer.fillAmount, 2);
        // The shield takes one spike hit: shield2 turns off and the round goes on.
        Touch(Find("Shield(Clone)"), cm.circle2);
        Assert.True(cm.shield2.activeSelf);
        var spike = Find("Spike");
        Touch(spike, cm.circle2);
        Assert.False(cm.shield2.activeSelf);
        Assert.True(GlobalData.isInGamePlay);
    }

    [Fact]
    public void WallsReverseTheTurnAndSpikesEndTheRound()
    {
        StartHome();
        Play();
        var cm = CircleManager.Instance;
        // The change in circle1's z angle is wrapped into -180..180 by adding 540, taking it mod
        // 360 and subtracting 180. A step from 359 to 1 gives (1-359+540)%360-180 = 2, not -358.
        float Angle() => cm.circle1.localEulerAngles.z;
        var before = Angle();
        Host.Frame();
        Assert.True(((Angle() - before + 540) % 360 - 180) > 0);
        // Touching the left wall flips the turn, so the next frame's step is negative.
        Touch(Find("wall-l"), cm.circle2);
        before = Angle();
        Host.Frame();
        Assert.True(((Angle() - before + 540) % 360 - 180) < 0);

        // Without a shield the Blade ends the round. Gameplay stops, the explosion shows, circle2
        // hides and the camera is moved off its rest position.
        Touch(Find("Blade"), cm.circle2);
        Assert.False(GlobalData.isInGamePlay);
        Assert.True(cm.explosion.activeSelf);
        Assert.False(cm.circle2.gameObject.activeSelf);
        Assert.NotEqual(new Vector3(0, 0, -10), Camera.main.transform.localPosition);
        // The played-games stat is 1 after about a second. After another second the GamePlay scene
        // shows Play again.
        Wait(1.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("stat_GamePlayed"));
        Wait(1);
        Assert.Equal("GamePlay", Scene);
        Assert.True(Find("Play").activeInHierarchy);
    }

    [Fact]
    public void TargetsTurnFromLevelTwoBounceOffWallsAndSwapAfter20Hits()
    {
        StartHome(2);
        Play();
        // From level 2 the single target rotates on its own, so its outer circle's angle changes
        // within two seconds.
        var target = Targets.Single();
        var (outer, inner) = (target.circle1, target.circle2);
        var angle = outer.localEulerAngles.z;
        Wait(2);
        Assert.NotEqual(angle, outer.localEulerAngles.z);
        LevelManager.LevelNumber = 1;
        (outer, inner) = (target.circle1, target.circle2);
        var wall = Find("wall-t").transform;
        // Each pass sets the top wall on the target's outer circle for 0.12 s, moves it away and
        // steps a frame. Passes stop once circle1 changes or after 21. The old inner circle must
        // then be the pivot, with the old outer circle as its child.
        for (var hit = 0; hit < 21 && target.circle1 == outer; hit++)
        {
            wall.position = outer.position;
            Wait(0.12f);
            wall.position = new Vector3(0, 50);
            Host.Frame();
        }
        Assert.Equal(inner, target.circle1);
        Assert.Equal(inner, outer.parent);
    }
}
