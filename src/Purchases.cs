/*
 * Connects the game to Unity IAP and turns bought products into saved premium flags. Start
 * registers five non-consumable products and initializes purchasing with this component as the
 * listener. OnInitialized caches the purchasable products in a static dictionary and calls
 * Recheck, which sets a flag for each product that has a receipt. ProcessPurchase does the same
 * for a single completed purchase. When a flag newly turns on, either path resets the interface
 * premium labels, refreshes zones and reports to analytics. The static Initialize must load the
 * PrefBool flags from SaveCentral first, because hasPremium and both unlock paths read them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System.Collections.Generic;

public class Purchases : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Assigned in Start, so it points at the last component that started.
	/// </summary>
	public static Purchases instance;
	/// <summary>
	/// hasPremium reports false while this is zero or below, even when premium flags are stored.
	/// </summary>
	public static int noadsDebug = 10;

	public const string premiumSKU = "symmetria.spremium";
	public const string premiumSKU1 = "symmetria.spremium1";
	public const string premiumSKU2 = "symmetria.spremium2";
	public const string premiumSKU3 = "symmetria.spremium3";
	public const string premiumSKU4 = "symmetria.spremium4";

	/// <summary>
	/// Stays null until OnInitialized runs; TryPurchase and Recheck then do nothing, which makes
	/// the store count as not ready.
	/// </summary>
	public static Dictionary<string, Product> products = null;
	public static bool hasPremium
	{
		get
		{
			// True when any one of the five flags is set. For example, only premium2 set and
			// noadsDebug at 10 gives true.
			return noadsDebug>0 && (premium.content || premium1.content || premium2.content || premium3.content || premium4.content);
		}
	}

	public static PrefBool premium = null;
	public static PrefBool premium1 = null;
	public static PrefBool premium2 = null;
	public static PrefBool premium3 = null;
	public static PrefBool premium4 = null;

	private IStoreController m_Controller;
	private IAppleExtensions m_AppleExtensions;

	[HideInInspector]
	public bool m_PurchaseInProgress;
	private Selectable m_InteractableSelectable;

	/// <summary>
	/// Stays -1 until a flag is newly set this session; after that it holds the number chosen in
	/// the branch that set it, and that number is sent to Analytics.
	/// </summary>
	public static int lastBought = -1;

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		m_Controller = controller;
		m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
		// A deferred purchase calls OnDeferred, which clears m_PurchaseInProgress so nothing keeps
		// waiting on it.
		m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);
		// A fresh dictionary replaces any earlier one, so a second initialization does not hit
		// duplicate-key errors from Add.
		products = new Dictionary<string, Product>();

		Debug.Log("Available items:");
		foreach(var item in controller.products.all)
		{
			// Products that are not available to purchase are left out, so TryPurchase ignores
			// them and Recheck never reads their receipts.
			if (item.availableToPurchase)
			{
				products.Add(item.definition.id, item);
				Debug.Log(string.Join(" - ",
						new[] {
		                    item.metadata.localizedTitle,
		                    item.metadata.localizedDescription,
		                    item.metadata.isoCurrencyCode,
		                    item.metadata.localizedPrice.ToString(),
		                    item.metadata.localizedPriceString
						}));
			}
		}

		// Restores flags from existing receipts, for example after a reinstall, once the store is
		// ready.
		Recheck();
	}

	public void Recheck()
	{
		if (products == null)
		{
			return;
		}

		// Pref not initialized?
		if (!SaveCentral.initialized)
		{
			// Returns quietly when prefs are not ready; the premium flags would be unreadable, so
			// a later call is needed to apply receipts.
			return;
		}

		bool newPremium = false;
		foreach (var item in products)
		{
			if (item.Value.hasReceipt)
			{
				// The !content test means an already-set flag is not counted again, so analytics
				// and the UI refresh fire only for newly unlocked products.
				if (item.Value.definition.id == premiumSKU && !premium.content)
				{
					premium.SetValue(true);
					newPremium = true;
					lastBought = 3;
				}
				if (item.Value.definition.id == premiumSKU1 && !premium1.content)
				{
					premium1.SetValue(true);
					newPremium = true;
					// Each product id matches at most one branch. With several new receipts,
					// lastBought ends with the value of whichever item the loop reaches last.
					lastBought = 1;
				}
				if (item.Value.definition.id == premiumSKU2 && !premium2.content)
				{
					premium2.SetValue(true);
					newPremium = true;
					lastBought = 2;
				}
				if (item.Value.definition.id == premiumSKU3 && !premium3.content)
				{
					premium3.SetValue(true);
					newPremium = true;
					lastBought = 3;
				}
				if (item.Value.definition.id == premiumSKU4 && !premium4.content)
				{
					premium4.SetValue(true);
					newPremium = true;
					lastBought = 4;
				}
			}
		}

		// Refresh stuff
		if (newPremium)
		{
			// Runs once after the loop, however many flags changed.
			Interface.instance.currentPremiumLabel = false;
			Interface.instance.currentPremiumLabelNova = false;
			IfcZone.RefreshAll();
			Analytics.PurcheasedPremium(lastBought);
		}
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		// Debug
		Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
		Debug.Log("Receipt: " + e.purchasedProduct.receipt);
		// Cleared before the unlock steps so the purchase UI stops waiting even if nothing new is
		// unlocked.
		m_PurchaseInProgress = false;

		bool newPremium = false;
		if (e.purchasedProduct.definition.id == premiumSKU && !premium.content)
		{
			premium.SetValue(true);
			newPremium = true;
			lastBought = 3;
		}
		if (e.purchasedProduct.definition.id == premiumSKU1 && !premium1.content)
		{
			premium1.SetValue(true);
			newPremium = true;
			lastBought = 1;
		}
		if (e.purchasedProduct.definition.id == premiumSKU2 && !premium2.content)
		{
			premium2.SetValue(true);
			newPremium = true;
			lastBought = 2;
		}
		if (e.purchasedProduct.definition.id == premiumSKU3 && !premium3.content)
		{
			premium3.SetValue(true);
			newPremium = true;
			lastBought = 3;
		}
		if (e.purchasedProduct.definition.id == premiumSKU4 && !premium4.content)
		{
			premium4.SetValue(true);
			newPremium = true;
			lastBought = 4;
		}

		// Refresh stuff
		if (newPremium)
		{
			Interface.instance.currentPremiumLabel = false;
			Interface.instance.currentPremiumLabelNova = false;
			IfcZone.RefreshAll();
			Analytics.PurcheasedPremium(lastBought);

			// Hide purchase
			if (Interface.instance.premium.gameObject.activeSelf)
			{
				Interface.instance.premium.HidePurchase();
			}

			// Bought from the pause panel: the premium notice shows over the level.
			if (Game2.instance.inGame)
			{
				Interface.instance.popupPremReward.Show(true);
			}
		}

		// Complete tells Unity IAP the purchase is finished. A repeated delivery of an owned
		// product also returns Complete; it changes no flag.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
	{
		Debug.Log("Purchase failed: " + item.definition.id);
		Debug.Log(r);
		m_PurchaseInProgress = false;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("Billing failed to initialize!");
		switch (error)
		{
		case InitializationFailureReason.AppNotKnown:
			Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
			break;
		case InitializationFailureReason.PurchasingUnavailable:
			Debug.Log("Billing disabled!");
			break;
		case InitializationFailureReason.NoProductsAvailable:
			// No products available for purchase!
			Debug.Log("No products available for purchase!");
			break;
		}
	}

	public void TryPurchase(string _s)
	{
		// An unknown id, or any id before initialization, is ignored without setting
		// m_PurchaseInProgress.
		if (products != null && products.ContainsKey(_s))
		{
			m_PurchaseInProgress = true;
			m_Controller.InitiatePurchase(products[_s]);
		}
	}

	public void RestorePurchases()
	{
	}

	public void Start()
	{

		instance = this;
		// Create a builder, first passing in a suite of Unity provided stores.
		StandardPurchasingModule _module = StandardPurchasingModule.Instance();
		_module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
		var builder = ConfigurationBuilder.Instance(_module);

		builder.Configure<IMicrosoftConfiguration>().useMockBillingSystem = true;
		// Stores the Google Play public key for IAP configuration; it is set before Initialize so
		// the builder carries it.
		builder.Configure<IGooglePlayConfiguration>().SetPublicKey(string.Empty);

		// Add products
		builder.AddProduct(premiumSKU, ProductType.NonConsumable);
		builder.AddProduct(premiumSKU1, ProductType.NonConsumable);
		builder.AddProduct(premiumSKU2, ProductType.NonConsumable);
		builder.AddProduct(premiumSKU3, ProductType.NonConsumable);
		builder.AddProduct(premiumSKU4, ProductType.NonConsumable);

		// Completes asynchronously by calling OnInitialized or OnInitializeFailed on this
		// component.
		UnityPurchasing.Initialize(this, builder);
	}

	/// <summary>
	/// Must run after SaveCentral holds these prefs; the as cast yields null for a missing or
	/// differently typed pref, and reading content would then throw.
	/// </summary>
	public static void Initialize()
	{
		// Get prefs
		premium = SaveCentral.GetPref("premium") as PrefBool;
		premium1 = SaveCentral.GetPref("premium1") as PrefBool;
		premium2 = SaveCentral.GetPref("premium2") as PrefBool;
		premium3 = SaveCentral.GetPref("premium") as PrefBool;
		premium4 = SaveCentral.GetPref("premium4") as PrefBool;
	}

	void OnTransactionsRestored(bool success)
	{
		Debug.Log("Transactions restored.");
	}

	void OnDeferred(Product item)
	{
		Debug.Log("Purchase deferred: " + item.definition.id);
		m_PurchaseInProgress = false;
	}

}
