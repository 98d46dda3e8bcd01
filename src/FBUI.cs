using UnityEngine;

/// <summary>
/// The Facebook bar on the home screen: share, invite and share the high score.
/// </summary>
public class FBUI : MonoBehaviour
{
	public static FBUI Instance;
	public GameObject fbButton;
	public GameObject backdrop;

	void Awake()
	{
		Instance = this;
	}

	public void ToggleFBBar(Transform button)
	{
		backdrop.SetActive(!backdrop.activeSelf);
	}

	public void ShareOnFacebook()
	{
		SocialService.ShareOnFacebook(FBActionHandler.ShowResult);
	}

	public void InviteOnFacebook()
	{
		SocialService.InviteOnFacebook(FBActionHandler.ShowResult);
	}

	public void ShareScore()
	{
		FBActionHandler.Instance.ShareScoreOnFB(Stat.GetHighScore());
	}
}
