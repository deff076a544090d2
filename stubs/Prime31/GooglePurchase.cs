// Stand-in for Prime31's GooglePurchase: one Google Play purchase as the billing events report it.
public class GooglePurchase
{
	public enum GooglePurchaseState
	{
		Purchased
	}

	public string productId;
	public GooglePurchaseState purchaseState;

	public override string ToString()
	{
		return "<GooglePurchase> productId: " + productId + ", purchaseState: " + purchaseState;
	}
}
