/*
 * Cell that lists one purchasable item as its price and name. Its button sends an event through
 * UM.instance.onEvent, then asks the enclosing PurchaseDlg to pay for the item.
 */
using UnityEngine;

public class PurchaseDetailCell : DetailCell {

	public SysFontText text;
	
	private PurchaseItem item;

	public override void OnIn (object data)
	{
		item = (PurchaseItem)data;
		
		// For example, price 6 with name "Gems" shows "6 RMB = Gems".
		text.Text = item.price + " RMB = " + item.name;
	}
	
	public void onPurchaseBtnClicked()
	{
		UM.instance.onEvent("AttemptPurchaseDistributed", item.name);
		
		
		// The dialog is found by walking up this cell's parent hierarchy.
		PurchaseDlg dlg = NGUITools.FindInParents<PurchaseDlg>(gameObject);
		dlg.IAPPay(item);
	}


}
