/*
 * Loads level and rarity for each enemy from a JSON array into a static table keyed by the "id"
 * string, clearing the table first; a repeated id makes Hashtable.Add throw.
 */
using UnityEngine;
using System.Collections;

public class EnemyCharDef{
	
	
	public static Hashtable all = new Hashtable();
	
	public string id;
	public int lv;
	public Common.Rare rare;


	public static void init(string jsonString){

		all.Clear ();

		ArrayList arr = MiniJsonExtensions.arrayListFromJson (jsonString);
		foreach(Hashtable h in arr){

			EnemyCharDef ecd = new EnemyCharDef();

			ecd.id = h["id"] as string;
			ecd.lv = (int)((double)h["lv"]);
			ecd.rare = (Common.Rare)((int)((double)h["rare"]));

			all.Add(ecd.id,ecd);
		}

	}


}
