/*
 * Shows the shop's character entries and the star balance. Awake copies the inspector's characters
 * into the static platforms list and fills the balance label, and Start relies on that list. Start
 * marks each entry owned or locked by whether IStore.IsPurchased accepts the entry's name. It then
 * marks the saved current character owned, selected and unlocked. While the page is enabled, every
 * currency change rewrites the balance label.
 */
using System.Collections.Generic;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;

public enum PType
{
	CHARACTER,
	HAMMER,
	BALL
}

/// <summary>
/// The shop: the entries' owned state, the selected entry and the star balance.
/// </summary>
public class PurchasePage : MonoBehaviour
{
	public static PurchasePage Instance;
	public static List<GameObject> hammers = new List<GameObject>();
	public static List<GameObject> platforms = new List<GameObject>();
	public static List<GameObject> ballList = new List<GameObject>();
	public GameObject[] characters;
	public Text UIStarBalance;
	public Text UIStarShadow;
	[HideInInspector]
	public PlayerInfo selectedPlayer;

	void Awake()
	{
		Instance = this;
		platforms = new List<GameObject>(characters);
		UIStarBalance.text = "" + IStore.GetBalance("vc");
	}

	void Start()
	{
		foreach (GameObject entry in platforms)
		{
			SetPlayerStatus(entry.GetComponent<PlayerInfo>(), IStore.IsPurchased(entry.name), false);
		}
		// PlayerPrefs.GetInt gives 0 for a missing key, so with nothing saved the first entry
		// becomes the current one.
		PlayerInfo current = platforms[PlayerPrefs.GetInt(PlayerPurchaseManager.CURRENT_CHARACTER)].GetComponent<PlayerInfo>();
		SetPlayerStatus(current, true, true);
		current.SetUnlock();
	}

	/// <summary>
	/// The handler is added here and removed in OnDisable, so a hidden or destroyed page gets no
	/// balance updates.
	/// </summary>
	void OnEnable()
	{
		StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
	}

	void OnDisable()
	{
		StoreEvents.OnCurrencyBalanceChanged -= OnCurrencyBalanceChanged;
	}

	void OnCurrencyBalanceChanged(VirtualCurrency vc, int balance, int amountAdded)
	{
		UIStarBalance.text = "" + balance;
	}

	public void SetSelectedPlayer(PlayerInfo p)
	{
		selectedPlayer = p;
	}

	/// <summary>
	/// An owned entry shows its character and hides its price; a locked one shows the price.
	/// </summary>
	public static void SetPlayerStatus(PlayerInfo p, bool purchased, bool selected)
	{
		p.price.SetActive(!purchased);
		p.lockedItemImage.SetActive(purchased);
		p.bg.sprite = selected ? p.selectedSprite : p.deslectedSprite;
	}
}
