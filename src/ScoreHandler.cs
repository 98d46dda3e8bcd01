/*
 * Keeps the GamePlay star label equal to the store balance by listening for currency changes while
 * enabled. The label changes only when the balance changes, and starShadow is never set here.
 */
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The star balance label in GamePlay.
/// </summary>
public class ScoreHandler : MonoBehaviour
{
	public static ScoreHandler Instance;
	public Text star;
	public Text starShadow;

	void Awake()
	{
		Instance = this;
	}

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
		star.text = "" + balance;
	}
}
