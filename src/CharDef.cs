/*
 * Builds a static table of character definitions from a JSON array, keyed by the "cid" string, and
 * adds a guide book entry to the shared GameData for each character whose type id is below 91.
 * uv_x and uv_y are not read here; StaticData.parseCharUvOffsetDef fills them later, so init must
 * run first.
 */
using UnityEngine;
using System.Collections;


public class CharDef {

	public static Hashtable all = new Hashtable();

	public string typeid;
	public string name;
	public string desc;
	public Common.Rare rare;
	public Common.Clan clan;
    public float uv_x;
    public float uv_y;
	public int initHp;
	public int initAtk;
	public int initDef;
	public int initSp;

	public bool isOwned = false;

	/// <summary>
	/// JSON numbers arrive as double, hence the (int)(double) casts. A repeated "cid" makes
	/// Hashtable.Add throw. guideBookItems is not cleared here, so each call appends its entries
	/// again.
	/// </summary>
	public static void init(string jsonString){

		all.Clear ();

		ArrayList arr = MiniJsonExtensions.arrayListFromJson(jsonString);

		foreach(Hashtable h in arr){

			CharDef charDef =  new CharDef();

			charDef.typeid = h["cid"] as string;

			charDef.name = h["n"] as string;
			charDef.desc = h["desc"] as string;
			charDef.rare = (Common.Rare)(int)(double)h["r"];

			// A clan value of 1 maps to GODS, and any other number, such as 0 or 2, maps to
			// DEVILS.
			charDef.clan = ( (int)(double)h["clan"] == 1) ? Common.Clan.GODS : Common.Clan.DEVILS;

			charDef.initHp = (int)(double)h["h"];
			charDef.initAtk = (int)(double)h["a"];
			charDef.initDef = (int)(double)h["d"];
			charDef.initSp = (int)(double)h["s"];

			all.Add(charDef.typeid,charDef);

			// typeid must parse as an integer or int.Parse throws; "90" gets a guide book entry,
			// "91" does not.
			if(int.Parse(charDef.typeid) < 91){
				GuideBookItem gb = new GuideBookItem();
				gb.charDef = charDef;
				gb.type = GuideBookItem.Type.Char;
				Singleton<GameData>.Instance.guideBookItems.Add(gb);
			}




		}

	}

	public override string ToString ()
	{
		return this.name;
	}

}
