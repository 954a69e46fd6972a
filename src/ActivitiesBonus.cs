/*
 * Collects what an activity awards: lists of characters, trump clips, equips and trumps, coin and
 * cash counts, optional single items, a forge potion count and a flag, with a text dump for
 * logging.
 */
using System.Collections.Generic;

public class ActivitiesBonus
{
	public List<Character> characters = new List<Character>();
	public List<TrumpClip> trumpClips = new List<TrumpClip>();
	public List<Equip> equips = new List<Equip>();
	public List<Trump> trumps = new List<Trump>();
	public int coin = 0;
	public int cash = 0;
	public EquipClips equipClips = null;
	public Trump specialTrump = null;
	public Equip specialEquip = null;
	public int forgePotion = 0;
	public bool isMind = false;
	
	/// <summary>
	/// Prints coin and cash, then one line per character, trump clip and equip; trumps, equipClips
	/// and isMind are not printed.
	/// </summary>
	public override string ToString()
	{
		string s= " coin:"+coin+" cash:"+cash +"\n";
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
