/*
 * Adds up play time while GlobalData.isInGamePlay is set. The getters read the saved high score
 * and the star balance.
 */
using UnityEngine;

/// <summary>
/// Counts the seconds played and reads the saved scores.
/// </summary>
public class Stat : MonoBehaviour
{
	public static Stat Instance;
	private float seconds;

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		if (GlobalData.isInGamePlay)
		{
			seconds += Time.deltaTime;
		}
	}

	public void StopCountingSeconds()
	{
		// Only whole seconds are saved, and the fraction carries over: 12.7 saves 12 and keeps
		// 0.7.
		int whole = (int)seconds;
		seconds -= whole;
		PlayerPrefs.SetInt("stat_SecondsPlayed", PlayerPrefs.GetInt("stat_SecondsPlayed") + whole);
	}

	public static int GetHighScore()
	{
		return PlayerPrefs.GetInt("key_hs");
	}

	public static int GetRubyScore()
	{
		return IStore.GetBalance("vc");
	}
}
