using UnityEngine;

/// <summary>
/// Holds the level number, kept under "CurrentLevelNumber", and moves to the next level when the last
/// target of one is taken.
/// </summary>
public class LevelManager : MonoBehaviour
{
	public static LevelManager Instance;
	public static int LevelNumber = 1;
	public Levels level;
	public GameObject levelPopup;
	public GameObject starUI;
	public CelebrationParticleSystem celebration;

	void Awake()
	{
		Instance = this;
		LevelNumber = Mathf.Max(1, PlayerPrefs.GetInt("CurrentLevelNumber"));
	}

	void Start()
	{
		// The levels are laid out for a 1080 x 1920 screen; other shapes stretch the walls and spikes.
		float scale = (Screen.height / (float)Screen.width) / (1920f / 1080f);
		level.ScaleObstacles(scale);
		level.ScaleSpikes(scale);
	}

	public static int CurrentLevel()
	{
		return LevelNumber;
	}

	public static int LevelUnlocked()
	{
		return Mathf.Max(LevelNumber, PlayerPrefs.GetInt("LevelUnlocked"));
	}

	public void OpenLevelPopup()
	{
		SoundManager.Instance.PlayLevelCompleteSound();
		SocialService.Instance.UnlockLevelAchievement();
		LevelNumber++;
		PlayerPrefs.SetInt("CurrentLevelNumber", LevelNumber);
		PlayerPrefs.SetInt("LevelUnlocked", LevelUnlocked());
		CircleManager.Instance.gamepause = true;

		GameObject banner = levelPopup.transform.GetChild(0).gameObject;
		levelPopup.SetActive(true);
		banner.SetActive(true);
		banner.transform.localScale = Vector3.zero;
		CelebrationParticleSystem party = Instantiate(celebration, celebration.transform.parent);
		party.gameObject.SetActive(true);
		LeanTween.scale(banner, Vector3.one, 0.3f).setEaseOutBack();
		LeanTween.scale(banner, Vector3.zero, 0.2f).setDelay(1.2f).setOnComplete(delegate {
			banner.SetActive(false);
			party.Disable();
		});

		CircleManager.Instance.ClearTarget();
		CircleManager.Instance.StartCoroutine(CircleManager.Instance.ResetDestination(1.5f));
	}

	public void RestartLevel()
	{
		CircleManager.Instance.gamepause = true;
		CircleManager.Instance.ClearTarget();
		CircleManager.Instance.ClearCollectables();
		CircleManager.Instance.StartCoroutine(CircleManager.Instance.ResetDestination(0.5f));
	}
}
