// Stand-in for Prime31's Google Play in-app billing plugin (GoogleIAB): a billing service that answers unpaid.
// Billing is supported, every sku asked for is listed at a placeholder price, and a purchase fails unless a test
// has paid for it with vMarkPaid. Replies are raised at once; a request made inside a reply handler (for example
// consumeProduct inside purchaseSucceededEvent) is answered after that handler returns, as the device would.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleIAB
{
	private const string c_szPrice = "$0.99";

	// Purchases paid by tests and not yet made, per sku.
	private static Dictionary<string, int> s_dictPaid = new Dictionary<string, int>();
	// Skus bought and not yet consumed.
	private static List<string> s_lstOwned = new List<string>();

	private static Queue<Action> s_queReplies = new Queue<Action>();
	private static bool s_bReplying = false;
	private static bool s_bAutoVerifySignatures = false;

	/// <summary>
	/// Stand-in only, for tests: pays for one purchase of the sku, so the next purchaseProduct of it succeeds.
	/// </summary>
	public static void vMarkPaid(string sku)
	{
		int nPaid;
		s_dictPaid.TryGetValue(sku, out nPaid);
		s_dictPaid[sku] = nPaid + 1;
	}

	public static void init(string publicKey)
	{
		Debug.Log("GoogleIAB: init");
		vReply(GoogleIABManager.vRaiseBillingSupported);
	}

	public static void setAutoVerifySignatures(bool shouldVerify)
	{
		s_bAutoVerifySignatures = shouldVerify;
		Debug.Log("GoogleIAB: auto verify signatures " + s_bAutoVerifySignatures);
	}

	public static void queryInventory(string[] skus)
	{
		Debug.Log("GoogleIAB: query inventory of " + skus.Length + " skus");
		List<GoogleSkuInfo> lstSkus = new List<GoogleSkuInfo>();
		foreach (string szSku in skus)
		{
			GoogleSkuInfo poInfo = new GoogleSkuInfo();
			poInfo.productId = szSku;
			poInfo.title = szSku;
			poInfo.description = szSku;
			poInfo.price = c_szPrice;
			lstSkus.Add(poInfo);
		}
		vReply(() => GoogleIABManager.vRaiseQueryInventorySucceeded(new List<GooglePurchase>(), lstSkus));
	}

	public static void purchaseProduct(string sku)
	{
		int nPaid;
		if (!s_dictPaid.TryGetValue(sku, out nPaid) || nPaid <= 0)
		{
			Debug.Log("GoogleIAB: purchase " + sku + " failed (unpaid)");
			vReply(() => GoogleIABManager.vRaisePurchaseFailed("unpaid: " + sku));
			return;
		}

		s_dictPaid[sku] = nPaid - 1;
		s_lstOwned.Add(sku);
		Debug.Log("GoogleIAB: purchase " + sku + " succeeded");
		GooglePurchase poPurchase = poMakePurchase(sku);
		vReply(() => GoogleIABManager.vRaisePurchaseSucceeded(poPurchase));
	}

	public static void consumeProduct(string sku)
	{
		if (!s_lstOwned.Remove(sku))
		{
			Debug.Log("GoogleIAB: consume " + sku + " failed (not owned)");
			vReply(() => GoogleIABManager.vRaiseConsumeFailed("not owned: " + sku));
			return;
		}

		Debug.Log("GoogleIAB: consume " + sku + " succeeded");
		GooglePurchase poPurchase = poMakePurchase(sku);
		vReply(() => GoogleIABManager.vRaiseConsumeSucceeded(poPurchase));
	}

	private static GooglePurchase poMakePurchase(string szSku)
	{
		GooglePurchase poPurchase = new GooglePurchase();
		poPurchase.productId = szSku;
		poPurchase.purchaseState = GooglePurchase.GooglePurchaseState.Purchased;
		return poPurchase;
	}

	// Raises the reply now, or after the reply being raised has returned.
	private static void vReply(Action fnReply)
	{
		s_queReplies.Enqueue(fnReply);
		if (s_bReplying)
		{
			return;
		}

		s_bReplying = true;
		try
		{
			while (s_queReplies.Count > 0)
			{
				s_queReplies.Dequeue()();
			}
		}
		finally
		{
			s_bReplying = false;
			s_queReplies.Clear();
		}
	}
}
