using UnityEngine;

/// <summary>
/// One sprite per character, by index.
/// </summary>
public class StoreSprites : MonoBehaviour
{
	public static StoreSprites Instance;
	public Sprite[] charSprites;

	void Awake()
	{
		Instance = this;
	}
}
