using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class BatsStoreKitEventListener : MonoBehaviour
{
	/// <summary>
	/// Icons are handed out in Awake by position while walking m_IAPPacks, so this needs at least
	/// as many entries as m_IAPPacks holds (eight), or Awake throws an index error.
	/// </summary>
	public UISprite[] ContentPackIcons = new UISprite[]{};

	// Singleton Instance.
	private static BatsStoreKitEventListener _Instance = null;
	
	// Data Requests.
	public enum EDataRequest
	{
		Inventory,
		Purchase,
		Consume,
		Update,
		Max
	}
	
	// Product Response Callback.
	private static Callback <bool> m_PurchaseCallback = null;
	
	// Data Requests (used for coordinated requests - Inventory update, buying with Google Play, consuming afterwards)
	private static SDataRequest [] m_aDataRequests = new SDataRequest [(int)EDataRequest.Max];
	/// <summary>
	/// Each slot of m_aDataRequests is updated in place through its array index. EDataRequest
	/// values double as the indices, and Max is the array length.
	/// </summary>
	public struct SDataRequest
	{
		public bool m_fFinished;
		public bool m_fSuccessful;
		public string m_strError;
		public void vReset()
		{
			m_fFinished = false;
			m_fSuccessful = false;
			m_strError = string.Empty;
		}
	}

	// Google Play Public Key.
	private static string m_strGooglePlayKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

	// Flags Indicating Initialization.
	private static bool m_fHasHeardBackYet = false;
	private static bool m_fBillThroughAmazon = false;
	private static bool m_fBillThroughGoogle = false;
	
	// Product Lists.
	private static List<string> m_lstProductSKUs = new List<string> {

		"com.welnono.levamp.iap12",
		
		"com.welnono.levamp.iap01",
		"com.welnono.levamp.iap02",
		"com.welnono.levamp.iap03",
		"com.welnono.levamp.iap04",
		"com.welnono.levamp.iap05",
		
		"com.welnono.levamp.iap06",
		"com.welnono.levamp.iap07",
		
		"com.welnono.levamp.iap08",
		"com.welnono.levamp.iap09",		
		"com.welnono.levamp.iap10",
		"com.welnono.levamp.iap11",
		
		"com.welnono.levamp.iap13",
		"com.welnono.levamp.iap14",
		"com.welnono.levamp.iap15"
	};
	public class CStoreItem
	{
		// Constructors.
		public CStoreItem(GoogleSkuInfo t_Info)
		{
			SKU = t_Info.productId;
			Name = t_Info.title;
			Desc = t_Info.description;
			Price = t_Info.price;
		}
		public CStoreItem(AmazonItem t_Info)
		{
			SKU = t_Info.sku;
			Name = t_Info.title;
			Desc = t_Info.description;
			Price = t_Info.price;
		}
		
		// Accessors.
		public string SKU { get; private set; }
		public string Name { get; private set; }
		public string Desc { get; private set; }
		public string Price { get; private set; }
	}
	public static List<CStoreItem> Products { get; private set; }
	
	// Coin Pack Sizes.
	private static Dictionary<string, int> m_CoinPackSizes = new Dictionary<string, int>
	{
		{ "com.welnono.levamp.iap01", 5000 },
		{ "com.welnono.levamp.iap02", 11000 },
		{ "com.welnono.levamp.iap03", 18000 },
		{ "com.welnono.levamp.iap04", 34000 },
		{ "com.welnono.levamp.iap05", 100000 },
	};
	public static int GetCoinPackSize(string productID)
	{
		// Zero means the ID is not a coin pack.
		return (m_CoinPackSizes.ContainsKey(productID) ? m_CoinPackSizes[productID] : 0);
	}
	
	// Items.
	private static Dictionary<string, string> m_IAPUpgrades = new Dictionary<string, string>
	{
		{ "com.welnono.levamp.iap06", "UpgradeCopperToSilver" },
		{ "com.welnono.levamp.iap07", "UpgradeSilverToGold" },
	};
	
	// Content Packs.
	private static Dictionary<string, ContentPack>	m_IAPPacks = new Dictionary<string, ContentPack>
	{
		{ "com.welnono.levamp.iap08", new ContentPack("Blue") },
		{ "com.welnono.levamp.iap09", new ContentPack("Red") },
		{ "com.welnono.levamp.iap10", new ContentPack("AllHats") },
		{ "com.welnono.levamp.iap11", new ContentPack("AllClothes") },
		{ "com.welnono.levamp.iap12", new ContentPack("Starter") },
		{ "com.welnono.levamp.iap13", new ContentPack("Charm") },
		{ "com.welnono.levamp.iap14", new ContentPack("Curse") },
		{ "com.welnono.levamp.iap15", new ContentPack("Sampler") },
	};
	public static ContentPack GetIAPContentPack(string productID)
	{
		if (m_IAPPacks.ContainsKey(productID))
		{
			return m_IAPPacks[productID];
		}
		return null;
	}
	
	// Mapping from Product ID to Store List Item...
	private static Dictionary<string, StoreListItem> m_IAPStoreItems = new Dictionary<string, StoreListItem>
	{
		// Items
		{ "com.welnono.levamp.iap06", null },
		{ "com.welnono.levamp.iap07", null },
	};
	/// <summary>
	/// Only IDs already keyed in m_IAPStoreItems are stored, and any other ID is dropped without
	/// notice. A new upgrade needs a key there first.
	/// </summary>
	public static void SetIAPStoreItem(string productID, StoreListItem item)
	{
		if (m_IAPStoreItems.ContainsKey(productID))
		{
			m_IAPStoreItems[productID] = item;
		}
	}
	public static string GetIAPUpgradeName(string productID)
	{
		if (m_IAPUpgrades.ContainsKey(productID))
		{
			return m_IAPUpgrades[productID];
		}
		return string.Empty;
	}
	private static StoreListItem GetIAPStoreItem(string productID)
	{
		if (m_IAPStoreItems.ContainsKey(productID))
		{
			return m_IAPStoreItems[productID];
		}
		return null;
	}
	
	// Accessors.
	public static BatsStoreKitEventListener Instance { get { return _Instance; } }
	/// <summary>
	/// Returns a copy of the struct, so callers get a snapshot and must call again to see later
	/// callback updates.
	/// </summary>
	public static SDataRequest datarequest(EDataRequest p_eDr) { return m_aDataRequests[(int)p_eDr]; }
	public static bool HeardBack { get { return m_fHasHeardBackYet; } }
	/// <summary>
	/// Same flag as HeardBack. It is true once any billing or Amazon inventory response has
	/// arrived, whether or not billing is usable.
	/// </summary>
	public static bool Initialized { get { return m_fHasHeardBackYet; } }
	/// <summary>
	/// True if either store confirmed billing. Start and the request methods gate on this.
	/// </summary>
	public static bool BillingSupported { get { return (m_fBillThroughAmazon || m_fBillThroughGoogle); } }
	
	// Called on load.
	void Awake()
	{		
		// Make sure we don't have any copies of this around...
		if (BatsStoreKitEventListener.Instance)
		{
			// A later copy removes only its own component, so _Instance keeps pointing at the
			// first listener.
			UnityEngine.Object.Destroy (this);
			DontDestroyOnLoad (this);
			return;
		}
		_Instance = this;
		
		BatsStoreKitEventListener.Products = new List<CStoreItem>();
		
		// Assign icons to all content packs.
		int iconIndex = 0;
		// Pairs each pack with ContentPackIcons by the dictionary's enumeration order, so
		// reordering either one changes which icon a pack shows.
		foreach (var pair in m_IAPPacks)
		{
			pair.Value.Icon = ContentPackIcons[iconIndex];
			++iconIndex;
		}
	}
		
	// Called on startup.
	private IEnumerator Start ()
	{		
		// Initialize if not already.
		Initialize();

		Debug.Log("Le Vamp will try using Google Play IAB!");
		
		// Polled once per frame with no time limit. The coroutine stays here until a
		// billing-supported or not-supported event sets the flag.
		while(!m_fHasHeardBackYet)
		{
			yield return null;
		}
		
		if(!BillingSupported)
		{
			Debug.LogError("---------- Google Play IAB Not Available! ----------\n----- Le Vamp will not have access to in-app purchases!");
			yield break;
		}
		else
		{
			Debug.Log("----- Google Play IAB Enabled! -----");
			// Set before the first inventory query, so purchases returned by that query are
			// signature-checked by the plugin.
			GoogleIAB.setAutoVerifySignatures(true);
		}
		vUpdateProductList();
		yield return null;
	}
	
	// Initialize.
	private void Initialize()
	{		
		// Flags Indicating Initialization.
		m_fHasHeardBackYet = false;
		m_fBillThroughAmazon = false;
		m_fBillThroughGoogle = false;
		
		// The flags are cleared first, so after a re-init BillingSupported stays false until the
		// new response arrives, and purchases are refused meanwhile.
		GoogleIAB.init(m_strGooglePlayKey);
	}
	
	// Register event handlers.
	void OnEnable()
	{
		// Listen to all Google IAB events
		GoogleIABManager.billingSupportedEvent += vGoogleBillingSupported;
		// Each handler added here is removed in OnDisable. Adding one without the other leaves a
		// static event holding a disabled listener.
		GoogleIABManager.billingNotSupportedEvent += vGoogleBillingNotSupported;
		GoogleIABManager.queryInventorySucceededEvent += vGoogleQueryInventorySuccess;
		GoogleIABManager.queryInventoryFailedEvent += vGoogleQueryInventoryFailed;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += vGooglePurchaseAwaitingVerification;
		GoogleIABManager.purchaseSucceededEvent += vGooglePurchaseSuccess;
		GoogleIABManager.purchaseFailedEvent += vGooglePurchaseFailed;
		GoogleIABManager.consumePurchaseSucceededEvent += vGoogleConsumeSuccess;
		GoogleIABManager.consumePurchaseFailedEvent += vGoogleConsumeFailed;
	}
	
	// Cleanup.
	void OnDisable()
	{
		// Remove all the event handlers
		GoogleIABManager.billingSupportedEvent -= vGoogleBillingSupported;
		GoogleIABManager.billingNotSupportedEvent -= vGoogleBillingNotSupported;
		GoogleIABManager.queryInventorySucceededEvent -= vGoogleQueryInventorySuccess;
		GoogleIABManager.queryInventoryFailedEvent -= vGoogleQueryInventoryFailed;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= vGooglePurchaseAwaitingVerification;
		GoogleIABManager.purchaseSucceededEvent -= vGooglePurchaseSuccess;
		GoogleIABManager.purchaseFailedEvent -= vGooglePurchaseFailed;
		GoogleIABManager.consumePurchaseSucceededEvent -= vGoogleConsumeSuccess;
		GoogleIABManager.consumePurchaseFailedEvent -= vGoogleConsumeFailed;
	}
	
	// Request Inventory.
	public static void vQueryInventory()
	{
		// Initialize if not already.
		if(!BillingSupported)
		{
			// No query is sent in this case, so the caller has to call again once billing is
			// confirmed.
			Instance.Initialize();
			return;
		}
		
		// Query all known inventory.
		GoogleIAB.queryInventory(m_lstProductSKUs.ToArray());
	}
		
	// Update Product List.
	public static void vUpdateProductList()
	{
		// Initialize if not already.
		if(!BillingSupported)
		{
			return;	
		}
		
		// Sanity Check.
		if(BatsStoreKitEventListener.Products == null || BatsStoreKitEventListener.Products.Count == 0)
		{
			m_fHasHeardBackYet = false;
			// Runs only when Products is null or empty, so an existing list is never refetched
			// here.
			BatsStoreKitEventListener.Products = new List<CStoreItem>();
			
			string strKeyOutput = string.Empty;
			foreach(string t_strSKU in m_lstProductSKUs)
			{
				strKeyOutput += "\t" + t_strSKU + "\n";
			}
			Debug.Log(" ------ Sending Product Requests for " + m_lstProductSKUs.Count + " Items ------ \n" + strKeyOutput);			
			
			// Reset Data Request Flags.
			m_aDataRequests[0].vReset();
			
			// Request Inventory.
			GoogleIAB.queryInventory(m_lstProductSKUs.ToArray());
		}
	}
	
	// Buy a Product.
	public static void vPurchaseItem(string p_strID, Callback <bool> p_Callback = null)
	{		
		// Initialize if not already.
		if(!BillingSupported)
		{
			Instance.Initialize();
			// The callback runs right away with false, before any store round trip.
			if (p_Callback != null) p_Callback.Invoke(false);
			return;
		}
		
		// Store Callback
		if (p_Callback != null) m_PurchaseCallback = p_Callback;
		
		// A null p_Callback keeps whatever callback an earlier call stored, so that older callback
		// will fire for this purchase.
		Debug.Log("------ Attempting Purchase of " + p_strID + " ------");
		
		// Reset Data Request Flags.
		m_aDataRequests[(int)EDataRequest.Purchase].vReset();
		
		// Initiate Purchase Request.
		GoogleIAB.purchaseProduct(p_strID);
	}
	
	// Purchase Succeeded...
	private static void vHandlePurchase(string p_strID)
	{
		// Checked in this order. An ID found in none of the three maps grants nothing.
		if (m_CoinPackSizes.ContainsKey(p_strID))
		{
			// Award Coins...
			PersistentData.vAdjustCoins(m_CoinPackSizes[p_strID]);
			PersistentData.vSave();
			
			FlurryAgent.Instance.logEvent("PurchasedCoinPack" + m_CoinPackSizes[p_strID].ToString());
		}
		else if (m_IAPPacks.ContainsKey(p_strID))
		{
			// Use the pack
			m_IAPPacks[p_strID].vUse();
			
			FlurryAgent.Instance.logEvent("PurchasedItemPack" + m_IAPPacks[p_strID].ToString());
		}
		else if (m_IAPUpgrades.ContainsKey(p_strID))
		{
			string upgradeName = m_IAPUpgrades[p_strID];
			Upgrade upgrade  = UpgradeManager.poGetUpgrade(upgradeName);
			
			if (upgrade != null)
			{
				UpgradeManager.vAcquireUpgrade(upgrade);
				
				// This uses the indexer, not a lookup, so every key in m_IAPUpgrades must also be
				// a key in m_IAPStoreItems or this throws.
				StoreListItem storeListItem = m_IAPStoreItems[p_strID];
				if (storeListItem != null)
				{
					int nUpgradeCost = UpgradeManager.nGetUpgradeCost(upgrade);
					
					// only update storeListItem Description when item levels up
					//	(nUpgradeCost in this context is cost of next level otherwise 0 if maxed, null if failure)
					//  (if our Upgrade has statuses (text), they are automatically localized inside of Upgrade manager - localized text string for status returned)
					string strNextStatusLevel = UpgradeManager.szGetNextUpgradeLevelText(upgrade);
					// set Description of store item with localized text string for status
					storeListItem.SetDescription(strNextStatusLevel);
					
					// check for single level, all levels exhausted as to allow single level packs to be purchased once and close as 'Sold Out'
					if( upgrade.m_Levels.Length == 1 )
					{
						// take off like a bat out of hell, first completion
						storeListItem.SetPurchased(true);
					}
					else
					{
						// direct update
						storeListItem.SetMaxed(nUpgradeCost <= 0);
					}

				}
				
				// FlurryAnalytics: Log the upgrade!
				FlurryAgent.Instance.logEvent( "Purchased", new Dictionary<string,string>(1){{ "Item", upgrade.m_Lookup + upgrade.nGetLevel().ToString() }} );
				
				// Save upgrade.
				PersistentData.vSave();
			}
		}
	}
	
	//
	// Google Callbacks
	//
	
	// Called when the helper successfully sets up in-app billing
	private void vGoogleBillingSupported()
	{
		// Log.
		Debug.Log("vGoogleBillingSupported");
		
		// This flag ends Start's wait loop.
		m_fHasHeardBackYet = true;
		m_fBillThroughGoogle = true;
	}
	
	// Called when the helper fails to set up in-app billing.
	// A small string explaining why setup failed is returned
	private void vGoogleBillingNotSupported(string p_strError)
	{
		Debug.LogError("vGoogleBillingNotSupported: " + p_strError);
		m_fHasHeardBackYet = true;
		m_fBillThroughGoogle = false;
	}
	
	// Called when the querying of the inventory is successful.
	private void vGoogleQueryInventorySuccess(List<GooglePurchase> p_lstPurchases, List<GoogleSkuInfo> p_lstInventory)
	{
		// Log.
		Debug.Log("vGoogleQueryInventorySuccess");
		Utils.logObject(p_lstPurchases);
		Utils.logObject(p_lstInventory);
		
		// Replaced, not merged, so the list holds only the SKUs the store returned this time.
		BatsStoreKitEventListener.Products = new List<CStoreItem>();
		foreach(GoogleSkuInfo t_Info in p_lstInventory)
		{
			BatsStoreKitEventListener.Products.Add(new CStoreItem(t_Info));
		}
		
		// We need a speical case for Upgrades during initialization, because if the
		//	app gets resumed, the callback functions we registered will not be
		//	respitched correctly, and we will get an old, invalid callback
		foreach(GooglePurchase t_Purchase in p_lstPurchases)
		{
			// Skip if not purchased.
			if(t_Purchase.purchaseState != GooglePurchase.GooglePurchaseState.Purchased)
			{
				// Purchases in any other state are neither granted nor consumed.
				continue;
			}
			
			// Check for Upgrade.
			if (m_IAPUpgrades.ContainsKey(t_Purchase.productId))
			{
				string upgradeName = m_IAPUpgrades[t_Purchase.productId];
				Upgrade upgrade  = UpgradeManager.poGetUpgrade(upgradeName);
				
				// Acquire the unlockable
				if (upgrade != null)
				{
					UpgradeManager.vAcquireUpgrade(upgrade);
					
					// Same rule as in vHandlePurchase: upgrade IDs must be keys in
					// m_IAPStoreItems.
					StoreListItem storeListItem = m_IAPStoreItems[t_Purchase.productId];
					if (storeListItem != null)
					{
						int nUpgradeCost = UpgradeManager.nGetUpgradeCost(upgrade);
						
						// only update storeListItem Description when item levels up
						//	(nUpgradeCost in this context is cost of next level otherwise 0 if maxed, null if failure)
						//  (if our Upgrade has statuses (text), they are automatically localized inside of Upgrade manager - localized text string for status returned)
						string strNextStatusLevel = UpgradeManager.szGetNextUpgradeLevelText(upgrade);
						// set Description of store item with localized text string for status
						storeListItem.SetDescription(strNextStatusLevel);
						
						// check for single level, all levels exhausted as to allow single level packs to be purchased once and close as 'Sold Out'
						if( upgrade.m_Levels.Length == 1 )
						{
							// take off like a bat out of hell, first completion
							storeListItem.SetPurchased(true);
						}
						else
						{
							// direct update
							storeListItem.SetMaxed(nUpgradeCost <= 0);
						}
					}
				}
			}
			
			// Consume it.
			GoogleIAB.consumeProduct(t_Purchase.productId);
		}
		
		// Saves the upgrades acquired above. Coins and packs from the consumes are granted later,
		// in vGoogleConsumeSuccess.
		PersistentData.vSave();
		
		// Packaging.
		m_aDataRequests[(int)EDataRequest.Inventory].m_fFinished = true;
		m_aDataRequests[(int)EDataRequest.Inventory].m_fSuccessful = true;
	}
	
	// Called when the querying of the inventory fails.
	private void vGoogleQueryInventoryFailed(string p_strError)
	{
		// Report.
		Debug.LogError("vGoogleQueryInventoryFailed: " + p_strError);
		FlurryAgent.Instance.onError("Err", "Google IAB Could not Successfully Request Product Data.", "BatsStoreKitEventListener");
		
		// Packaging.
		m_aDataRequests[(int)EDataRequest.Inventory].m_fFinished = true;
		m_aDataRequests[(int)EDataRequest.Inventory].m_fSuccessful = false;
		m_aDataRequests[(int)EDataRequest.Inventory].m_strError = p_strError;
	}
	
	// [Unused]
	private void vGooglePurchaseAwaitingVerification(string p_strPurchase, string p_strSignature)
	{
		// Log.
		Debug.Log("vGooglePurchaseAwaitingVerification. p_strPurchase: " + p_strPurchase + ", p_strSignature: " + p_strSignature);
	}
	
	// Called when a purchase succeeds.
	private void vGooglePurchaseSuccess(GooglePurchase p_Purchase)
	{
		// Log.
		Debug.Log("vGooglePurchaseSuccess: " + p_Purchase);
		
		// Special-Case Upgrades. We don't need to update our inventory to get the results.
		if (m_IAPUpgrades.ContainsKey(p_Purchase.productId))
		{
			// Consume the purchase.
			GoogleIAB.consumeProduct(p_Purchase.productId);
			
			// Handle it.
			vHandlePurchase(p_Purchase.productId);
			
			// Callback
			if (m_PurchaseCallback != null)
			{
				// Only upgrade purchases answer the caller here. Coin and pack callers wait for
				// the consume result.
				m_PurchaseCallback.Invoke(true);
				m_PurchaseCallback = null;
			}
		}
		else
		{
			// Reset Data Request Flags.
			m_aDataRequests[(int)EDataRequest.Consume].vReset();
			
			// Coins and packs are granted in vGoogleConsumeSuccess, so their grant depends on this
			// consume succeeding.
			GoogleIAB.consumeProduct(p_Purchase.productId);
		}
		
		// Reflect that our execution finished.
		m_aDataRequests[(int)EDataRequest.Purchase].m_fFinished = true;
		// Marked finished even while the consume is still pending. Track the Consume slot to know
		// when the grant itself has happened.
		m_aDataRequests[(int)EDataRequest.Purchase].m_fSuccessful = true;
		
		// The bank store is reopened on success and on failure alike.
		GeneralStore.OpenStore(GeneralStore.eStoreType.Bank);
	}
	
	// Callded when a purchase fails
	private void vGooglePurchaseFailed(string p_strError)
	{
		// Report.
		Debug.LogError("vGooglePurchaseFailed: " + p_strError);
		FlurryAgent.Instance.onError("Err", "Google IAB Purchase Request Failed: " + p_strError, "BatsStoreKitEventListener");
		
		if (m_PurchaseCallback != null)
		{
			m_PurchaseCallback.Invoke(false);
			m_PurchaseCallback = null;
		}
		
		// Packaging.
		m_aDataRequests[(int)EDataRequest.Purchase].m_fFinished = true;
		m_aDataRequests[(int)EDataRequest.Purchase].m_fSuccessful = false;
		m_aDataRequests[(int)EDataRequest.Purchase].m_strError = p_strError;
		
		GeneralStore.OpenStore(GeneralStore.eStoreType.Bank);
	}
	
	// Callded when a consumption succeeds
	private void vGoogleConsumeSuccess(GooglePurchase p_Purchase)
	{
		// Log.
		Debug.Log("vGoogleConsumeSuccess: " + p_Purchase);
		
		// Special-Case. If it's coins, we need to award the coins.
		if (m_CoinPackSizes.ContainsKey(p_Purchase.productId))
		{
			// Upgrades consumed in vGooglePurchaseSuccess also arrive here but match neither
			// branch, so they are not granted twice.
			PersistentData.vAdjustCoins(m_CoinPackSizes[p_Purchase.productId]);
			PersistentData.vSave();
			
			FlurryAgent.Instance.logEvent("PurchasedCoinPack" + m_CoinPackSizes[p_Purchase.productId].ToString());
		}
		else if (m_IAPPacks.ContainsKey(p_Purchase.productId))
		{
			m_IAPPacks[p_Purchase.productId].vUse();
			
			FlurryAgent.Instance.logEvent("PurchasedItemPack" + m_IAPPacks[p_Purchase.productId].ToString());		
		}
		
		// Callback
		if (m_PurchaseCallback != null)
		{
			// Already null for upgrades, whose callback fired at purchase time.
			m_PurchaseCallback.Invoke(true);
			m_PurchaseCallback = null;
		}
		
		// Packaging.
		m_aDataRequests[(int)EDataRequest.Consume].m_fFinished = true;
		m_aDataRequests[(int)EDataRequest.Consume].m_fSuccessful = true;
	}
	
	// Callded when a consumptoion fails
	private void vGoogleConsumeFailed(string p_strPurchase)
	{
		// Report.
		Debug.LogError("vGoogleConsumeFailed: " + p_strPurchase);
		FlurryAgent.Instance.onError("Err", "Google IAB Consume Request Failed: " + p_strPurchase, "BatsStoreKitEventListener");
		
		if (m_PurchaseCallback != null)
		{
			m_PurchaseCallback.Invoke(false);
			m_PurchaseCallback = null;
		}
		
		// Packaging.
		m_aDataRequests[(int)EDataRequest.Consume].m_fFinished = true;
		m_aDataRequests[(int)EDataRequest.Consume].m_fSuccessful = false;
		m_aDataRequests[(int)EDataRequest.Consume].m_strError = p_strPurchase;
	}
	
	//
	// Amazon Callbacks
	//
	
	// Called when the querying of the inventory is successful.
	private void vAmazonQueryInventorySuccess(List<string> p_lstUnavailableSKU, List<AmazonItem> p_lstAvailableSKU)
	{
		// Log.
		Debug.Log("======= vAmazonQueryInventorySuccess. Unavailable SKUs: " + p_lstUnavailableSKU.Count + ", Available SKUs: " + p_lstAvailableSKU.Count);
		Utils.logObject(p_lstUnavailableSKU);
		Utils.logObject(p_lstAvailableSKU);
		
		BatsStoreKitEventListener.Products = new List<CStoreItem>();
		foreach(AmazonItem t_Info in p_lstAvailableSKU)
		{
			BatsStoreKitEventListener.Products.Add(new CStoreItem(t_Info));
		}
		
		// Flags Indicating Initialization.
		m_fHasHeardBackYet = true;
		// For Amazon, a successful inventory query is what marks billing as available.
		m_fBillThroughAmazon = true;
		
		// Packaging.
		m_aDataRequests[(int)EDataRequest.Inventory].m_fFinished = true;
		m_aDataRequests[(int)EDataRequest.Inventory].m_fSuccessful = true;
	}
	
	// Called when the querying of the inventory fails.
	private void vAmazonQueryInventoryFailed()
	{
		// Log.
		Debug.LogError("vAmazonQueryInventoryFailed");
		
		// Flags Indicating Initialization.
		m_fHasHeardBackYet = true;
		// Still marks a response as heard, so anything waiting on HeardBack stops waiting.
		m_fBillThroughAmazon = false;
		
		// Packaging.
		m_aDataRequests[(int)EDataRequest.Inventory].m_fFinished = true;
		m_aDataRequests[(int)EDataRequest.Inventory].m_fSuccessful = false;
		// Fixed text, since this failure arrives without an error message.
		m_aDataRequests[(int)EDataRequest.Inventory].m_strError = "Error Querying Amazon Inventory.";
	}
	
	// Called when a purchase succeeds.
	private void vAmazonPurchaseSuccess(AmazonReceipt p_Receipt)
	{
		// Log.
		Debug.Log("vAmazonPurchaseSuccess: " + p_Receipt);
		
		// Special-Case Upgrades. We don't need to update our inventory to get the results.
		vHandlePurchase(p_Receipt.sku);
		
		// Callback
		if (m_PurchaseCallback != null)
		{
			m_PurchaseCallback.Invoke(true);
			m_PurchaseCallback = null;
		}
		
		// Packaging.
		m_aDataRequests[(int)EDataRequest.Purchase].m_fFinished = true;
		m_aDataRequests[(int)EDataRequest.Purchase].m_fSuccessful = true;

		GeneralStore.OpenStore(GeneralStore.eStoreType.Bank);
	}

	// Callded when a purchase fails
	private void vAmazonPurchaseFailed(string p_strError)
	{
		// Log.
		Debug.LogError("vAmazonPurchaseFailed: " + p_strError);
		
		// Callback
		if (m_PurchaseCallback != null)
		{
			m_PurchaseCallback.Invoke(false);
			m_PurchaseCallback = null;
		}
		
		// Packaging.
		m_aDataRequests[(int)EDataRequest.Purchase].m_fFinished = true;
		m_aDataRequests[(int)EDataRequest.Purchase].m_fSuccessful = false;
		m_aDataRequests[(int)EDataRequest.Purchase].m_strError = p_strError;

		GeneralStore.OpenStore(GeneralStore.eStoreType.Bank);
	}
	
	// Called when a purchase udate call succeeds.
	private void vAmazonPurchaseUpdateSuccess(List<string> p_lstRevokedSKU, List<AmazonReceipt> p_lstReceipts)
	{
		// Log.
		Debug.Log("vAmazonPurchaseUpdateSuccess. revoked skus: " + p_lstRevokedSKU.Count);
		Utils.logObject(p_lstRevokedSKU);
		Utils.logObject(p_lstReceipts);
		
		foreach(AmazonReceipt t_Receipt in p_lstReceipts)
		{
			// Only entitled receipts are restored.
			if(t_Receipt.type != "ENTITLED")
			{
				continue;
			}
			// Coin packs are skipped, so restoring receipts never re-awards coins.
			if(!m_IAPUpgrades.ContainsKey(t_Receipt.sku) && !m_IAPPacks.ContainsKey(t_Receipt.sku))
			{
				continue;
			}
			
			// Special-Case Upgrades. We don't need to update our inventory to get the results.
			vHandlePurchase(t_Receipt.sku);
		}
		
		// Packaging.
		m_aDataRequests[(int)EDataRequest.Update].m_fFinished = true;
		m_aDataRequests[(int)EDataRequest.Update].m_fSuccessful = true;
	}
	
	// Callded when a purchase update call udate call fails.
	private void vAmazonPurchaseUpdateFailed()
	{
		// Log.
		Debug.LogError("vAmazonPurchaseUpdateFailed");
		
		// Packaging.
		m_aDataRequests[(int)EDataRequest.Update].m_fFinished = true;
		m_aDataRequests[(int)EDataRequest.Update].m_fSuccessful = false;
		m_aDataRequests[(int)EDataRequest.Update].m_strError = "Error Updating Amazon Purchases.";
	}
	
	// [Unused]
	private void vAmazonSDKAvailable(bool p_fTestMode)
	{
		// Log.
		Debug.Log("----- vAmazonSDKAvailable. p_fTestMode: " + p_fTestMode);
	}
	
	// [Unused]
	private void vAmazonUserID(string p_strUserID)
	{
		// Log.
		Debug.Log("vAmazonUserID: " + p_strUserID);
	}
}
