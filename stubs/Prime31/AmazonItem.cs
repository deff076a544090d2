// Stand-in for Prime31's Amazon in-app purchasing AmazonItem: the store listing of one Amazon product (plain data).
public class AmazonItem
{
	public string sku;
	public string title;
	public string description;
	public string price;

	public override string ToString()
	{
		return "<AmazonItem> sku: " + sku + ", title: " + title + ", price: " + price;
	}
}
