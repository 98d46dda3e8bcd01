// Stand-in for SOOMLA's store (Soomla.Store): the virtual economy only, with balances kept in
// PlayerPrefs. Nothing here is bought with real money.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
    public abstract class PurchaseType { }

    public class PurchaseWithVirtualItem : PurchaseType
    {
        public string TargetItemId;
        public int Amount;
        public PurchaseWithVirtualItem(string targetItemId, int amount) { TargetItemId = targetItemId; Amount = amount; }
    }

    public class VirtualItem
    {
        public string Name, ItemId;
        public VirtualItem(string name, string itemId) { Name = name; ItemId = itemId; }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string itemId) : base(name, itemId) { }
    }

    public class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType;
        public PurchasableVirtualItem(string name, string itemId, PurchaseType purchaseType) : base(name, itemId) { PurchaseType = purchaseType; }
    }

    public static class StoreEvents
    {
        public static event Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
        internal static void CurrencyChanged(VirtualCurrency vc, int balance, int added) => OnCurrencyBalanceChanged?.Invoke(vc, balance, added);
    }

    public static class StoreInfo
    {
        static readonly Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();
        public static bool Initialized => items.Count > 0;
        public static void Initialize(params VirtualItem[] catalogue)
        {
            foreach (var item in catalogue) items[item.ItemId] = item;
        }
        public static VirtualItem GetItemByItemId(string itemId) => items.TryGetValue(itemId, out var item) ? item : null;
    }

    public static class StoreInventory
    {
        const string KEY = "soomla_balance_";
        /// <summary>
        /// Any id, known or not, reads its saved balance, which is 0 if never set. SOOMLA throws
        /// for an unknown id.
        /// </summary>
        public static int GetItemBalance(string itemId) => PlayerPrefs.GetInt(KEY + itemId);

        public static void GiveItem(string itemId, int amount) => Change(itemId, amount);

        public static void TakeItem(string itemId, int amount) => Change(itemId, -Math.Min(amount, GetItemBalance(itemId)));

        static void Change(string itemId, int amount)
        {
            // An unknown id throws ArgumentException here, whereas SOOMLA throws its
            // VirtualItemNotFoundException.
            var item = StoreInfo.GetItemByItemId(itemId) ?? throw new ArgumentException("Unknown item " + itemId);
            PlayerPrefs.SetInt(KEY + itemId, GetItemBalance(itemId) + amount);
            if (item is VirtualCurrency vc) StoreEvents.CurrencyChanged(vc, GetItemBalance(itemId), amount);
        }
    }
}
