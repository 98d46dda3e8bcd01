/*
 * Checks level parts and small managers once the game is at home: hidden marker sprites, the four
 * walls and the spike sizes, the moving blade and rotating spike, target placement at markers,
 * obstacle scaling, the score helpers with saving, cloud sync and sharing, scene navigation with
 * its loading fade and restart, and Permission's ReplaceAt.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests : GameTest
{
    [Fact]
    public void LevelsHideMarkersStartSpikesScaleWallsAndPlaceTargetsAtMarkers()
    {
        RoundTests.StartHome();
        var level = LevelManager.Instance.level;
        Assert.False(level.startPoint.GetComponent<SpriteRenderer>().enabled);
        // Every sprite under targets, stars and obstacle must be hidden, so these objects act only
        // as markers.
        Assert.All(level.targets.GetComponentsInChildren<SpriteRenderer>().Concat(level.stars.GetComponentsInChildren<SpriteRenderer>())
            .Concat(level.obstacle.GetComponentsInChildren<SpriteRenderer>()), r => Assert.False(r.enabled));
        var walls = Host.objects.Where(g => g.name == "WallImage(Clone)").Select(g => (RectTransform)g.transform).ToList();
        // The walls are found by their clone name; the first two are pivoted on their left and
        // right edges.
        Assert.Equal(4, walls.Count);
        Assert.Equal(new Vector2(0, 0.5f), walls[0].pivot);
        Assert.Equal(new Vector2(1, 0.5f), walls[1].pivot);
        Assert.Equal(-577.2f, walls[0].anchoredPosition.x, 2);
        Assert.Equal(1728, walls[0].sizeDelta.y, 2);
        var spike = (RectTransform)Find("Spike").transform;
        Assert.Equal(new Vector2(219, 130), spike.sizeDelta);
        // The spike's collider keeps the rect's 219 width but is 92 tall instead of 130; its
        // child's collider is 60 wider and 22 taller than the rect.
        Assert.Equal(new Vector2(219, 92), spike.GetComponent<BoxCollider2D>().size);
        Assert.Equal(new Vector2(279, 152), spike.GetChild(0).GetComponent<BoxCollider2D>().size);
        var blade = Find("Blade").transform;
        var rotating = Find("RotatingSpike").transform;
        var angle = rotating.localEulerAngles.z;
        Wait(1);
        Assert.True(blade.localPosition.x > 2.1f && blade.localPosition.x < 4);
        // One second of turning must add 90 degrees, taken modulo 360 and compared to whole
        // degrees.
        Assert.Equal((angle + 90) % 360, rotating.localEulerAngles.z, 0);
        RoundTests.Play();
        var target = RoundTests.Targets.Single().circle1;
        // Skip(1) drops the targets object itself, which GetComponentsInChildren returns first;
        // the target must lie within 0.5 of some marker.
        Assert.True(level.targets.GetComponentsInChildren<Transform>().Skip(1).Min(m => Vector3.Distance(m.position, target.position)) < 0.5f);
        // The target's angle must be a multiple of 4 degrees.
        Assert.Equal(0, target.localEulerAngles.z % 4, 1);
        level.ScaleObstacles(2);
        // Scaling by 2 must leave the first obstacle at a lossy x scale of 0.8.
        Assert.Equal(0.8f, level.obstacle.GetChild(0).lossyScale.x, 3);
    }

    [Fact]
    public void ScoreHelpersCountSaveShowAndShare()
    {
        RoundTests.StartHome();
        var sm = ScoreManager.Instance;
        sm.IncreaseScore();
        Assert.Equal(1, ScoreManager.score);
        // The score is shown with two digits, so 1 reads "01".
        Assert.Equal("01", sm.UIGamePlayScore.text);
        Assert.True(Logged("Sound: scoreCollect"));
        sm.EnableInGameMenu();
        Assert.True(sm.UIGamePlayScore.gameObject.activeSelf);
        sm.HideScore();
        Wait(0.3f);
        Assert.Equal(Vector3.zero, sm.UIGamePlayScore.transform.localScale);
        sm.ResetScore();
        Assert.Equal("00", sm.UIGamePlayScore.text);
        sm.GiveStar();
        Assert.Equal(1, IStore.GetBalance("vc"));
        GlobalData.isInTutorial = true;
        // In the tutorial GiveStar adds nothing, so the balance stays 1.
        sm.GiveStar();
        Assert.Equal(1, IStore.GetBalance("vc"));
        GlobalData.isInTutorial = false;
        ScoreManager.SaveLastScore();
        Assert.Equal(1, ScoreManager.GetLastScore());
        PlayerPrefs.SetInt("HighScore", 5);
        sm.SetHighScore();
        // A stored 5 beats the current score, so SetHighScore keeps it; once the score is 7 it is
        // replaced.
        Assert.Equal(5, PlayerPrefs.GetInt("HighScore"));
        ScoreManager.score = 7;
        sm.SetHighScore();
        Assert.Equal(7, PlayerPrefs.GetInt("HighScore"));
        sm.SaveHighScore();
        Assert.Equal(7, Stat.GetHighScore());
        sm.SyncScoreWithCloud();
        Assert.Equal(7, Social.scores["CgkI7M-Gi4gcEAIQBw"]);
        sm.ShareScoreInFB();
        Assert.True(Logged("Facebook share: My highscore in Hammer is 7"));
    }

    [Fact]
    public void NavigationLoadsOnceByNameByLevelRestartsAndFades()
    {
        RoundTests.StartHome();
        var nav = Navigation.Instance;
        Assert.False(nav.loadingPanel.gameObject.activeSelf);
        nav.LoadLevel("Purchase");
        // The second request comes while the first is still loading and is dropped, so the scene
        // ends up as Purchase.
        nav.LoadLevel("IncentiveWheel");
        Wait(0.4f);
        Assert.True(nav.loadingPanel.color.a > 0.4f);
        Wait(2);
        Assert.Equal("Purchase", Scene);
        Assert.False(Navigation.Instance.loadingPanel.gameObject.activeSelf);
        Navigation.Instance.LoadLevel(Navigation.LEVEL.GAMEPLAY);
        Wait(2);
        Assert.Equal("GamePlay", Scene);
        var before = Navigation.Instance;
        Navigation.Instance.RestartScene();
        Host.Frame();
        Assert.Equal("GamePlay", Scene);
        // RestartScene must reload GamePlay within one frame and bring a new Navigation instance.
        Assert.NotSame(before, Navigation.Instance);
        Wait(1);
        // FadeIO(0.4) shows the panel at over 0.4 alpha after 0.4 s, and it is hidden again by 1.2
        // s.
        Navigation.Instance.FadeIO(0.4f);
        Wait(0.4f);
        Assert.True(Navigation.Instance.loadingPanel.color.a > 0.4f);
        Wait(0.8f);
        Assert.False(Navigation.Instance.loadingPanel.gameObject.activeSelf);
        Navigation.Instance.StartCoroutine(Navigation.Instance.FadeIn());
        Wait(1);
        Assert.Equal(1, Navigation.Instance.loadingPanel.color.a);
        Navigation.Instance.StartCoroutine(Navigation.Instance.FadeOut());
        Wait(1);
        Assert.Equal(0, Navigation.Instance.loadingPanel.color.a);
    }

    [Fact]
    public void ReplaceAtClampsTheLengthAtTheEnd()
    {
        RoundTests.StartHome();
        // A length past the end is cut at the string's end, so "ef" becomes "X"; at index 6, the
        // end, the text is only appended.
        Assert.Equal("abcdX", Permission.Instance.ReplaceAt("abcdef", 4, 10, "X"));
        Assert.Equal("aXYdef", Permission.Instance.ReplaceAt("abcdef", 1, 2, "XY"));
        Assert.Equal("abcdefZ", Permission.Instance.ReplaceAt("abcdef", 6, 3, "Z"));
    }
}
