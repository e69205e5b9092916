/*
 * Unity IAP store listener kept as a single instance. It registers four consumable flower products
 * and a no-ads non-consumable, each mapped to a Google Play store id, and reports purchase results
 * through a single callback slot. A buy call stores the handler, then either fails at once through
 * that handler or starts an async purchase that the store finishes through ProcessPurchase or
 * OnPurchaseFailed. After initialization it fills the localized price strings and syncs the no-ads
 * ownership into the user and app data.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class PurchaseHandler : MonoBehaviour, IStoreListener
{
	public static PurchaseHandler Instance;

	/// <summary>
	/// Static, so the initialized store survives the handler object and a later instance skips
	/// initialization.
	/// </summary>
	private static IStoreController m_StoreController;

	private static IExtensionProvider m_StoreExtensionProvider;

	public static string kProductIDFlower1 = "flowerConsumable1";

	public static string kProductIDFlower2 = "flowerConsumable2";

	public static string kProductIDFlower3 = "flowerConsumable3";

	public static string kProductIDFlower4 = "flowerConsumable4";

	public static string kProductIDNoAds = "noAdsNonconsumable";

	private static string kProductNameGooglePlayNods = "com.gallafen.gf.noads";

	private static string kProductNameGooglePlayFlower1 = "com.gallafen.gf.flower1";

	private static string kProductNameGooglePlayFlower2 = "com.gallafen.gf.flower2";

	private static string kProductNameGooglePlayFlower3 = "com.gallafen.gf.flower3";

	private static string kProductNameGooglePlayFlower4 = "com.gallafen.gf.flower4";

	public string[] price;

	/// <summary>
	/// Holds only the handler from the most recent buy call. A second buy before the first finishes
	/// means the first result goes to the second handler.
	/// </summary>
	private Action<string, bool> purchaseAction;

	private static Action<bool> qp;

	private void Awake()
	{
		// Keeps the first instance and destroys any later one. It also destroys itself while
		// StartFlag.isStart is false.
		if (Instance != null || !StartFlag.isStart)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		else
		{
			Instance = this;
		}
	}

	private void Start()
	{
		if (m_StoreController == null)
		{
			InitializePurchasing();
		}
	}

	public void InitializePurchasing()
	{
		if (IsInitialized())
		{
			return;
		}
		ConfigurationBuilder configurationBuilder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		configurationBuilder.AddProduct(kProductIDFlower1, ProductType.Consumable, new IDs { 
		{
			kProductNameGooglePlayFlower1,
			"GooglePlay"
		} });
		configurationBuilder.AddProduct(kProductIDFlower2, ProductType.Consumable, new IDs { 
		{
			kProductNameGooglePlayFlower2,
			"GooglePlay"
		} });
		configurationBuilder.AddProduct(kProductIDFlower3, ProductType.Consumable, new IDs { 
		{
			kProductNameGooglePlayFlower3,
			"GooglePlay"
		} });
		configurationBuilder.AddProduct(kProductIDFlower4, ProductType.Consumable, new IDs { 
		{
			kProductNameGooglePlayFlower4,
			"GooglePlay"
		} });
		configurationBuilder.AddProduct(kProductIDNoAds, ProductType.NonConsumable, new IDs { 
		{
			kProductNameGooglePlayNods,
			"GooglePlay"
		} });
		UnityPurchasing.Initialize(this, configurationBuilder);
	}

	private bool IsInitialized()
	{
		// Both values are set together in OnInitialized, so either being null means initialization
		// has not succeeded.
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	public void BuyFlower(int id, Action<string, bool> handler = null)
	{
		purchaseAction = handler;
		bool flag = false;
		switch (id)
		{
		case 0:
			flag = true;
			BuyProductID(kProductIDFlower1);
			break;
		case 1:
			flag = true;
			BuyProductID(kProductIDFlower2);
			break;
		case 2:
			flag = true;
			BuyProductID(kProductIDFlower3);
			break;
		case 3:
			flag = true;
			BuyProductID(kProductIDFlower4);
			break;
		}
		if (!flag && purchaseAction != null)
		{
			// Ids outside 0 to 3 report failure at once with an empty product id.
			purchaseAction(string.Empty, false);
		}
	}

	public void BuyNoAds(Action<string, bool> handler = null)
	{
		purchaseAction = handler;
		BuyProductID(kProductIDNoAds);
	}

	public void CheckNonConsumable()
	{
		if (IsInitialized())
		{
			Product product = m_StoreController.products.WithID(kProductIDNoAds);
			// A receipt on the non-consumable marks no-ads as owned. The user data banner only
			// moves from 0 to 1 and is never cleared here, while AppData.banner follows the
			// receipt both ways.
			if (product != null && product.hasReceipt)
			{
				Debug.Log($"비소모품 구매 내역 : '{product.definition.id}'");
				Debug.Log(" DataClass.Instance.userData.banner:" + DataClass.Instance.userData.banner);
				if (DataClass.Instance != null && DataClass.Instance.userData.banner == 0)
				{
					DataClass.Instance.userData.banner = 1;
				}
				if (AppData.Instance != null)
				{
					AppData.Instance.banner = true;
				}
			}
			else if (AppData.Instance != null)
			{
				AppData.Instance.banner = false;
			}
		}
	}

	private void BuyProductID(string productId)
	{
		if (IsInitialized())
		{
			Product product = m_StoreController.products.WithID(productId);
			if (product != null && product.availableToPurchase)
			{
				Debug.Log($"Purchasing product asychronously: '{product.definition.id}'");
				// The result arrives later through ProcessPurchase or OnPurchaseFailed, not
				// through a return value.
				m_StoreController.InitiatePurchase(product);
				return;
			}
			Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			if (purchaseAction != null)
			{
				purchaseAction(string.Empty, false);
			}
		}
		else
		{
			Debug.Log("BuyProductID FAIL. Not initialized.");
			if (purchaseAction != null)
			{
				purchaseAction(string.Empty, false);
			}
		}
	}

	public void RestorePurchases()
	{
		if (!IsInitialized())
		{
			Debug.Log("RestorePurchases FAIL. Not initialized.");
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			Debug.Log("RestorePurchases started ...");
			IAppleExtensions extension = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			extension.RestoreTransactions(delegate(bool result)
			{
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		else
		{
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
		// The price array must hold at least four entries, for flowers 1 to 4 in order.
		price[0] = controller.products.WithID(kProductIDFlower1).metadata.localizedPriceString;
		price[1] = controller.products.WithID(kProductIDFlower2).metadata.localizedPriceString;
		price[2] = controller.products.WithID(kProductIDFlower3).metadata.localizedPriceString;
		price[3] = controller.products.WithID(kProductIDFlower4).metadata.localizedPriceString;
		CheckNonConsumable();
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}

	/// <summary>
	/// Every branch reports the product definition id and returns Complete, so Unity IAP treats the
	/// transaction as finished, including consumables and unrecognized ids.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		if (string.Equals(args.purchasedProduct.definition.id, kProductIDFlower1, StringComparison.Ordinal))
		{
			Debug.Log($"ProcessPurchase: PASS. Product: '{args.purchasedProduct.definition.id}'");
			if (purchaseAction != null)
			{
				purchaseAction(args.purchasedProduct.definition.id, true);
			}
		}
		else if (string.Equals(args.purchasedProduct.definition.id, kProductIDFlower2, StringComparison.Ordinal))
		{
			Debug.Log($"ProcessPurchase: PASS. Product: '{args.purchasedProduct.definition.id}'");
			if (purchaseAction != null)
			{
				purchaseAction(args.purchasedProduct.definition.id, true);
			}
		}
		else if (string.Equals(args.purchasedProduct.definition.id, kProductIDFlower3, StringComparison.Ordinal))
		{
			Debug.Log($"ProcessPurchase: PASS. Product: '{args.purchasedProduct.definition.id}'");
			if (purchaseAction != null)
			{
				purchaseAction(args.purchasedProduct.definition.id, true);
			}
		}
		else if (string.Equals(args.purchasedProduct.definition.id, kProductIDFlower4, StringComparison.Ordinal))
		{
			Debug.Log($"ProcessPurchase: PASS. Product: '{args.purchasedProduct.definition.id}'");
			if (purchaseAction != null)
			{
				purchaseAction(args.purchasedProduct.definition.id, true);
			}
		}
		else if (string.Equals(args.purchasedProduct.definition.id, kProductIDNoAds, StringComparison.Ordinal))
		{
			Debug.Log($"ProcessPurchase: PASS. Product: '{args.purchasedProduct.definition.id}'");
			if (purchaseAction != null)
			{
				purchaseAction(args.purchasedProduct.definition.id, true);
			}
		}
		else
		{
			Debug.Log($"ProcessPurchase: FAIL. Unrecognized product: '{args.purchasedProduct.definition.id}'");
			if (purchaseAction != null)
			{
				purchaseAction(args.purchasedProduct.definition.id, false);
			}
		}
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log($"OnPurchaseFailed: FAIL. Product: '{product.definition.storeSpecificId}', PurchaseFailureReason: {failureReason}");
		if (purchaseAction != null)
		{
			// Failure passes the store-specific id, while success passes the product definition
			// id, so handlers see different id forms.
			purchaseAction(product.definition.storeSpecificId, false);
		}
	}
}
