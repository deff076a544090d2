// Stand-in for Prime31's GoogleSkuInfo: the store listing of one Google Play product.
public class GoogleSkuInfo
{
	public string productId;
	public string title;
	public string description;
	public string price;

	public override string ToString()
	{
		return "<GoogleSkuInfo> productId: " + productId + ", title: " + title + ", price: " + price;
	}
}
