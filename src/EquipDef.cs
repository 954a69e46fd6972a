/*
 * Loads equipment definitions from a JSON array into a static table keyed by the "tid" value as
 * text, and adds a guide book entry to GameData for every item. Descriptions come from a second
 * JSON array through initDesc, which looks items up in that table, so init must run before
 * initDesc.
 */
using UnityEngine;
using System.Collections;

public class EquipDef {

	
	
	public static Hashtable all = new Hashtable();
	
	public string typeid;
	public string name;
	/// <summary>
	/// Starts empty so that items with no row in initDesc still hold a non-null description.
	/// </summary>
	public string desc = string.Empty;
	public Common.Rare rare;
	public string skill1;
	public string skill2;

	public int initialPower;

	public Hashtable carpenterDef;

	public bool isOwned = false;




	public static void init(string jsonString){
		
		all.Clear ();
		
		ArrayList arr = MiniJsonExtensions.arrayListFromJson(jsonString);
		
		foreach(Hashtable h in arr){
			
			EquipDef equipDef =  new EquipDef();
			
			// tid is turned into text with ToString, so a numeric tid of 7 becomes the key "7",
			// the same key initDesc builds.
			equipDef.typeid = h["tid"].ToString();
			equipDef.name = h["name"] as string;
			equipDef.rare = (Common.Rare)((int)( (double)h["rare"])) ;
			equipDef.carpenterDef = h["mat"] as Hashtable;

			// skill1 and skill2 stay null when the entry lacks them.
			if(h["skill1"] != null ){
				equipDef.skill1 = h["skill1"] as string;
			}

			if(h["skill2"] != null ){
				equipDef.skill2 = h["skill2"] as string;
			}

			equipDef.initialPower = (int)(double)h["baseAtk"];

			all.Add(equipDef.typeid,equipDef);

			GuideBookItem gb = new GuideBookItem();
			gb.equipDef = equipDef;
			gb.type = GuideBookItem.Type.Equip;
			Singleton<GameData>.Instance.guideBookItems.Add(gb);


			
		}
		
	}

	public static void initDesc(string jsonString){
		ArrayList arr = MiniJsonExtensions.arrayListFromJson (jsonString);
		foreach (Hashtable h in arr) {
			string key = h ["tid"].ToString();

			// A tid that init did not load yields null here, and the next line then throws.
			EquipDef def = all [key] as EquipDef;
			def.desc = h["desc"] as string;

		}
	}
	public override string ToString ()
	{
		return this.name;
	}
}
