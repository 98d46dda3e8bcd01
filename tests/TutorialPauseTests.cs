/*
 * Covers the first-launch tutorial, the pause menu and the order in which Back closes things.
 * Tests call Start directly when the tutorial should run and RoundTests.StartHome when it should
 * be skipped.
 */
using UnityEngine;
using Xunit;

public class TutorialPauseTests : GameTest
{
    [Fact]
    public void FirstLaunchPlaysTheTutorialAndReturnsToTheSavedLevel()
    {
        // A saved level of 4 is kept as LevelBeforeTuto during the tutorial and restored
        // afterwards. Finishing sets FirstTimeTutorial to 1 and leaves the played-games stat at 0.
        PlayerPrefs.SetInt("CurrentLevelNumber", 4);
        Start();
        RoundTests.Play();
        Assert.True(GlobalData.isInTutorial);
        Assert.True(Find("TutorialText").activeInHierarchy);
        Assert.Equal(4, PlayerPrefs.GetInt("LevelBeforeTuto"));
        Wait(1);
        Assert.True(Find("TapHand").activeInHierarchy);
        RoundTests.TakeTarget();
        Wait(4);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstTimeTutorial"));
        Assert.False(GlobalData.isInTutorial);
        Assert.Equal(4, LevelManager.LevelNumber);
        Assert.Equal(0, PlayerPrefs.GetInt("stat_GamePlayed"));
        RoundTests.Play();
        Assert.False(GlobalData.isInTutorial);
    }

    [Fact]
    public void LeavingTheTutorialIsRemembered()
    {
        Start();
        RoundTests.Play();
        // The first Back closes the update notice and the second leaves the tutorial. Leaving
        // stores FirstTimeTutorial 3, so the next Play skips the tutorial.
        Back();
        Assert.False(NewUpdate.isNotificationPopUpOpen);
        Back();
        Wait(2);
        Assert.Equal(3, PlayerPrefs.GetInt("FirstTimeTutorial"));
        Assert.False(GlobalData.isInTutorial);
        RoundTests.Play();
        Assert.False(GlobalData.isInTutorial);
    }

    [Fact]
    public void PauseResumesRestartsGoesHomeAndTogglesSound()
    {
        RoundTests.StartHome(3);
        RoundTests.Play();
        Back();
        // Pause sets Time.timeScale to 0 and Resume sets it back to 1.
        Assert.Equal(Notification.TYPE.PAUSE, PopUp);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Find("PauseImage").activeInHierarchy);
        Click("Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(PopUp);

        // Program.Run with pause opens the same PAUSE pop-up without a Back press.
        Program.Run("pause", new string[0]);
        Assert.Equal(Notification.TYPE.PAUSE, PopUp);
        // The pause menu's toggle writes 0 to isSound and unchecks AudioToggle.
        Click("SoundToggle");
        Assert.Equal(0, PlayerPrefs.GetInt("isSound"));
        Assert.False(Notification.Notify.AudioToggle.isOn);
        var old = RoundTests.Targets;
        // Restart replaces the targets: the old ones compare equal to null, level 3 is rebuilt
        // with two targets and isInPause is cleared.
        Click("Restart");
        Wait(1.5f);
        Assert.False(GlobalData.isInPause);
        Assert.All(old, t => Assert.True(t == null));
        Assert.Equal(2, RoundTests.Targets.Length);
        Assert.Equal(3, LevelManager.LevelNumber);

        Back();
        // Going home from the pause menu closes the pop-up and counts one game played.
        Click("Home");
        Wait(2);
        Assert.Null(PopUp);
        Assert.True(Find("Play").activeInHierarchy);
        Assert.Equal(1, PlayerPrefs.GetInt("stat_GamePlayed"));
    }

    [Fact]
    public void BackClosesWhatIsOpenInOrderThenAsksToQuit()
    {
        RoundTests.StartHome();
        Click("Facebook");
        Click("Menu");
        // Back closes the Facebook bar before the menu List, and with nothing left open it shows
        // EXIT. Back on EXIT dismisses it, and Yes on a second EXIT quits.
        Back();
        Assert.False(Find("FacebookBar"));
        Assert.True(Find("List"));
        Back();
        Assert.False(Find("List"));
        Back();
        Assert.Equal(Notification.TYPE.EXIT, PopUp);
        Back();
        Wait(1);
        Assert.Null(PopUp);
        Back();
        Click("Yes");
        Assert.True(Host.quit);
    }
}
