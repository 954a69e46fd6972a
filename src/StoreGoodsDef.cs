/*
 * Splits one JSON array of store items by numeric id. Ids above 10 become StoreGoods objects
 * appended to the shared GameData store list, while ids up to 10 become StoreGoodsDef entries in
 * the static table keyed by the int id. Both collections are cleared first, and both branches read
 * the same keys.
 */
using System;
using System.Collections;
public class StoreGoodsDef {

	public static Hashtable all = new Hashtable();

	public int id;
	public string name;
	public int price;
	public string desc;
	public string iconSpriteName;
	public StoreGoods.Type type;
	public bool useCash;



	public static void init(string jsonString){
		
		all.Clear ();
		ArrayList arr = MiniJsonExtensions.arrayListFromJson(jsonString);
		Singleton<GameData>.Instance.storeGoodsList.Clear ();
		
		foreach(Hashtable h in arr){

			// id and p are strings parsed with int.Parse, while type and useCash are doubles. type
			// 0 means PROP and any other value GIFTBAG; useCash 0 means false and any other value
			// true. Id "11" goes to the store list and "10" to the table.
			if(int.Parse(h["id"] as string) > 10){

				StoreGoods sg = new StoreGoods();
				
				sg.id = int.Parse(h["id"] as string);
				sg.name = h["name"] as string;
				sg.desc = h["d"] as string;
				sg.price = int.Parse(h["p"] as string);
				sg.iconSpriteName = h["isn"] as string;
				sg.type = (int)(double)h["type"] == 0 ? StoreGoods.Type.PROP : StoreGoods.Type.GIFTBAG;
				sg.useCash = (int)(double)h["useCash"] == 0 ? false : true;

				Singleton<GameData>.Instance.storeGoodsList.Add(sg);

			}else{
				
				StoreGoodsDef sgd = new StoreGoodsDef();
				
				sgd.id = int.Parse(h["id"] as string);
				sgd.name = h["name"] as string;
				sgd.desc = h["d"] as string;
				sgd.price = int.Parse(h["p"] as string);
				sgd.iconSpriteName = h["isn"] as string;
				sgd.type = (int)(double)h["type"] == 0 ? StoreGoods.Type.PROP : StoreGoods.Type.GIFTBAG;
				sgd.useCash = (int)(double)h["useCash"] == 0 ? false : true;
				
				all.Add(sgd.id,sgd);
				

			}


		}

	}

}
