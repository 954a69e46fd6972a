/*
 * Collects what a battle awards: xp, stars, coin, rank and reputation, three optional strings,
 * lists of characters, trump clips, equips and trumps, optional single items, a forge potion count
 * and a charMind table, with a text dump for logging.
 */
using System.Collections;
using System.Collections.Generic;

public class BattleBonus
{
	public int xp = 0;
	public int stars = 0;
	public int coin = 0;
	public int rank = 0;
	public int reputation = 0;
	public string carpenter = null; 
	public string gameStore = null;
	public string mysteryBox = null;
	public List<Character> characters = new List<Character>();
	public List<TrumpClip> trumpClips = new List<TrumpClip>();
	public List<Equip> equips = new List<Equip>();
	public List<Trump> trumps = new List<Trump>();
	public EquipClips equipClips = null;
	public Trump specialTrump = null;
	public Equip specialEquip = null;
	public int forgePotion = 0;
	public Hashtable charMind = new Hashtable();
	
	/// <summary>
	/// Null lists and null special items are skipped; trumps, equipClips, charMind and the three
	/// string fields are left out of the dump.
	/// </summary>
	public override string ToString()
	{
		string s= "xp:"+xp+" stars:"+stars+" coin:"+coin+" rank:"+rank+" reputation:"+reputation +"\n";
		if(characters != null)
		foreach(Character c in characters)
		{
			s += "Character:"+c.uid+"\n";
		}
		if(trumpClips != null)
		foreach(TrumpClip t in trumpClips)
		{
			s += "TrumpClip:"+t+"\n";
		}
		if(equips != null)
		foreach(Equip e in equips)
		{
			s += "Equip:"+e.uid+"\n";
		}
		if(specialTrump != null)
		{
			s += "specialTrump:"+specialTrump+"\n";
		}
		if(specialEquip != null)
		{
			s += "specialEquip:"+specialEquip.uid+"\n";
		}
		s += "forgePotion:"+forgePotion+"\n";
		return s;
	}
}
