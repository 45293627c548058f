/*
 * Handles one non-consumable purchase through Unity Purchasing. Start initializes the store unless
 * the PlayerPrefs key "iap" is already 1 or a controller is already held. BuyPremium turns off the
 * reward plate's purchase button and asks the store controller to buy. The store then answers
 * through the IStoreListener callbacks. A matching ProcessPurchase saves "iap" as 1 and calls
 * gameWorld.turnOnIap when one exists. OnPurchaseFailed turns the plate's button back on.
 */
using UnityEngine;
using System;
using UnityEngine.Purchasing;

public class premium : MonoBehaviour, IStoreListener
{
	public rewardplate rp;
	/// <summary>
	/// Static, so the controller and extension provider are shared by every premium instance; only
	/// OnInitialized assigns them.
	/// </summary>
	private static IStoreController m_StoreController;          // The Unity Purchasing system.
	private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
	public string platform = String.Empty;
	
	public static string productID = "com.ralnozo.colorblind.removeads";
	
	public bool iaphasbeenpurchased;
	public bool purchasefailed;
	public bool initialized;
	// Use this for initialization
	void Start ()
	{
		// The check on m_StoreController lets a later instance skip setup when an earlier one
		// already initialized the store.
		if (PlayerPrefs.GetInt("iap",0) != 1 && m_StoreController == null)
		{
			InitializePurchasing();
		}
		platform = "android";
	}
	public void InitializePurchasing()
	{
		// IsInitialized is true only after OnInitialized has stored both objects, so a repeat call
		// just raises the flag.
		if (IsInitialized())
		{
			initialized = true;
			return;
		}
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		builder.AddProduct(productID, ProductType.NonConsumable);
		// Initialization is asynchronous: the result arrives later through OnInitialized or
		// OnInitializeFailed.
		UnityPurchasing.Initialize(this, builder);
	}
	private bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}
	public void BuyPremium()
	{
		// Needs rp to be set; rewardplate.checknetwork assigns it.
		rp.hideiap();
		rp.iapinprocess = true;
		BuyProductID(productID);
	}
	void BuyProductID(string productId)
	{
		// When the store is not ready, the purchase is marked failed and initialization is
		// retried, so a later BuyPremium can succeed.
		if (IsInitialized())
		{
			purchasefailed = false;
			Product product = m_StoreController.products.WithID(productId);
			
			if (product != null && product.availableToPurchase)
			{
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				m_StoreController.InitiatePurchase(product);
			}
			else
			{
				purchasefailed = true;
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		else
		{
			purchasefailed = true;
			InitializePurchasing();
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}
	public void RestorePurchases()
	{
		if (!IsInitialized())
		{
			InitializePurchasing();
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}
		
		Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
	}
	//  
	// --- IStoreListener
	//
	
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("OnInitialized: PASS");
		initialized = true;
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
	}
	
	
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		initialized = false;
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}
	
	
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		// Ordinal comparison; any other product id skips the unlock but still returns Complete.
		if (String.Equals(args.purchasedProduct.definition.id, productID, StringComparison.Ordinal))
		{
			Debug.Log("ProcessPurchase: PASS.");
			
			purchasefailed = false;
			// The "iap" flag is written in both branches, so the unlock persists even when no
			// gameWorld is in the scene.
			gameWorld gw = FindObjectOfType(typeof(gameWorld)) as gameWorld;
			if (gw != null)
			{
				gw.turnOnIap();
				PlayerPrefs.SetInt("iap",1);
				PlayerPrefs.Save();
			}
			else
			{
				PlayerPrefs.SetInt("iap",1);
				PlayerPrefs.Save();
			}
		}
		
		// Complete tells Unity Purchasing the purchase is finished and need not be delivered
		// again.
		return PurchaseProcessingResult.Complete;
	}
	
	
	public void OnPurchaseFailed(UnityEngine.Purchasing.Product product, UnityEngine.Purchasing.PurchaseFailureReason failureReason)
	{
		// Requires an AudioSource on the same GameObject.
		GetComponent<AudioSource>().Play();

		if (rp != null)
		{
			rp.showiap();
			rp.iapinprocess = false;
		}
		
		purchasefailed = true;
		
		Debug.Log("OnPurchaseFailed: FAIL.");
	}
}
