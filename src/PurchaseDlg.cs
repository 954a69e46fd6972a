/*
 * Lists purchase items in a grid and drives payment through the current Android activity. Start
 * initialises the pay SDK, and IAPPay stores the chosen item and starts the payment, passing the
 * names of successCallback and failCallback for the reply. successCallback reads the stored item,
 * so it relies on IAPPay having run first.
 */
using System.Collections.Generic;

using UnityEngine;

public class PurchaseDlg : DlgBase
{
	public DynamicGrid grid;
    private PurchaseItem item;

	void Start()
	{        
        // The name matches the PurchaseDlg prefix in the callback strings passed to startPay.
        gameObject.name = "PurchaseDlg";
		grid.setData(Singleton<GameData>.Instance.purchaseItems);

        Debug.Log("=======initPaySDK=======");        
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");        
        jo.Call("initPaySDK", false);
	}

    public void IAPPay(PurchaseItem item)
    {
        this.item = item;

        Debug.Log("=====startPay=====");

        string exorderno = string.Format("ORD_{0}", System.DateTime.Now.Ticks);
        string cpprivateinfo = Singleton<GameData>.Instance.myLeague.uid + ":" + Singleton<GameData>.Instance.myLeague.zid;
        Debug.Log("zid = " + Singleton<GameData>.Instance.myLeague.zid);
        Debug.Log("cpprivateinfo = " + cpprivateinfo);
        Debug.Log("exorderno = " + exorderno);

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");        
        jo.Call("startPay", int.Parse(item.typeid) + 1, 1, exorderno, cpprivateinfo, string.Empty, "PurchaseDlg#successCallback", "PurchaseDlg#failCallback");
    }

    public void successCallback(string s)
    {
        Debug.Log("=====successPay=====");
        Debug.Log("=====s========" + s);
        Debug.Log("AddCash = " + int.Parse(item.name.Remove(item.name.Length - 2)));

        // The cash added is the item name without its last two characters, parsed as an integer,
        // so a name such as 120ab adds 120.
        Singleton<GameData>.Instance.myLeague.cash += int.Parse(item.name.Remove(item.name.Length - 2));
        UM.instance.onEvent("PurchaseSccessDistributed", item.name);
    }

    public void failCallback(string s)
    {
        Debug.Log("=====failedPay=====");
        Debug.Log("=====s========" + s);
    }
}
