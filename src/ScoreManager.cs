/*
 * Tracks the in-run score and the currency count shown in the HUD. Score lives in static fields so
 * it outlives this component, and Start resets it unless a revival is in progress. Manager's
 * scoreIncreased and rubyScoreIncreased events drive the updates while the component is enabled.
 * At run end, SaveHighScore records lastScore and raises the best score persisted under "key_hs".
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
	public static int highScore;
    public static int lastScore;

    public static ScoreManager Instance;

    public static int score = 0;

    public Text UIGamePlayScore;
    public Text UIRubyScore;

    public static int starScore;

    Vector3 initScale;

    public static bool isHighScore;

    int percentProgress = 1;

    private void Awake()
    {
        // The first instance wins, and a later copy leaves Instance pointing at the earlier one.
        if (Instance == null) {
            Instance = this;
        }
    }
	
    void Start()
	{
        // A revived run keeps its score, so the reset is skipped whenever either revival flag is
        // set.
        if (!AdService.IS_IN_REVIVAL && !Manager.isPeriodicRevival)
        {
            score = 0;
        }

        if (UIRubyScore != null)
        {
            UIRubyScore.text = string.Empty + Stat.GetRubyScore();
        }
	    
        if (UIGamePlayScore != null)
        {
            UIGamePlayScore.text = score.ToString();
        }

        if (GlobalData.isInTutorial)
        {
            UIRubyScore.gameObject.SetActive(false);
            UIGamePlayScore.gameObject.SetActive(false);
        }
        else
        {
            UIRubyScore.gameObject.SetActive(true);
        }
    }

    void Later()
    {

    }


    public void EnableInGameMenu()
    {
        UIRubyScore.gameObject.SetActive(true);
        UIGamePlayScore.gameObject.SetActive(true);

        if (GlobalData.isInTutorial)
        {
        }

        UIRubyScore.transform.parent.gameObject.SetActive(true);
    }

	void StartOld()
    {
        SetHighScore();
    }



    private void OnEnable()
    {
        // Paired with OnDisable so a disabled or destroyed manager stops receiving Manager events.
        Manager.scoreIncreased += ScoreIncreased;
        Manager.rubyScoreIncreased += RubyScoreIncreased;
    }

    private void OnDisable()
    {
        Manager.scoreIncreased -= ScoreIncreased;
        Manager.rubyScoreIncreased -= RubyScoreIncreased;
    }


    void RubyScoreIncreased()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.giveStar);
        // Each event grants exactly one unit of "vc", and the label then shows the store balance,
        // not a local counter.
        IStore.Give("vc", 1);
        
        if (UIRubyScore != null)
        {
            UIRubyScore.text = string.Empty + IStore.GetBalance("vc");
        }
    }

    IEnumerator PingPongAnimation(GameObject go, float offset = 0.2f, float delay = 0.1f)
    {
        // Waits for the zoom to the enlarged scale to finish before zooming back to 1; with offset
        // 0.2 the peak is 1.2.
        yield return StartCoroutine(Actions.ZoomTo(go, new Vector3(1f + offset, 1f + offset, 1f), delay));
                StartCoroutine(Actions.ZoomTo(go, new Vector3(1f, 1f, 1f), delay));
    }
        
    void DisablePercentage()
    {
    

    }

    public void ScoreIncreased()
    {
		score++;

        // Progress toward the best score, clamped to 0..1. A best of 0 makes a positive score
        // divide to infinity, which clamps to 1.
        float percentage = Mathf.Clamp01(score / (float)Stat.GetHighScore());

        // Crosses one quarter at a time. With best 40, score 10 reaches 25% and moves
        // percentProgress to 2, so the next step needs 50%. After 75% it stops at 4.
        if ((percentage*100f) >= percentProgress * 25 && percentProgress<4)
        {
            percentProgress++;
            // Cancelling first restarts the 2-second timer instead of queueing a second call.
            CancelInvoke("DisablePercentage");
            Invoke("DisablePercentage", 2f);
        }

        if (UIGamePlayScore != null)
        {
            UIGamePlayScore.text = score.ToString();
        }
		
    }
	
	public void SetHighScore()
	{
		if (PlayerPrefs.GetInt("HighScore") < score)
		    PlayerPrefs.SetInt("HighScore", score);
	}
	
	public void ShareScoreInFB()
	{
        FBActionHandler.Instance.ShareScoreOnFB(Stat.GetHighScore());
	}

    public void ScoreBasedAnalytics(int myScore)
    {
    }
	
	public void SaveHighScore(){

        if (GlobalData.isInTutorial)
        {
            return;
        }

        if (UIGamePlayScore != null)
        {
            UIGamePlayScore.text = score.ToString();
        }

		int storedHighScore = PlayerPrefs.GetInt("key_hs");

        ScoreBasedAnalytics(score);
        com.ralvetro.services.PushNotificationService.PushNotificationHandler.Instance.SetPlayerExpertise(score);
	    

        lastScore = score;
        if (FBActionHandler.Instance)
        {
            // Sends the unlocked level count, not the score, and only when a FBActionHandler
            // instance exists.
            FBActionHandler.Instance.SendScore(LevelManager.LevelUnlocked());
        }
  


        // Only a strictly higher score replaces the stored best and sets isHighScore; an equal
        // score leaves both untouched.
        if (score > storedHighScore)
        {

   

            PlayerPrefs.SetInt("key_hs", score);
            storedHighScore = score;
            isHighScore = true;
   
        }
		
	}

    public void SetScoreToGameOverUI()
    {
      
    }  
	
	public void IncreaseScore()
    {
        StartCoroutine(IncreasingScore());
    }
	
	public void HideScore()
    {
		StartCoroutine(
			Actions.ZoomTo(
				UIGamePlayScore.gameObject, 
				PV.VECTOR_0,
				0.2f
			));
        
    }
	
	public void ResetScore()
    {
		// "00" pads to two digits, so 0 shows as "00" and later 5 as "05". Zero scale hides the
		// label until something scales it up again.
		UIGamePlayScore.text = 0.ToString("00");
		UIGamePlayScore.transform.localScale = Vector3.zero;
    }
	
	public void SyncScoreWithCloud()
	{
		SocialService.SetScore(PlayerPrefs.GetInt("key_hs"));
	}
	
	public static void SaveLastScore()
	{
		PlayerPrefs.SetInt("lastScore", score);
	}
	
	public static int GetLastScore()
	{
		return PlayerPrefs.GetInt("lastScore");
	}
	
	public void GiveStar()
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.giveStar);
        if (!GlobalData.isInTutorial){
            
            // The sound plays even in the tutorial, but currency is granted only outside it.
            IStore.Give("vc", 1);
        }
	}

	
	IEnumerator IncreasingScore()
	{
		score++;
		UIGamePlayScore.text = score.ToString("00");
		SoundManager.Instance.PlaySound(SoundManager.Instance.scoreCollect);
		yield return PV.WAIT_FOR_P2;
	}
	
}
