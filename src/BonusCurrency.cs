using System.Collections;
using UnityEngine;

/// <summary>
/// The shop's random unlock: a character for 25 stars.
/// </summary>
public class BonusCurrency : MonoBehaviour
{
	public static BonusCurrency Instance;
	public GameObject unlockCharacterButton;
	public GameObject characterUnlockSuccess;

	void Awake()
	{
		Instance = this;
	}

	IEnumerator Start()
	{
		characterUnlockSuccess.SetActive(false);
		// PlayerPurchaseManager sets its Instance in its own Start.
		yield return null;
		PlayerPurchaseManager.Instance.CheckToShowPlayer();
	}

	public void UnlockCharacter(GameObject item)
	{
		characterUnlockSuccess.SetActive(true);
		unlockCharacterButton.SetActive(false);
		PurchaseAnim.Instance.TakeCurrency(25);
		item.GetComponent<PlayerInfo>().Unlock();
	}
}
