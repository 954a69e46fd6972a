/*
 * Supplies placeholder game data as a singleton. Awake fills the PvP bonus, backpack and server
 * lists, of which only the server list gets entries. The change methods write trump and equipment
 * ids onto the given Character.
 */
using UnityEngine;
using System.Collections.Generic;

public class FakeData : Singleton<FakeData> {
	public enum PotionType{ENERGY,RAGE,CHALLENGE,POTION};
	public List<PvpBonus>pvpBonus = new List<PvpBonus>();
	public List<BpackItem> bpackItems = new List<BpackItem> ();
	public List<string> servers = new List<string>();
	public PotionType potionType = PotionType.CHALLENGE;
	void Awake () {
		loadPvpBonus ();
		loadBpackItems ();
		loadServers ();
	}

	public List<Character> getEnemyTeam(){
		return null;
	}

	public void teamChangeCharacter(Character oldCharacter, Character newCharacter){
	}

	public void teamChangeCharacter(int pos, Character newCharacter)
	{
	}

	public void CharacterChangeTrump(int pos, Trump newTrump, Character c)
	{
		// pos must be a valid index in trumpsUidList.
		c.trumpsUidList[pos] = newTrump.uid;
	}
	
	public void CharacterChangeEquip(Equip newEquip, Character c)
	{
		// Any use other than WEAPON or ARMOR lands in the amulet slot.
		if (newEquip.use == Equip.Use.WEAPON) {
						c.equipWeaponUid = newEquip.uid;
				} else if (newEquip.use == Equip.Use.ARMOR) {
						c.equipArmorUid = newEquip.uid;
				} else {
						c.equipAmuletUid = newEquip.uid;
		}

	}
    
   public  void loadServerMessage() { }

	public void loadPvpBonus(){
	
	}

	public void loadBpackItems(){

	}

	public void loadServers(){
		// Runs once, adding the localized "Server" text followed by "1".
		for(int i = 0; i < 1; i++) {
			servers.Add (Localization.Localize("Server") + (i + 1).ToString());
		}
	}
}
