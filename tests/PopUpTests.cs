/*
 * Checks the game's pop-ups through the shared game-test harness. It covers the rate prompt that
 * RoundTests.StartHome raises from saved play counts, and how Notification.Notify lays out each
 * pop-up type. Each rate case writes its PlayerPrefs first and then starts the home screen. The
 * assertions read the open pop-up, lines written to the host log, PlayerPrefs and which Notify
 * objects are active.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PopUpTests : GameTest
{
    [Fact]
    public void RatePromptComesEvery30GamesUntilRated()
    {
        // Each row is (games played, prompts already shown, prompt expected). 30 with 0 and 60
        // with 1 show the prompt, while 29 and 59 do not. Whenever it shows, RateCount goes up by
        // one, so 30 played with 0 ends at 1.
        foreach (var (played, rateCount, shown) in new[] { (29, 0, false), (30, 0, true), (59, 1, false), (60, 1, true) })
        {
            // Each case calls Fresh before seeding prefs and starting, so the cases run one after
            // another inside this one test.
            Fresh();
            PlayerPrefs.SetInt("stat_GamePlayed", played);
            PlayerPrefs.SetInt("RateCount", rateCount);
            RoundTests.StartHome();
            // Casting to a nullable type lets one Assert.Equal compare against either RATE or no
            // pop-up at all.
            Assert.Equal(shown ? Notification.TYPE.RATE : (Notification.TYPE?)null, PopUp);
            Assert.Equal(rateCount + (shown ? 1 : 0), PlayerPrefs.GetInt("RateCount"));
        }
        // The last case leaves the rate prompt open, so Yes answers it. That must log the store
        // page being opened and set REVIEW_KEY to 1.
        Click("Yes");
        Wait(1);
        Assert.True(Logged("Open URL: https://play.google.com/store/apps/details?id=com.ralvetro.dotzy"));
        Assert.Equal(1, PlayerPrefs.GetInt(RateApp.REVIEW_KEY));
        // With the review key set, a count of 90, another multiple of 30, no longer passes
        // CheckForReviewApp.
        PlayerPrefs.SetInt("stat_GamePlayed", 90);
        Assert.False(RateApp.CheckForReviewApp());
    }

    [Fact]
    public void EachTypeShowsItsOwnImageAndButtons()
    {
        RoundTests.StartHome();
        var n = Notification.Notify;
        // These are all the image slots compared below: exactly one of them may be active for each
        // type.
        var images = new[] { n.UISuccessImage, n.UIQuestImage, n.UIErrorImage, n.UIRevivalImage, n.UICoinRevivalImage, n.UIRateImage, n.UIExitImage, n.UIPAUSEImage, n.UIFacebook, n.UIWowImage };
        // Each row holds a type, the image it must show and the names of the active buttons,
        // joined by spaces in the order of n.buttons. ERROR_REVIVAL reuses the error image and
        // PAUSE shows no buttons.
        foreach (var (type, image, buttons) in new[]
        {
            (Notification.TYPE.SUCCESS, n.UISuccessImage, "OK"), (Notification.TYPE.QUEST_COMPLETE, n.UIQuestImage, "OK"),
            (Notification.TYPE.ERROR, n.UIErrorImage, "OK"), (Notification.TYPE.ERROR_REVIVAL, n.UIErrorImage, "OK"),
            (Notification.TYPE.REVIVAL, n.UIRevivalImage, "Yes No"), (Notification.TYPE.COIN_REVIVAL, n.UICoinRevivalImage, "Yes No"),
            (Notification.TYPE.RATE, n.UIRateImage, "Yes No"), (Notification.TYPE.EXIT, n.UIExitImage, "Yes No"),
            (Notification.TYPE.PAUSE, n.UIPAUSEImage, ""), (Notification.TYPE.FACEBOOK, n.UIFacebook, "OK"), (Notification.TYPE.SCORE_SHARE, n.UIWowImage, "No Share"),
        })
        {
            n.OpenPopUp("title", "text", type);
            Assert.Equal(type, n.CURRENT_ACTION);
            Assert.Equal(new[] { image }, images.Where(i => i.activeSelf).Distinct());
            Assert.Equal(buttons, string.Join(" ", n.buttons.Where(b => b.activeSelf).Select(b => b.name)));
            // Only QUEST_COMPLETE and SCORE_SHARE hide the description text.
            Assert.Equal(type != Notification.TYPE.QUEST_COMPLETE && type != Notification.TYPE.SCORE_SHARE, n.UIPopUpDescription.gameObject.activeSelf);
        }
        // The loop ends on SCORE_SHARE. That type puts the text on the wow image's first child and
        // labels the second button No.
        Assert.Equal("text", n.UIWowImage.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("No", n.buttonTexts[1].text);
        // Submitting the score share logs a highscore share and leaves the FACEBOOK pop-up open a
        // second later.
        n.Submit();
        Wait(1);
        Assert.Equal(Notification.TYPE.FACEBOOK, PopUp);
        Assert.True(Logged("Facebook share: My highscore"));
        // Closing a quest pop-up makes a quest call, which is logged as having no quest server.
        n.OpenPopUp("title", "text", Notification.TYPE.QUEST_COMPLETE);
        n.ClosePopUp();
        Wait(1);
        Assert.True(Logged("Quest: no quest server here"));

        var shown = false;
        // ShowProgressBar reports through its callback, which has passed true by half a second.
        // Hiding must both deactivate the bar and scale the loading graphic back to zero.
        n.ShowProgressBar(done => shown = done);
        Wait(0.5f);
        Assert.True(shown);
        Assert.True(n.UIParentProgressBar.activeSelf);
        n.HideProgressBar();
        Wait(0.5f);
        Assert.False(n.UIParentProgressBar.activeSelf);
        Assert.Equal(Vector3.zero, n.UIProgressBarLoading.transform.localScale);
    }
}
