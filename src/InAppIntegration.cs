/*
 * Wraps Unibill in-app purchases: Start checks that the inventory resource exists, registers the
 * event handlers, initialises the biller and caches the item list. When the biller is ready, each
 * item's id and localised price are passed to EventManage. PurchaseProduct stores the chosen index
 * and starts the purchase. On success, InAppSuccessEvent grants coins or ad removal based on that
 * stored index, not on the product id.
 */
using System.Collections.Generic;
using Unibill;
using UnityEngine;

public class InAppIntegration : MonoBehaviour
{
	private int selectedItemIndex;

	private PurchasableItem[] items;

	private static InAppIntegration _instance = null;

	private const string DLC_ID = "episode2";

	public bool InAppPurchaseSuccess;

	public bool isBillerReady;

	public static InAppIntegration SharedInstance
	{
		get
		{
			if (_instance == null)
			{
				_instance = UnityEngine.Object.FindObjectOfType(typeof(InAppIntegration)) as InAppIntegration;
			}
			return _instance;
		}
	}

	public void Start()
	{
		if (Resources.Load("unibillInventory.json") == null)
		{
			Debug.LogError("You must define your purchasable inventory within the inventory editor!");
			// Without an inventory, the object is disabled and no handlers are registered.
			base.gameObject.SetActive(false);
			return;
		}
		Unibiller.onBillerReady += onBillerReady;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.onPurchaseFailed += onFailed;
		Unibiller.onPurchaseCompleteEvent += onPurchased;
		Unibiller.onPurchaseDeferred += onDeferred;
		Unibiller.Initialise(null);
		// The index given to PurchaseProduct points into this array, so reward cases match items
		// by their position in it.
		items = Unibiller.AllPurchasableItems;
	}

	public void AddPurchasableItems()
	{
		if (Unibiller.AllPurchasableItems == null)
		{
			return;
		}
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		PurchasableItem[] allPurchasableItems = Unibiller.AllPurchasableItems;
		foreach (PurchasableItem purchasableItem in allPurchasableItems)
		{
			// Dictionary.Add throws on a duplicate item Id, which would stop the prices from
			// reaching EventManage.
			dictionary.Add(purchasableItem.Id, purchasableItem.localizedPriceString);
		}
		if ((bool)EventManage.SharedInstance)
		{
			EventManage.SharedInstance.setIAPValues(dictionary);
		}
	}

	private void onBillerReady(UnibillState state)
	{
		Debug.Log("onBillerReady:" + state);
		// Every state except CRITICAL_ERROR marks the biller ready and publishes prices.
		if (state != UnibillState.CRITICAL_ERROR)
		{
			isBillerReady = true;
			Debug.Log("Available items:");
			PurchasableItem[] allPurchasableItems = Unibiller.AllPurchasableItems;
			foreach (PurchasableItem purchasableItem in allPurchasableItems)
			{
				if (purchasableItem.AvailableToPurchase)
				{
					Debug.Log(string.Join(" - ", purchasableItem.localizedTitle, purchasableItem.localizedDescription, purchasableItem.isoCurrencySymbol, purchasableItem.priceInLocalCurrency.ToString(), purchasableItem.localizedPriceString));
				}
			}
			AddPurchasableItems();
		}
	}

	private void onTransactionsRestored(bool success)
	{
		Debug.Log("Transactions restored.");
	}

	private void onPurchased(PurchaseEvent e)
	{
		Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
		Debug.Log("Receipt: " + e.Receipt);
		Debug.Log(string.Format("{0} has now been purchased {1} times.", e.PurchasedItem.name, Unibiller.GetPurchaseCount(e.PurchasedItem)));
		SharedInstance.InAppSuccessEvent(e.PurchasedItem.Id);
	}

	public void InAppSuccessEvent(string productId)
	{
		InAppPurchaseSuccess = true;
		GameControler.SharedInstance.isPurchaseSuccess = true;

		// The reward depends on the last index passed to PurchaseProduct, so a purchase finishing
		// after another selection pays for the newer choice. Index 1 gives 125000 coins; index 5
		// sets only the success flags.
		switch (selectedItemIndex)
		{
		case 0:
			GameControler.SharedInstance.purchaseID = 0;
			GameControler.SharedInstance.UpdateCoinPurchase(50000);
			break;
		case 1:
			GameControler.SharedInstance.purchaseID = 1;
			GameControler.SharedInstance.UpdateCoinPurchase(125000);
			break;
		case 2:
			GameControler.SharedInstance.purchaseID = 2;
			GameControler.SharedInstance.UpdateCoinPurchase(500000);
			break;
		case 3:
			GameControler.SharedInstance.purchaseID = 3;
			GameControler.SharedInstance.UpdateCoinPurchase(1000000);
			break;
		case 4:
			GameControler.SharedInstance.purchaseID = 4;
			GameControler.SharedInstance.UpdateCoinPurchase(5000000);
			break;
		case 5:
			break;
		case 6:
			// The "noads" preference is saved right away and the profile is updated, so ad removal
			// is kept across sessions.
			PlayerPrefs.SetInt("noads", 1);
			PlayerPrefs.Save();
			GameControler.SharedInstance.isShowAdds = false;
			WebServices.SharedInstance.updateUserProfile(false);
			break;
		}
	}

	private void onDeferred(PurchasableItem item)
	{
		Debug.Log("Purchase deferred blud: " + item.Id);
	}

	private void onFailed(PurchaseFailedEvent e)
	{
		Debug.Log("Purchase failed: " + e.PurchasedItem.Id);
		Debug.Log(e.Reason);
		EventManage.SharedInstance.OpenFailedPopup();
	}

	public void PurchaseProduct(int selectedItemIndex)
	{
		print("inside in app purchase");
		this.selectedItemIndex = selectedItemIndex;
		// An index outside the items array throws before any purchase starts.
		Unibiller.initiatePurchase(items[this.selectedItemIndex], string.Empty);
	}
}
