/*
 * Loads the extra shop list and merges it into GameData's storeGoodsList, counting how many
 * entries share each goods id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadStoreGoodsCommand : Command {

	public LoadStoreGoodsCommand (string uid , CompleteDelegate completeDelegate , ErrorDelegate errorDelegate)
	{
		param = new Dictionary<string, string>{
			{"u",uid}
		};
		actionName = "General/getExtraShopList";
		onComplete = delegate(Hashtable t) {
			Hashtable resultHashtable = t["result"] as Hashtable;
			Hashtable storeGoodsHashtable = resultHashtable["list"] as Hashtable;
			if(storeGoodsHashtable != null){
				foreach (DictionaryEntry entry in storeGoodsHashtable) {
					bool equal = false;
					if(entry.Value == null)
					{
						continue;
					}
					StoreGoods newGoods = Parser.parseStoreGoods(entry.Key as string, entry.Value as Hashtable);
					// A matching id raises the existing item's count and the new parse is
					// discarded. Otherwise the new item is added and its count goes up by one from
					// what the parser set. The list is not cleared, so items from earlier loads
					// keep adding to their counts. For example, two entries with one id and a
					// parser count of 0 give a count of 2.
					foreach (StoreGoods item in Singleton<GameData>.Instance.storeGoodsList) {
						if(item.id == newGoods.id){
							item.count ++;
							equal = true;
							break;
						}
						else{
							equal = false;
						}
					}
					if(!equal){
						Singleton<GameData>.Instance.storeGoodsList.Add(newGoods);
						newGoods.count++;
					}
				}
			}
			completeDelegate(t);
		};
		onError = delegate(string err_code, string err_msg, Hashtable data) {
			errorDelegate(err_code,err_msg,data);
		};
	}

}
