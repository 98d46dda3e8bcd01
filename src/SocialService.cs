/*
 * Connects the game to Google Play Games through Unity's Social API, and to Facebook. Start
 * activates Play Games, signs in silently if the stored flag allows it, and initialises Facebook.
 * The static helpers then report scores and achievements, open the platform UIs (signing in on
 * demand), and share links or a screenshot, reporting results through bool callbacks. Login status
 * is persisted in PlayerPrefs, so a sign-out survives restarts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using Services.API;
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class SocialService : MonoBehaviour
{
    private const string IS_LOGGED_IN = "CS_IS_LOGGED_IN";
    
    public static SocialService Instance;

    /// <summary>
    /// Maps level numbers 1 to 30 to achievement ids; a level outside that range unlocks nothing.
    /// </summary>
    private Dictionary<int, string> LEVEL_ACHIEVEMENT_IDS = new Dictionary<int, string>
    {
        {1, "CgkI7M-Gi4gcEAIQAA"},
        {2, "CgkI7M-Gi4gcEAIQAQ"},
        {3, "CgkI7M-Gi4gcEAIQAg"},
        {4, "CgkI7M-Gi4gcEAIQAw"},
        {5, "CgkI7M-Gi4gcEAIQBA"},
        {6, "CgkI7M-Gi4gcEAIQBQ"},
        {7, "CgkI7M-Gi4gcEAIQBg"},
        {8, "CgkI7M-Gi4gcEAIQCA"},
        {9, "CgkI7M-Gi4gcEAIQCQ"},
        {10, "CgkI7M-Gi4gcEAIQCg"},
        {11, "CgkI7M-Gi4gcEAIQCw"},
        {12, "CgkI7M-Gi4gcEAIQDA"},
        {13, "CgkI7M-Gi4gcEAIQDQ"},
        {14, "CgkI7M-Gi4gcEAIQDg"},
        {15, "CgkI7M-Gi4gcEAIQDw"},
        {16, "CgkI7M-Gi4gcEAIQEA"},
        {17, "CgkI7M-Gi4gcEAIQEQ"},
        {18, "CgkI7M-Gi4gcEAIQEg"},
        {19, "CgkI7M-Gi4gcEAIQEw"},
        {20, "CgkI7M-Gi4gcEAIQFA"},
        {21, "CgkI7M-Gi4gcEAIQFQ"},
        {22, "CgkI7M-Gi4gcEAIQFg"},
        {23, "CgkI7M-Gi4gcEAIQFw"},
        {24, "CgkI7M-Gi4gcEAIQGA"},
        {25, "CgkI7M-Gi4gcEAIQGQ"},
        {26, "CgkI7M-Gi4gcEAIQGg"},
        {27, "CgkI7M-Gi4gcEAIQGw"},
        {28, "CgkI7M-Gi4gcEAIQHA"},
        {29, "CgkI7M-Gi4gcEAIQHQ"},
        {30, "CgkI7M-Gi4gcEAIQHg"}
    };
    
    private void Awake()
    {
        Init();
    }

    private void Start()
    {
        PlayGamesPlatform.DebugLogEnabled = false;
        // Activation must come before CheckLogin, since it makes Play Games the platform behind
        // Social.localUser.
        PlayGamesPlatform.Activate();
        CheckLogin();
        InitFacebook();
    }

    private void Init()
    {
        if (Instance == null) {
            Instance = this;
        }
    }

    private void OnEnable()
    {
        Manager.scoreIncreased += ScoreIncreased;
    }

    private void OnDisable()
    {
        Manager.scoreIncreased -= ScoreIncreased;
    }

    void ScoreIncreased()
    {
    }
    
    public void UnlockLevelAchievement()
    {
        // Tutorial levels never unlock achievements.
        if (GlobalData.isInTutorial) return;

        if (LEVEL_ACHIEVEMENT_IDS.ContainsKey(LevelManager.CurrentLevel())){
            UnlockAchievement(LEVEL_ACHIEVEMENT_IDS[LevelManager.CurrentLevel()]);
        }
    }

    void InitFacebook()
    {
        if (!FB.IsInitialized) {
            // FB.Init completes asynchronously, and InitCallback activates the app once
            // initialisation has succeeded.
            FB.Init(InitCallback, OnHideUnity);
        } else {
            FB.ActivateApp();
        }
    }

    private void InitCallback()
    {
        if (FB.IsInitialized) {
            FB.ActivateApp();
        } else {

        }
    }
    
    private void OnHideUnity(bool isGameShown)
    {
    }
    
    public static void ShareOnFacebook(Action<bool> success)
    {
        FB.ShareLink(new Uri("https://app-link.example/share"),
	        Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.shared_title)), 
	        Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.download_this_amazing_game)), 
	        new Uri("https://media.example/common/fb/dotzy.png"),
	        delegate(IShareResult result) {
		        // A cancelled share or any non-empty error reports false; everything else counts
		        // as success.
		        if (result.Cancelled || !String.IsNullOrEmpty(result.Error)) {
			        success(false);
		        } else {
			        success(true);
		        }
	        }
        );
    }
    
    public static void ShareScoreOnFB(Action<bool> success)
    {
        FB.ShareLink(new Uri("https://app-link.example/share"),
	        "My highscore in Hammer is " + Stat.GetHighScore(), 
	        Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.download_this_amazing_game)), 
	        new Uri("https://media.example/common/fb/dotzy.png"),
	        delegate(IShareResult result) {
		        if (result.Cancelled || !String.IsNullOrEmpty(result.Error)) {
			        success(false);
		        } else {
			        success(true);
		        }
	        }
        );
    }

    public static void InviteOnFacebook(Action<bool> success)
    {
        // Success needs both no cancellation and a null or empty error; every other outcome falls
        // through to false.
        FB.Mobile.AppInvite(new Uri("https://app-link.example/share"), new Uri("https://media.example/common/fb/dotzy.png"), delegate(IAppInviteResult result) {
            if (!result.Cancelled) {
                if (result.Error == null || result.Error == string.Empty){
                    success(true);
                    return;
                }
            } 
            success(false);
        });
    }

 

    private void CheckLogin()
    {
        // Automatic sign-in is tried only when the stored flag reads logged in, and its result is
        // ignored.
        if (IsAlreadyLoggedIn())
        {
            Login(delegate(bool success)
            {

            });   
        }
    }
    
    public static void Login(Action<bool> success)
    {
        // An already authenticated user gets an immediate true without the stored flag being
        // touched. Otherwise the stored flag follows the outcome of the authentication attempt.
        if (!Social.localUser.authenticated) {
            Social.localUser.Authenticate(done => {
                if (done) {
                    SetLoginStatus(true);
                    success(true);
                } else {
                    SetLoginStatus(false);
                    success(false);
                }
            });
        } else
        {
            success(true);
        }
    }

    public static void UnlockAchievement(string id)
    {
        // Unlocks by reporting 100 percent progress. When no user is signed in the call is
        // dropped, not queued.
        if (Social.localUser.authenticated) {
            Social.ReportProgress(id, 100f, success => {

            });
        }
    }

    
    public static void SetScore(int score) {
        // Only positive scores from a signed-in user reach the leaderboard, so 0 is never posted.
        if (Social.localUser.authenticated && score>0) {
            Social.ReportScore(score, "CgkI7M-Gi4gcEAIQBw", success => {
                if (success) {
                  
                } else {
                 
                }
            });

        }
    }
    
    public static void ShowLeaderBoard() {
        if (Social.localUser.authenticated) {
            Social.ShowLeaderboardUI();
        } else {
            // When not signed in, a sign-in is tried first. The leaderboard shows only if it
            // succeeds; otherwise an error popup appears.
            Login(delegate(bool success)
            {
                if (success)
                {
                    Social.ShowLeaderboardUI();
                }
                else
                {
	                Notification.Notify.OpenPopUp(
		                Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.oops)), 
		                Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.there_was_a_problem_connection_to_the_network)),
		                Notification.TYPE.ERROR
		            );
                }
            });   
        }
    }

    public static void ShowAchievement() {
        if (Social.localUser.authenticated) {
            Social.ShowAchievementsUI();
        } else {
            // Same sign-in-then-show flow as the leaderboard.
            Login(delegate(bool success)
            {
                if (success)
                {
                    Social.ShowAchievementsUI();
                }
                else
                {
	                Notification.Notify.OpenPopUp(
		                Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.oops)), 
		                Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.there_was_a_problem_connection_to_the_network)),
		                Notification.TYPE.ERROR
		            );
                }
            });   
        }
    }
    
    public static void LogOut()
    {
        // Storing logged out means the next Start skips the automatic sign-in.
        SetLoginStatus(false);
        PlayGamesPlatform.Instance.SignOut();
    }

    private static bool IsAlreadyLoggedIn()
    {
        // Logged in is stored as 0 and logged out as 1. A fresh install with no key therefore
        // counts as logged in, and CheckLogin tries to sign in.
        return PlayerPrefs.GetInt(IS_LOGGED_IN) == 0;
    }
    
    private static void SetLoginStatus(bool loggedIn)
    {
        PlayerPrefs.SetInt(IS_LOGGED_IN, loggedIn ? 0 : 1);
    }

    private static bool IsAchievementAlreadyUnlocked(string id)
    {
        // Reads a flag stored under the achievement id itself, where 1 means unlocked.
        return PlayerPrefs.GetInt(id) == 1;
    }

    public void Share(string title, string message)
    {
        StartCoroutine(Sharing(title, message));
    }
    
    private IEnumerator Sharing(string title, string message)
    {
        // Waiting for the end of the frame lets the whole frame render before ReadPixels copies
        // the screen.
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        // Copies the full screen into the texture starting at its bottom-left corner; Apply then
        // uploads the pixels.
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        ShareAPI.ShareImage(title, message, tex);
        // The texture is destroyed as soon as ShareImage returns, so the share must have read its
        // pixels by then.
        Destroy(tex);
    }
}
