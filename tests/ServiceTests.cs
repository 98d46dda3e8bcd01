/*
 * Checks the game's service hooks through the host log and shared state. It covers the sound and
 * music toggles in SoundManager, sign-in, achievements, leaderboard and sign-out through Social,
 * Facebook share and invite, and the storage permission asked before a screenshot share. Each
 * service writes a line to Host.log, so tests count or search those lines. Relaunches go through
 * Host.Reset, Scenes.Register and Start.
 */
using System.Linq;
using TheNextFlow.UnityPlugins;
using UnityEngine;
using Xunit;

public class ServiceTests : GameTest
{
    /// <summary>
    /// Counts log lines that start with Sound:. Comparing the count before and after shows whether
    /// any play call got through.
    /// </summary>
    static int Sounds => Host.log.Count(l => l.StartsWith("Sound:"));

    [Fact]
    public void SoundAndMusicTogglesSilenceEveryPlayMethod()
    {
        RoundTests.StartHome();
        Click("Menu");
        // Turning sound off writes 0 to IS_SOUND and stops the background track.
        Click("Sound");
        Assert.Equal(0, PlayerPrefs.GetInt(SoundManager.IS_SOUND));
        Assert.False(SoundManager.Instance.bgSound1.isPlaying);
        var before = Sounds;
        var sm = SoundManager.Instance;
        // With sound off, none of these play methods may add a Sound line.
        sm.PlaySound(sm.giveStar);
        sm.PlayBellSound(); sm.PlayTickSound(); sm.PlayLevelStartSound(); sm.PlayLevelCompleteSound(); sm.PlayBlastSound();
        sm.PlayButtonSound(); sm.PlayScoreSound(); sm.PlayTargetCollectSound(); sm.PlayWallHitSound(); sm.PlayExplodeSound();
        sm.PlayDoorCloseSound(); sm.PlayDoorOpenSound(); sm.PlayShootSound();
        Assert.Equal(before, Sounds);
        // With music on and sound then turned back on, the background track plays and
        // PlayShootSound logs the wheelStopRotation clip.
        Click("Music");
        Assert.Equal(1, PlayerPrefs.GetInt("isMusic"));
        Click("Sound");
        Assert.True(SoundManager.Instance.bgSound1.isPlaying);
        sm.PlayShootSound();
        Assert.True(Logged("Sound: wheelStopRotation"));
    }

    [Fact]
    public void PlayGamesSignsInReportsAndSignsOut()
    {
        RoundTests.StartHome(2);
        // StartHome alone is enough for the local user to be signed in.
        Assert.True(Social.localUser.authenticated);
        RoundTests.Play();
        RoundTests.TakeTarget();
        Wait(2);
        // Completing level 2 records a different achievement from level 1.
        Assert.True(Social.achievements.ContainsKey("CgkI7M-Gi4gcEAIQAQ"));
        // Back pauses the round and Home leaves it. Two seconds later the leaderboard entry holds
        // 2, which the Leaderboard click then logs with the same values.
        Back();
        Click("Home");
        Wait(2);
        Assert.Equal(2, Social.scores["CgkI7M-Gi4gcEAIQBw"]);
        Click("Menu");
        Click("Leaderboard");
        Click("Achievements");
        Assert.True(Logged("Leaderboard: [CgkI7M-Gi4gcEAIQBw, 2]"));
        Assert.True(Logged("Achievements: CgkI7M-Gi4gcEAIQAQ"));
        // Sign-out leaves the user unauthenticated while CS_IS_LOGGED_IN reads 1. The relaunch
        // below does not sign in again.
        Click("SignOut");
        Assert.False(Social.localUser.authenticated);
        Assert.Equal(1, PlayerPrefs.GetInt("CS_IS_LOGGED_IN"));
        Host.Reset();
        Scenes.Register();
        Start();
        Assert.False(Social.localUser.authenticated);
        // With sign-in made to fail, Leaderboard opens an ERROR pop-up. Once sign-in is allowed
        // again, Achievements signs in and opens no pop-up.
        Social.signInFails = true;
        Click("Menu");
        Click("Leaderboard");
        Assert.Equal(Notification.TYPE.ERROR, PopUp);
        Social.signInFails = false;
        Click("OK");
        Wait(1);
        Click("Achievements");
        Assert.True(Social.localUser.authenticated);
        Assert.Null(PopUp);
    }

    [Fact]
    public void FacebookSharesInvitesAndSharesTheScore()
    {
        // key_hs seeds the highscore, 12, that the score share quotes.
        PlayerPrefs.SetInt("key_hs", 12);
        RoundTests.StartHome();
        Assert.True(Logged("Facebook: initialised"));
        Click("Facebook");
        Click("FacebookShare");
        Assert.True(Logged("Facebook share: Two circles | Download this amazing game"));
        Assert.Equal(Notification.TYPE.FACEBOOK, PopUp);
        Click("FacebookInvite");
        Click("FacebookShareScore");
        Assert.True(Logged("Facebook invite: https://app-link.example/share"));
        Assert.True(Logged("Facebook share: My highscore in Hammer is 12"));
    }

    [Fact]
    public void ScreenshotShareAsksForStorageAccessFirst()
    {
        // Each row holds the answer given to the dialog, the answer given to the permission
        // request, and the expected number of Access permission dialogs. denyonce leads to a
        // second dialog and the other rows to one. Every row still logs exactly one 1080x1920
        // share sheet.
        foreach (var (dialog, answer, dialogs) in new[] { ("decline", "grant", 1), ("accept", "denyonce", 2), ("accept", "denyforever", 1), ("accept", "grant", 1) })
        {
            Fresh();
            RoundTests.StartHome();
            Program.Run("answer", new[] { dialog });
            Program.Run("answer", new[] { answer });
            Click("Menu");
            Click("Shop");
            Wait(2);
            Click("Back");
            Wait(2);
            Click("Menu");
            Click("ShareScreenshot");
            Wait(0.1f);
            Assert.Equal(1, Host.log.Count(l => l == "Share sheet: Two circles | Download this amazing game | image 1080x1920"));
            Assert.Equal(dialogs, Host.log.Count(l => l.StartsWith("Dialog: Access permission")));
        }
        // The permission is granted after the last row, so sharing again adds no new dialog.
        Click("ShareScreenshot");
        Wait(0.1f);
        Assert.Equal(1, Host.log.Count(l => l.StartsWith("Dialog: Access permission")));
        Assert.True(NativeActivity.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE));
    }
}
