/*
 * Wraps Soomla's inventory for the "vc" star currency and for one character good per price. Every
 * public call runs Init first. Init registers the currency and the items only once, guarded by
 * StoreInfo.Initialized.
 */
using Soomla.Store;

/// <summary>
/// The virtual economy: the "vc" stars and one good per character ("char0", "char1", ...) paid in
/// stars.
/// </summary>
public static class IStore
{
	/// <summary>
	/// Index i is the star price of item "char" + i, so char0 costs 0 and char5 costs 150.
	/// </summary>
	public static readonly int[] CHARACTER_PRICES = { 0, 25, 50, 75, 100, 150 };

	static void Init()
	{
		if (StoreInfo.Initialized)
		{
			return;
		}
		StoreInfo.Initialize(new VirtualCurrency("Stars", "vc"));
		for (int i = 0; i < CHARACTER_PRICES.Length; i++)
		{
			StoreInfo.Initialize(new PurchasableVirtualItem("Character " + i, "char" + i, new PurchaseWithVirtualItem("vc", CHARACTER_PRICES[i])));
		}
	}

	public static void Give(string itemId, int amount)
	{
		Init();
		StoreInventory.GiveItem(itemId, amount);
	}

	public static void Take(string itemId, int amount)
	{
		Init();
		StoreInventory.TakeItem(itemId, amount);
	}

	public static int GetBalance(string itemId)
	{
		Init();
		return StoreInventory.GetItemBalance(itemId);
	}

	public static bool IsPurchased(string itemId)
	{
		// Owned means a balance above zero, so any positive count counts as owned.
		return GetBalance(itemId) > 0;
	}
}
