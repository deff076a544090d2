// Stand-in for Prime31's Google Play in-app billing event hub (GoogleIABManager): the static events GoogleIAB raises.
using System;
using System.Collections.Generic;

public class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	/// <summary>
	/// None of the events billingNotSupportedEvent, queryInventoryFailedEvent or
	/// purchaseCompleteAwaitingVerificationEvent is ever raised in this stub, while Prime31's
	/// plugin raises them from the device's billing replies.
	/// </summary>
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void vRaiseBillingSupported()
	{
		if (billingSupportedEvent != null)
		{
			billingSupportedEvent();
		}
	}

	internal static void vRaiseQueryInventorySucceeded(List<GooglePurchase> lstPurchases, List<GoogleSkuInfo> lstSkus)
	{
		if (queryInventorySucceededEvent != null)
		{
			queryInventorySucceededEvent(lstPurchases, lstSkus);
		}
	}

	internal static void vRaisePurchaseSucceeded(GooglePurchase poPurchase)
	{
		if (purchaseSucceededEvent != null)
		{
			purchaseSucceededEvent(poPurchase);
		}
	}

	internal static void vRaisePurchaseFailed(string szError)
	{
		if (purchaseFailedEvent != null)
		{
			purchaseFailedEvent(szError);
		}
	}

	internal static void vRaiseConsumeSucceeded(GooglePurchase poPurchase)
	{
		if (consumePurchaseSucceededEvent != null)
		{
			consumePurchaseSucceededEvent(poPurchase);
		}
	}

	internal static void vRaiseConsumeFailed(string szError)
	{
		if (consumePurchaseFailedEvent != null)
		{
			consumePurchaseFailedEvent(szError);
		}
	}
}
