/*
 * Offers a rate-the-app popup once the played-games count passes a threshold that rises with each
 * offer. The offer count is kept in PlayerPrefs, and offers stop for good once the review key is
 * nonzero.
 */
using UnityEngine;

public class RateApp : MonoBehaviour
{

public  const string REVIEW_KEY = "reviewKey";
public static bool isNeedToShow ;

public static int rateInterval = 30;


public static bool CheckForReviewApp()
    {
        

        if (PlayerPrefs.GetInt(REVIEW_KEY)==0)
        {
            // The threshold grows by rateInterval per offer: with RateCount 0 it is 30 games,
            // after one offer 60, then 90.
            int reviewGameCount = (PlayerPrefs.GetInt("RateCount")*rateInterval) + rateInterval;
            if (PlayerPrefs.GetInt("stat_GamePlayed") >= reviewGameCount)
            {
                // The counter is raised before the popup shows, so the next threshold moves up
                // even if the player dismisses it.
                PlayerPrefs.SetInt("RateCount", PlayerPrefs.GetInt("RateCount") + 1);
                com.ralvetro.services.Analytics.AnalyticsService.Report("Rate_Offered");
                isNeedToShow = true;
                ShowReview();
                return true;
            }
        }
        
        return false;
    }


    public static void ShowReview()
    {
        
    Notification.Notify.OpenPopUp(
	    Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.rate)), 
	    Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.enjoying_the_game)),
	    Notification.TYPE.RATE
    );
    }
}
