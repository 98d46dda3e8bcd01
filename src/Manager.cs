using UnityEngine;

/// <summary>
/// Starts a round from the home screen, pauses it, and decides what follows its end: a revival offer
/// or the home screen.
/// </summary>
public class Manager : MonoBehaviour
{
	public static Manager Instance;
	public static event System.Action scoreIncreased;
	public static event System.Action rubyScoreIncreased;
	public static bool wasInGameplay;
	public static bool gameStarted;
	public static bool isPeriodicRevival;
	public static bool isToShowRevivalOffer;
	public static int currentBaseIndex;
	public GameObject homeMenu;
	public float startDelay = 0.5f;

	void Awake()
	{
		Instance = this;
		// A fresh GamePlay is the home screen: no round has been played since it loaded.
		GlobalData.isInGamePlay = false;
		GlobalData.isInPause = false;
		GlobalData.hasGameStarted = false;
		wasInGameplay = false;
	}

	void Start()
	{
		// After a revive the round starts by itself; otherwise the home screen may ask for a rating.
		if (AdService.IS_IN_REVIVAL)
		{
			Play();
		}
		else
		{
			RateApp.CheckForReviewApp();
		}
	}

	public static void ScoreIncreaseEvent()
	{
		if (scoreIncreased != null) scoreIncreased();
	}

	public static void RubyScoreIncreaseEvent()
	{
		if (rubyScoreIncreased != null) rubyScoreIncreased();
	}

	public void Play()
	{
		if (!AdService.IS_IN_REVIVAL)
		{
			isPeriodicRevival = false;
			ScoreManager.score = 0;
		}
		GlobalData.isInGamePlay = true;
		GlobalData.hasGameStarted = true;
		gameStarted = true;
		// The first launch plays the tutorial; the level reached is kept to return to afterwards.
		if (PlayerPrefs.GetInt("FirstTimeTutorial") == 0)
		{
			PlayerPrefs.SetInt("LevelBeforeTuto", PlayerPrefs.GetInt("CurrentLevelNumber"));
			GlobalData.isInTutorial = true;
			CircleManager.Instance.tutorialObj.SetActive(true);
			CircleManager.Instance.tutoText.SetActive(true);
		}
		else
		{
			wasInGameplay = true;
		}
		homeMenu.SetActive(false);
		CircleManager.Instance.circle1.gameObject.SetActive(true);
		CircleManager.Instance.timer.gameObject.SetActive(true);
		ScoreManager.Instance.EnableInGameMenu();
		SoundManager.Instance.PlayLevelStartSound();
		CircleManager.Instance.StartCoroutine(CircleManager.Instance.ResetDestination(startDelay));
	}

	public void DoPause()
	{
		Time.timeScale = 0;
		GlobalData.isInPause = true;
		Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.pause)), "", Notification.TYPE.PAUSE);
	}

	public void DoResume()
	{
		Time.timeScale = 1;
		GlobalData.isInPause = false;
	}

	/// <summary>
	/// A round that ended by itself (a spike or the timer cleared isInGamePlay) may be revived once;
	/// any other end goes back to the home screen.
	/// </summary>
	public static void GameOverEvent()
	{
		bool endedByItself = !GlobalData.isInGamePlay;
		GlobalData.isInGamePlay = false;
		if (!GlobalData.isInTutorial)
		{
			ScoreManager.Instance.SaveHighScore();
			ScoreManager.SaveLastScore();
			ScoreManager.Instance.SyncScoreWithCloud();
			PlayerPrefs.SetInt("stat_GamePlayed", PlayerPrefs.GetInt("stat_GamePlayed") + 1);
			if (endedByItself && !AdService.IS_IN_REVIVAL)
			{
				if (AdScheme.Instance.IsVideoAvailable())
				{
					Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.revive)),
						Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.watch_video_to_continue)), Notification.TYPE.REVIVAL);
					return;
				}
				if (IStore.GetBalance("vc") >= 25)
				{
					Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.revive)),
						Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.continue_for_25_stars)), Notification.TYPE.COIN_REVIVAL);
					return;
				}
			}
		}
		AdService.IS_IN_REVIVAL = false;
		isPeriodicRevival = false;
		GlobalData.isInTutorial = false;
		Navigation.Instance.LoadLevel("GamePlay");
	}

	public static void OnPlayerReviveEvent()
	{
		// A revival by video goes on only when the video completes; otherwise the round ends as a declined revival.
		if (isToShowRevivalOffer)
		{
			AdService.ShowVideo(completed =>
			{
				isToShowRevivalOffer = false;
				isPeriodicRevival = !completed;
				AdService.IS_IN_REVIVAL = completed;
				Navigation.Instance.LoadLevel("GamePlay");
			});
			return;
		}
		AdService.IS_IN_REVIVAL = true;
		Navigation.Instance.LoadLevel("GamePlay");
	}
}
