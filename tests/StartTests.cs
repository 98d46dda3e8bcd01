/*
 * Checks a first launch. The splash ends in GamePlay with music, sign-in, the update notice and
 * the bgColor set on the main camera. Dismissing the notice with Back persists, so it stays closed
 * after a relaunch.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void SplashFadesIntoGamePlayWithMusicSignInAndTheUpdateNoticeOnce()
    {
        Start();
        Assert.Equal("GamePlay", Scene);
        Assert.True(Logged("Sound: music"));
        Assert.True(Social.localUser.authenticated);
        Assert.True(NewUpdate.isNotificationPopUpOpen);
        Assert.Equal(Camera.main.backgroundColor, GameServices.Instance.bgColor);
        Back();
        Wait(1);
        Assert.False(NewUpdate.isNotificationPopUpOpen);
        Host.Reset();
        Scenes.Register();
        Start();
        Assert.False(NewUpdate.isNotificationPopUpOpen);
    }
}
