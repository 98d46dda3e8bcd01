/*
 * Plays rounds until the timer runs out and checks what follows: the timer's drain, its warning
 * tick and flash, the bell and time-up graphic, the games-played count, and the revival offers by
 * video or coins with their outcomes. RunOutOfTime forces the end by standing in for the first tap
 * and leaving a sliver of timer, then waiting a tenth of a second.
 */
using UnityEngine;
using Xunit;

public class GameOverTests : GameTest
{
    static void RunOutOfTime()
    {
        // The first test shows the timer stays full until the first tap, so this flag must be set
        // or the timer never drains.
        CircleManager.Instance.firstTap = true;
        CircleManager.Instance.timer.fillAmount = 0.01f;
        Wait(0.1f);
    }

    [Fact]
    public void TheTimerDrainsWithTheLevelFlashesTicksAndEndsTheRound()
    {
        RoundTests.StartHome(10);
        RoundTests.Play();
        var cm = CircleManager.Instance;
        Wait(1);
        Assert.Equal(1, cm.timer.fillAmount);
        // After this tap and the 2.1 s wait, the expected fill is 1 − 2/21 ≈ 0.905, checked to two
        // decimals.
        Tap();
        Wait(2.1f);
        Assert.Equal(1 - 2f / 21, cm.timer.fillAmount, 2);
        // At 0.15 the timer must tick and flash, which shows as alpha below 1.
        cm.timer.fillAmount = 0.15f;
        Wait(0.1f);
        Assert.True(Logged("Sound: clockTick"));
        Assert.NotEqual(1, cm.timer.color.a);
        cm.timer.fillAmount = 0.001f;
        Wait(0.1f);
        Assert.True(Logged("Sound: bellSound"));
        Assert.True(Find("TimeUpGraphic").activeInHierarchy);
        Assert.False(GlobalData.isInGamePlay);
        Wait(2);
        // The game is counted only after the 2 s wait that follows time-up.
        Assert.Equal(1, PlayerPrefs.GetInt("stat_GamePlayed"));
    }

    [Fact]
    public void CoinRevivalContinuesWithTheScoreAndTheTargetsLeft()
    {
        // With 30 passed to StartHome, the vc balance reads 5 after the coin revival, and the
        // third test offers coins at 25 but nothing at 20.
        RoundTests.StartHome(3, 30);
        RoundTests.Play();
        Assert.Equal(2, RoundTests.Targets.Length);
        RoundTests.TakeTarget();
        RunOutOfTime();
        Wait(2);
        Assert.Equal(Notification.TYPE.COIN_REVIVAL, PopUp);
        Assert.Equal(1, PlayerPrefs.GetInt("key_hs"));
        Assert.Equal(1, ScoreManager.GetLastScore());
        Click("Yes");
        Wait(2);
        Assert.Equal(5, IStore.GetBalance("vc"));
        Assert.True(AdService.IS_IN_REVIVAL);
        Assert.True(GlobalData.isInGamePlay);
        Assert.Single(RoundTests.Targets);
        Assert.Equal(2, ScoreManager.score);
        // A second time-up in the same round offers no popup, goes home and counts a second game.
        RunOutOfTime();
        Wait(4);
        Assert.Null(PopUp);
        Assert.False(AdService.IS_IN_REVIVAL);
        Assert.True(Find("Play").activeInHierarchy);
        Assert.Equal(2, PlayerPrefs.GetInt("stat_GamePlayed"));
    }

    [Fact]
    public void RevivalIsOfferedByVideoFirstThenCoinsTheVideoRevivesOnlyWhenWatchedAndDecliningGoesHome()
    {
        // Each row gives video availability, the second StartHome argument and the offer expected:
        // a video wins even at 0, otherwise 25 offers coins and 20 offers nothing.
        foreach (var (video, stars, offer) in new[] { (true, 0, (Notification.TYPE?)Notification.TYPE.REVIVAL), (false, 25, Notification.TYPE.COIN_REVIVAL), (false, 20, null) })
        {
            Fresh();
            AdService.videoAvailable = video;
            RoundTests.StartHome(1, stars);
            RoundTests.Play();
            RunOutOfTime();
            Wait(2);
            Assert.True(offer == PopUp, video + " " + stars + " " + PopUp + " " + IStore.GetBalance("vc"));
        }
        foreach (var completes in new[] { true, false })
        {
            Fresh();
            AdService.videoAvailable = true;
            RoundTests.StartHome(3);
            RoundTests.Play();
            RoundTests.TakeTarget();
            RunOutOfTime();
            Wait(2);
            // Availability is changed only after the offer is shown, so Yes tries a video that
            // either plays to the end or is missing.
            AdService.videoAvailable = completes;
            Click("Yes");
            Wait(2);
            Assert.True(Logged("Video ad: " + (completes ? "watched" : "none available")));
            Assert.Equal(completes, AdService.IS_IN_REVIVAL);
            Assert.Equal(completes, GlobalData.isInGamePlay);
            Assert.Equal(completes, Find("Play") == null);
            if (completes)
            {
                Assert.Single(RoundTests.Targets);
                Assert.Equal(2, ScoreManager.score);
            }
        }
        Fresh();
        AdService.videoAvailable = true;
        RoundTests.StartHome();
        RoundTests.Play();
        RunOutOfTime();
        Wait(2);
        // Declining sets isPeriodicRevival, leaves revival mode and returns to the Play screen.
        Click("No");
        Wait(2);
        Assert.True(Manager.isPeriodicRevival);
        Assert.False(AdService.IS_IN_REVIVAL);
        Assert.True(Find("Play").activeInHierarchy);
    }
}
