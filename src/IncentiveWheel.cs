/*
 * Shows the star balance in the wheel scene. Awake sets it once from IStore. Soomla's currency
 * event then updates it while the component is enabled.
 */
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prize wheel scene's star balance label.
/// </summary>
public class IncentiveWheel : MonoBehaviour
{
	public static IncentiveWheel Instance;
	public Text UIBalance;
	public Text UIBalanceShadow;

	void Awake()
	{
		Instance = this;
		UIBalance.text = "" + IStore.GetBalance("vc");
	}

	void OnEnable()
	{
		// Subscribing in OnEnable and unsubscribing in OnDisable stops updates whenever the
		// component is disabled.
		StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
	}

	void OnDisable()
	{
		StoreEvents.OnCurrencyBalanceChanged -= OnCurrencyBalanceChanged;
	}

	void OnCurrencyBalanceChanged(VirtualCurrency vc, int balance, int amountAdded)
	{
		UIBalance.text = "" + balance;
	}
}
