// Stand-in for the billing SDK (Unibill): Unibiller with the purchasable items of the inventory resource
// "unibillInventory.json" (src/Resources/unibillInventory.json.txt). Initialise makes the biller ready;
// every purchase answers unpaid at once (onPurchaseFailed). Only a test completes one, through
// CompletePurchaseForTest.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Unibill
{
    public enum UnibillState
    {
        READY,
        CRITICAL_ERROR
    }

    public class PurchasableItem
    {
        public string Id { get; internal set; }

        public string name { get; internal set; }

        public string localizedTitle { get; internal set; }

        public string localizedDescription { get; internal set; }

        public string localizedPriceString { get; internal set; }

        public decimal priceInLocalCurrency { get; internal set; }

        public string isoCurrencySymbol { get; internal set; }

        public bool AvailableToPurchase { get; internal set; }
    }

    public class PurchaseEvent
    {
        public PurchasableItem PurchasedItem { get; }

        public string Receipt { get; }

        public PurchaseEvent(PurchasableItem item, string receipt)
        {
            PurchasedItem = item;
            Receipt = receipt;
        }
    }

    public class PurchaseFailedEvent
    {
        public PurchasableItem PurchasedItem { get; }

        public string Reason { get; }

        public PurchaseFailedEvent(PurchasableItem item, string reason)
        {
            PurchasedItem = item;
            Reason = reason;
        }
    }

    public static class Unibiller
    {
        static readonly Dictionary<string, int> purchaseCounts = new Dictionary<string, int>();

        public static event Action<UnibillState> onBillerReady;

        public static event Action<bool> onTransactionsRestored;

        public static event Action<PurchaseFailedEvent> onPurchaseFailed;

        public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

        public static event Action<PurchasableItem> onPurchaseDeferred;

        public static PurchasableItem[] AllPurchasableItems { get; private set; }

        // Reads the inventory; items given here at run time are added after the inventory's.
        public static void Initialise(List<PurchasableItem> runtimeItems)
        {
            TextAsset inventory = Resources.Load<TextAsset>("unibillInventory.json");
            if (inventory == null)
            {
                Debug.LogError("Unibill: no inventory resource");
                AllPurchasableItems = null;
                onBillerReady?.Invoke(UnibillState.CRITICAL_ERROR);
                return;
            }
            List<PurchasableItem> items = new List<PurchasableItem>();
            using (JsonDocument document = JsonDocument.Parse(inventory.text))
            {
                foreach (JsonElement item in document.RootElement.GetProperty("items").EnumerateArray())
                {
                    items.Add(new PurchasableItem
                    {
                        Id = item.GetProperty("id").GetString(),
                        name = item.GetProperty("name").GetString(),
                        localizedTitle = item.GetProperty("title").GetString(),
                        localizedDescription = item.GetProperty("description").GetString(),
                        priceInLocalCurrency = item.GetProperty("price").GetDecimal(),
                        localizedPriceString = item.GetProperty("priceString").GetString(),
                        isoCurrencySymbol = item.GetProperty("currency").GetString(),
                        AvailableToPurchase = true
                    });
                }
            }
            if (runtimeItems != null)
            {
                items.AddRange(runtimeItems);
            }
            AllPurchasableItems = items.ToArray();
            Debug.Log("Unibill ready with " + AllPurchasableItems.Length + " items");
            onBillerReady?.Invoke(UnibillState.READY);
        }

        // No payment is ever made on this machine, so every purchase fails at once.
        public static void initiatePurchase(PurchasableItem item, string developerPayload)
        {
            Debug.Log("Unibill purchase of " + item.Id + ": unpaid");
            onPurchaseFailed?.Invoke(new PurchaseFailedEvent(item, "Unpaid: no payment was made"));
        }

        public static int GetPurchaseCount(PurchasableItem item)
        {
            int count;
            purchaseCounts.TryGetValue(item.Id, out count);
            return count;
        }

        // For tests only: completes a purchase as if it had been paid.
        public static void CompletePurchaseForTest(PurchasableItem item)
        {
            purchaseCounts[item.Id] = GetPurchaseCount(item) + 1;
            Debug.Log("Unibill purchase of " + item.Id + ": completed by a test");
            onPurchaseCompleteEvent?.Invoke(new PurchaseEvent(item, "test-receipt-" + item.Id + "-" + purchaseCounts[item.Id]));
        }

        // For tests only: forgets the listeners, items and counts of an earlier test.
        public static void ResetForTest()
        {
            onBillerReady = null;
            onTransactionsRestored = null;
            onPurchaseFailed = null;
            onPurchaseCompleteEvent = null;
            onPurchaseDeferred = null;
            AllPurchasableItems = null;
            purchaseCounts.Clear();
        }
    }
}
