/*
 * Handles the game scene's Facebook calls. Sharing the score hands ShowResult to SocialService as
 * its callback. SendScore posts a value to the Graph API scores edge. ShowResult then opens either
 * a localized thank-you pop-up or a network-error pop-up.
 */
using Facebook.Unity;
using UnityEngine;

public class FBActionHandler : MonoBehaviour
{
	public static FBActionHandler Instance;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// SocialService puts the saved high score in the post.
	/// </summary>
	public void ShareScoreOnFB(int score)
	{
		SocialService.ShareScoreOnFB(ShowResult);
	}

	public void SendScore(int level)
	{
		// The level number is sent as the score query value in a POST to /me/scores.
		FB.API("/me/scores?score=" + level, HttpMethod.POST);
	}

	public static void ShowResult(bool success)
	{
		if (success)
		{
			Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.facebook)),
				Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.thanks_for_sharing)), Notification.TYPE.FACEBOOK);
		}
		else
		{
			Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.oops)),
				Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.there_was_a_problem_connection_to_the_network)), Notification.TYPE.ERROR);
		}
	}
}
