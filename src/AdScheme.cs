using UnityEngine;

public enum VideoType
{
	UNLOCK_ITEM
}

public class AdScheme : MonoBehaviour
{
	public static AdScheme Instance;

	void Awake()
	{
		Instance = this;
	}

	public bool IsVideoAvailable()
	{
		return AdService.IsVideoAvailable();
	}

	/// <summary>
	/// A watched UNLOCK_ITEM video unlocks the entry PurchasePage recorded.
	/// </summary>
	public void ShowVideoAd(VideoType type)
	{
		if (!IsVideoAvailable())
		{
			return;
		}
		AdService.ShowVideo(completed =>
		{
			if (completed && type == VideoType.UNLOCK_ITEM)
			{
				PurchasePage.Instance.selectedPlayer.Unlock();
			}
		});
	}
}
