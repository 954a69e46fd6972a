/// <summary>
/// Plain record of a purchasable item's typeid, price and display name.
/// </summary>
public class PurchaseItem
{
	public string typeid;
	public int price;
	public string name;
}
