// Stand-in for Prime31's Amazon in-app purchasing AmazonReceipt: one Amazon purchase receipt (plain data).
public class AmazonReceipt
{
	public string sku;
	public string type;

	public override string ToString()
	{
		return "<AmazonReceipt> sku: " + sku + ", type: " + type;
	}
}
