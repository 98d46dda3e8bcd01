/*
 * Shows one shared popup whose buttons, icon and action are chosen by a TYPE, and carries out that
 * action when the user confirms. OpenPopUp records the type in CURRENT_ACTION, fills the texts,
 * toggles the buttons and images, and zooms the panel in. Submit later switches on CURRENT_ACTION
 * and usually closes the panel through ClosingPopUp, running the action in its callback. isClicked
 * blocks repeat submits until that callback clears it, and isOpened tracks whether the panel is
 * showing. A separate progress bar on the same canvas has its own show and hide animations.
 */
using System;
using System.Collections;
using TheNextFlow.UnityPlugins;
using com.ralvetro.services.Quest;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Notification : MonoBehaviour
{
    /// <summary>
    /// Filled by the first instance to wake. Other scripts open and close popups through this
    /// reference.
    /// </summary>
    public static Notification Notify;
    //-------- UI ---------
    public GameObject canvas;
    /// <summary>
    /// Selects Submit's action, and also the quest and revival handling in the parameterless
    /// ClosePopUp.
    /// </summary>
    public TYPE CURRENT_ACTION;

    public Image NotificationPanel;
    public Text UIPopUpTitle;
    public Text UIPopUpDescription;
    public GameObject UIParentPopUp;
    public GameObject UIRateImage;
    public GameObject UIRevivalImage;
    public GameObject UICoinRevivalImage;
    public GameObject UISuccessImage;
    public GameObject UIErrorImage;
    public GameObject UIPAUSEImage;
    public GameObject UIFacebook;
    public GameObject UIWowImage;
    public GameObject UIExitImage;
    public GameObject UIQuestImage;
    public Toggle AudioToggle;

    /// <summary>
    /// Index 0 and 1 hold a two-choice pair, index 2 a single confirm, and index 3 is shown only
    /// for score sharing. buttonTexts uses the same indices.
    /// </summary>
    public GameObject[] buttons;
    public Text[] buttonTexts;

    public GameObject UIParentProgressBar;
    public GameObject UIProgressBarLoading;
    public Text UIProgressBarLoadingText;
    public Image UIProgressBarPanel;

    /// <summary>
    /// Set by Submit and cleared in each close callback, so taps made during the closing animation
    /// are ignored.
    /// </summary>
    private bool isClicked = false;
    /// <summary>
    /// Set by OpenPopUp and cleared when a close finishes. ClosingPopUp reads it to decide whether
    /// to play the overshoot zoom.
    /// </summary>
    public bool isOpened = false;

    void Awake()
    {
        if (Notify == null)
        {
            Notify = this;
        }
    }

    public enum TYPE
    {
        ERROR,
        SUCCESS,
        RATE,
        REVIVAL,
        ERROR_REVIVAL,
        PAUSE,
        FACEBOOK,
        COIN_REVIVAL,
        GIFT_SEND,
        SCORE_SHARE,
        EXIT,
        QUEST_COMPLETE
    };

    // Use this for initialization
    public void Start()
    {
        // A scale of (0,0,1) makes the panel invisible so that ShowingPopUp can grow it from
        // nothing.
        canvas.SetActive(false);
        UIParentPopUp.transform.localScale = new Vector3(0, 0, 1);
    }

    public void ShowProgressBar(Action<bool> isShowing)
    {
        // The callback fires once the bar's zoom has settled, not when the canvas turns on.
        StartCoroutine(ShowingProgressBar((isShown) =>
        {
            isShowing(isShown);
        }));
    }

    public void HideProgressBar()
    {
        // Shrinks and hides only the bar. The shared canvas stays as it is.
        StartCoroutine(HidingProgressBar());
    }

    #region USER_INPUT

    public void GotoHome()
    {
        // Time scale is restored before the closing animation starts. Once the close finishes, the
        // timer circle is reset to full and hidden. A tutorial in progress is ended by restoring
        // the level saved before it and storing tutorial value 2. The game-over event fires last.
        Time.timeScale = 1;
        StartCoroutine(ClosingPopUp(isClosed =>
        {
            isClicked = false;
            CircleManager.Instance.timer.fillAmount = 1;
            CircleManager.Instance.timer.gameObject.SetActive(false);
            if (GlobalData.isInTutorial)
            {
                PlayerPrefs.SetInt("CurrentLevelNumber", PlayerPrefs.GetInt("LevelBeforeTuto"));
                LevelManager.LevelNumber = PlayerPrefs.GetInt("CurrentLevelNumber");
                GlobalData.isInTutorial = false;
                PlayerPrefs.SetInt("FirstTimeTutorial", 2);
            }
            Manager.GameOverEvent();
        }));
    }

    public void RestartLevel()
    {
        // Follows the same order as GotoHome: unfreeze, close, then clear the pause flag and
        // restart the level.
        Time.timeScale = 1;
        StartCoroutine(ClosingPopUp(isClosed =>
        {
            isClicked = false;
            GlobalData.isInPause = false;
            LevelManager.Instance.RestartLevel();
        }));
    }

    public void SoundToggle()
    {
        // The callback is empty. The pause popup reads the sound state back from prefs the next
        // time it opens.
        SoundManager.Instance.ToggleSound(isSoundOn =>
        {
        });
    }

    #endregion

    /// <summary>
    /// Each case below sets all four buttons and every icon object explicitly. The description is
    /// shown by default and is hidden again only by the quest and score-share cases.
    /// </summary>
    public void OpenPopUp(string title, string description, TYPE T)
    {
        isOpened = true;
        canvas.SetActive(true);
        UIPopUpTitle.text = title;
        UIPopUpDescription.text = description;
        UIPopUpDescription.gameObject.SetActive(true);
        // The quest art stays off unless the QUEST_COMPLETE case turns it back on.
        UIQuestImage.SetActive(false);
        switch (T)
        {
            case TYPE.SUCCESS:
                buttons[0].SetActive(false);
                buttons[1].SetActive(false);
                buttons[2].SetActive(true);
                buttons[3].SetActive(false);
                // The single confirm button, index 2, gets the localized OK label.
                buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
                CURRENT_ACTION = TYPE.SUCCESS;
                UIExitImage.SetActive(false);
                UIWowImage.SetActive(false);
                UISuccessImage.SetActive(true);
                UIRevivalImage.SetActive(false);
                UICoinRevivalImage.SetActive(false);
                UIErrorImage.SetActive(false);
                UIPAUSEImage.SetActive(false);
                UIRateImage.SetActive(false);
                UIFacebook.SetActive(false);

                StartCoroutine(ShowingPopUp());
                break;

            case TYPE.QUEST_COMPLETE:
                buttons[0].SetActive(false);
                buttons[1].SetActive(false);
                buttons[2].SetActive(true);
                buttons[3].SetActive(false);
                buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
                // In this layout the quest image takes the place of the description text.
                UIPopUpDescription.gameObject.SetActive(false);
                CURRENT_ACTION = TYPE.QUEST_COMPLETE;
                UIExitImage.SetActive(false);
                UIWowImage.SetActive(false);
                UISuccessImage.SetActive(false);
                UIRevivalImage.SetActive(false);
                UICoinRevivalImage.SetActive(false);
                UIErrorImage.SetActive(false);
                UIPAUSEImage.SetActive(false);
                UIRateImage.SetActive(false);
                UIFacebook.SetActive(false);
                UIQuestImage.SetActive(true);

                StartCoroutine(ShowingPopUp());
                break;

            case TYPE.ERROR:
                buttons[0].SetActive(false);
                buttons[1].SetActive(false);
                buttons[2].SetActive(true);
                buttons[3].SetActive(false);
                buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
                CURRENT_ACTION = TYPE.ERROR;
                UIExitImage.SetActive(false);
                UIWowImage.SetActive(false);
                UISuccessImage.SetActive(false);
                UIRevivalImage.SetActive(false);
                UICoinRevivalImage.SetActive(false);
                UIErrorImage.SetActive(true);
                UIRateImage.SetActive(false);
                UIPAUSEImage.SetActive(false);
                UIFacebook.SetActive(false);

                StartCoroutine(ShowingPopUp());
                break;

            // Has the same layout as ERROR. Keeping its own CURRENT_ACTION makes the parameterless
            // ClosePopUp reload GamePlay afterwards.
            case TYPE.ERROR_REVIVAL:
                buttons[0].SetActive(false);
                buttons[1].SetActive(false);
                buttons[2].SetActive(true);
                buttons[3].SetActive(false);
                buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
                CURRENT_ACTION = TYPE.ERROR_REVIVAL;
                UIExitImage.SetActive(false);
                UIWowImage.SetActive(false);
                UISuccessImage.SetActive(false);
                UIRevivalImage.SetActive(false);
                UICoinRevivalImage.SetActive(false);
                UIErrorImage.SetActive(true);
                UIRateImage.SetActive(false);
                UIPAUSEImage.SetActive(false);
                UIFacebook.SetActive(false);

                StartCoroutine(ShowingPopUp());
                break;

            case TYPE.REVIVAL:
                buttons[0].SetActive(true);
                buttons[1].SetActive(true);
                buttons[2].SetActive(false);
                buttons[3].SetActive(false);
                // Button 0 accepts the revival and button 1 declines it. The coin variant below
                // uses the same pair with a different icon.
                buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.resume));
                buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.no));
                CURRENT_ACTION = TYPE.REVIVAL;
                UIExitImage.SetActive(false);
                UIWowImage.SetActive(false);
                UISuccessImage.SetActive(false);
                UIRevivalImage.SetActive(true);
                UICoinRevivalImage.SetActive(false);
                UIErrorImage.SetActive(false);
                UIRateImage.SetActive(false);
                UIPAUSEImage.SetActive(false);
                UIFacebook.SetActive(false);

                StartCoroutine(ShowingPopUp());
                break;

            case TYPE.COIN_REVIVAL:
                buttons[0].SetActive(true);
                buttons[1].SetActive(true);
                buttons[2].SetActive(false);
                buttons[3].SetActive(false);
                buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.resume));
                buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.no));
                CURRENT_ACTION = TYPE.COIN_REVIVAL;
                UIExitImage.SetActive(false);
                UIWowImage.SetActive(false);
                UISuccessImage.SetActive(false);
                UIRevivalImage.SetActive(false);
                UICoinRevivalImage.SetActive(true);
                UIErrorImage.SetActive(false);
                UIRateImage.SetActive(false);
                UIPAUSEImage.SetActive(false);
                UIFacebook.SetActive(false);

                StartCoroutine(ShowingPopUp());
                break;

            case TYPE.RATE:
                buttons[0].SetActive(true);
                buttons[1].SetActive(true);
                buttons[2].SetActive(false);
                buttons[3].SetActive(false);
                buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.yes));
                buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.later));
                CURRENT_ACTION = TYPE.RATE;
                UIExitImage.SetActive(false);
                UISuccessImage.SetActive(false);
                UIRevivalImage.SetActive(false);
                UIWowImage.SetActive(false);
                UICoinRevivalImage.SetActive(false);
                UIErrorImage.SetActive(false);
                UIRateImage.SetActive(true);
                UIPAUSEImage.SetActive(false);
                UIFacebook.SetActive(false);

                StartCoroutine(ShowingPopUp());
                break;

            case TYPE.EXIT:
                buttons[0].SetActive(true);
                buttons[1].SetActive(true);
                buttons[2].SetActive(false);
                buttons[3].SetActive(false);
                // Button 0 confirms the exit; Submit then quits the application.
                buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.yes));
                buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.no));
                CURRENT_ACTION = TYPE.EXIT;
                UIExitImage.SetActive(true);
                UISuccessImage.SetActive(false);
                UIRevivalImage.SetActive(false);
                UIWowImage.SetActive(false);
                UICoinRevivalImage.SetActive(false);
                UIErrorImage.SetActive(false);
                UIRateImage.SetActive(false);
                UIPAUSEImage.SetActive(false);
                UIFacebook.SetActive(false);

                StartCoroutine(ShowingPopUp());
                break;

            case TYPE.PAUSE:
                buttons[0].SetActive(false);
                buttons[1].SetActive(false);
                buttons[2].SetActive(false);
                buttons[3].SetActive(false);
                // All four buttons are hidden here, even though the label of index 2 is set.
                buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.reset));
                CURRENT_ACTION = TYPE.PAUSE;
                UIExitImage.SetActive(false);
                UISuccessImage.SetActive(false);
                UIRevivalImage.SetActive(false);
                UIWowImage.SetActive(false);
                UICoinRevivalImage.SetActive(false);
                UIErrorImage.SetActive(false);
                UIRateImage.SetActive(false);
                UIPAUSEImage.SetActive(true);
                UIFacebook.SetActive(false);

                UIPAUSEImage.transform.localScale = PV.VECTOR_1;
                // A stored value of 1 means sound is on. Any other value, including a missing key
                // (which reads as 0), shows the toggle off.
                AudioToggle.isOn = PlayerPrefs.GetInt(SoundManager.IS_SOUND) == 1;
                // Appears at once without the zoom. ClosePopUp likewise skips the animation while
                // time scale is 0.
                ShowPopUpInstantly();
                break;

            case TYPE.FACEBOOK:
                buttons[0].SetActive(false);
                buttons[1].SetActive(false);
                buttons[2].SetActive(true);
                buttons[3].SetActive(false);
                buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
                CURRENT_ACTION = TYPE.FACEBOOK;
                UIExitImage.SetActive(false);
                UIWowImage.SetActive(false);
                UISuccessImage.SetActive(false);
                UIRevivalImage.SetActive(false);
                UICoinRevivalImage.SetActive(false);
                UIErrorImage.SetActive(false);
                UIRateImage.SetActive(false);
                UIPAUSEImage.SetActive(false);
                UIFacebook.SetActive(true);

                StartCoroutine(ShowingPopUp());
                break;

            case TYPE.SCORE_SHARE:
                buttons[0].SetActive(false);
                // Shows buttons 1 and 3 rather than the usual 0 and 1 pair.
                buttons[1].SetActive(true);
                buttons[2].SetActive(false);
                buttons[3].SetActive(true);
                buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.yes));
                buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.no));
                CURRENT_ACTION = TYPE.SCORE_SHARE;
                UIExitImage.SetActive(false);
                UISuccessImage.SetActive(false);
                UIRevivalImage.SetActive(false);
                UICoinRevivalImage.SetActive(false);
                UIWowImage.SetActive(true);
                // The description is written into the first child text of the wow image, because
                // the normal description field is hidden below.
                UIWowImage.transform.GetChild(0).GetComponent<Text>().text = description;
                UIErrorImage.SetActive(false);
                UIRateImage.SetActive(false);
                UIPAUSEImage.SetActive(false);
                UIFacebook.SetActive(false);
                UIPopUpDescription.gameObject.SetActive(false);
                com.ralvetro.services.Analytics.AnalyticsService.Report("Wow_Offered");

                StartCoroutine(ShowingPopUp());
                break;
        }
    }

    public void ClosePopUp()
    {
        // A frozen game, such as one under the pause popup, is resumed and the canvas is hidden at
        // once, with no closing animation.
        if (Time.timeScale == 0)
        {
            Manager.Instance.DoResume();
            isOpened = false;
            canvas.SetActive(false);
        }
        else
        {
            StartCoroutine(ClosingPopUp(isClosed =>
            {
                isClicked = false;
                // The quest reward and the revival handling run only in this parameterless close,
                // after the panel has zoomed out.
                if (CURRENT_ACTION == TYPE.QUEST_COMPLETE)
                {
                    QuestService.GiveQuestReward();
                }
                if (CURRENT_ACTION == TYPE.REVIVAL || CURRENT_ACTION == TYPE.ERROR_REVIVAL || CURRENT_ACTION == TYPE.COIN_REVIVAL)
                {
                    // The 25 matches the cost that the coin revival charges in Submit. If a video
                    // or that balance under "vc" is available, the reloaded game is flagged for a
                    // periodic revival before GamePlay is loaded.
                    if (AdScheme.Instance.IsVideoAvailable() || IStore.GetBalance("vc") >= 25)
                    {
                        Manager.isPeriodicRevival = true;
                    }
                    Navigation.Instance.LoadLevel("GamePlay");                    
                
                }
            }));
        }
    }

    public void ClosePopUp(Action<bool> done)
    {
        // Always plays the closing animation, whatever the time scale, and passes its result to
        // done. That result is always true.
        StartCoroutine(ClosingPopUp(isClosed => { done(isClosed); }));
    }

    /// <summary>
    /// Each case closes the popup first and acts in the callback, with two exceptions: EXIT quits
    /// right after starting the close, and PAUSE restarts the level.
    /// </summary>
    public void Submit()
    {
        if (isClicked)
            return;

        isClicked = true;
        switch (CURRENT_ACTION)
        {
            case TYPE.SUCCESS:
                ClosePopUp(isClosed =>
                {
                    isClicked = false;
                });
                break;

            case TYPE.ERROR:
                ClosePopUp(isClosed =>
                {
                    isClicked = false;
                });
                break;

            case TYPE.ERROR_REVIVAL:
                ClosePopUp(isClosed =>
                {
                    isClicked = false;
                });
                break;

            case TYPE.RATE:
                ClosePopUp(isClosed =>
                {
                    // Stores the review flag under RateApp.REVIEW_KEY, reports the event, and
                    // opens the store page, all after the panel has closed.
                    PlayerPrefs.SetInt(RateApp.REVIEW_KEY, 1);
                    com.ralvetro.services.Analytics.AnalyticsService.Report("Rated");
                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.ralvetro.dotzy");
                    isClicked = false;
                    RateApp.isNeedToShow = false;
                });
                break;
            case TYPE.EXIT:
                ClosePopUp(isClosed =>
                {
                });
                // Runs immediately, without waiting for the close callback.
                Application.Quit();
                break;

            case TYPE.REVIVAL:
                ClosePopUp(isClosed =>
                {
                    com.ralvetro.services.Analytics.AnalyticsService.Report("Expert_Revival_Took_By_Video");
                    // A video revival sets the revival offer flag to true, while the coin revival
                    // below sets it to false. Both then fire the revive event.
                    Manager.isToShowRevivalOffer = true;
                    Manager.OnPlayerReviveEvent();
                    isClicked = false;
                });

                break;

            case TYPE.COIN_REVIVAL:
                ClosePopUp(isClosed =>
                {
                    // Spends 25 units of currency, the same amount that the parameterless
                    // ClosePopUp checks for.
                    PurchaseAnim.Instance.TakeCurrency(25);
                    Manager.isToShowRevivalOffer = false;
                    Manager.OnPlayerReviveEvent();
                    isClicked = false;
                });
                break;

            case TYPE.PAUSE:
                // Takes the unfreeze-and-restart path. isClicked is cleared in RestartLevel's
                // callback.
                RestartLevel();
                break;

            case TYPE.FACEBOOK:
                ClosePopUp(isClosed => { isClicked = false; });
                break;
            case TYPE.SCORE_SHARE:

                ClosePopUp(isClosed =>
                {
                    isClicked = false;
                    com.ralvetro.services.Analytics.AnalyticsService.Report("Wow_Taken");
                    // Shares the stored high score once the popup has closed.
                    FBActionHandler.Instance.ShareScoreOnFB(Stat.GetHighScore());
                });
                break;
        }
    }

    //----------- ANIMATION --------------
    private void ShowPopUpInstantly()
    {
        canvas.SetActive(true);
        // Sets the backdrop alpha through Colors.Alpha and the panel to full scale in one step,
        // with no waits.
        NotificationPanel.color = Colors.Alpha(NotificationPanel.color, 200);
        UIParentPopUp.transform.localScale = PV.VECTOR_1;
    }

    IEnumerator ShowingProgressBar(Action<bool> isShown)
    {
        canvas.SetActive(true);
        UIParentProgressBar.SetActive(true);

        // Zooms past full size and then back to it. The text fade starts without being awaited, so
        // isShown(true) fires while the text is still fading.
        StartCoroutine(UIProgressBarLoading.ZoomTo(PV.VECTOR_1_P3, .2f));
        yield return PV.WAIT_FOR_P2;
        StartCoroutine(UIProgressBarLoading.ZoomTo(PV.VECTOR_1, .2f));
        yield return PV.WAIT_FOR_P2;
        StartCoroutine(UIProgressBarLoadingText.FadeTo(1.2f, .2f));

        isShown(true);
    }

    IEnumerator HidingProgressBar()
    {
        // Same overshoot as showing, then a shrink to zero while the text fades out.
        StartCoroutine(UIProgressBarLoading.ZoomTo(PV.VECTOR_1_P3, .2f));
        yield return PV.WAIT_FOR_P2;
        StartCoroutine(UIProgressBarLoading.ZoomTo(PV.VECTOR_0, .2f));
        StartCoroutine(UIProgressBarLoadingText.FadeTo(-.1f, .2f));
        yield return PV.WAIT_FOR_P2;

        // Only the bar is hidden; the canvas stays active.
        UIParentProgressBar.SetActive(false);
    }

    IEnumerator ShowingPopUp()
    {
        // Overshoots PV.VECTOR_1 first and settles back to it, which gives the popup its pop-in
        // effect.
        StartCoroutine(UIParentPopUp.ZoomTo(PV.VECTOR_1_P3, .2f));
        yield return PV.WAIT_FOR_P2;
        StartCoroutine(UIParentPopUp.ZoomTo(PV.VECTOR_1, .2f));
    }

    IEnumerator ClosingPopUp(Action<bool> isClosed)
    {
        // Any close clears RateApp.isNeedToShow.
        RateApp.isNeedToShow = false;
        if (isOpened)
        {
            // The overshoot plays only when a popup is open. The shrink to zero, the hiding of the
            // canvas and the true result happen in every case.
            StartCoroutine(UIParentPopUp.ZoomTo(PV.VECTOR_1_P3, .2f));
        }
        yield return PV.WAIT_FOR_P2;
        StartCoroutine(UIParentPopUp.ZoomTo(PV.VECTOR_0, .2f));
        yield return PV.WAIT_FOR_P2;

        isOpened = false;
        canvas.SetActive(false);

        // Called after isOpened and the canvas are already cleared, so a callback may open a new
        // popup safely.
        isClosed(true);

        yield return null;
    }
}
