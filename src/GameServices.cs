using UnityEngine;

/// <summary>
/// Kept across scene loads: the current level colour.
/// </summary>
public class GameServices : MonoBehaviour
{
	public static GameServices Instance;
	public Color bgColor;

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
