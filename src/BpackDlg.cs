/*
 * Builds the backpack list from the league counters in GameData and hands it to a DynamicGrid
 * whose cells are BpackCell rows. Each consumable gets one entry only when its count is above
 * zero, in a fixed order: forge potion, xp potion, practice potion, mystery box, mystery key, then
 * the four equipment clip tiers. init must be called to fill the grid, and BpackCell calls it
 * again after a box is opened so the list matches the new counts.
 */
using UnityEngine;
using System.Collections.Generic;

public class BpackDlg : DlgBase 
{
	public DynamicGrid grid;
	
	/// <summary>
	/// Reused across calls and cleared on each rebuild, so the grid is handed the same list
	/// instance every time.
	/// </summary>
	private List<BpackItem> items = new List<BpackItem>();
	
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	public void init()
	{
		initBpackItems();
		// The items are built first, so the grid is only given the finished list.
		grid.setData (items);		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	

	/// <summary>
	/// Every entry except the mystery box gets use "View", which keeps the open button hidden in
	/// BpackCell; only "Open" shows it. Localization keys serve as the item names, and the same
	/// keys with a Desc suffix give the descriptions. For a league holding two xp potions and one
	/// e3 clip, the list has exactly two entries: the xp potion, then the blue crystal.
	/// </summary>
	void initBpackItems()
	{
		items.Clear();
		//store.forgePotions	
		if(Singleton<GameData>.Instance.myLeague.forgePotion > 0)
		{
			BpackItem item1 = new BpackItem();
			item1.name = Localization.Localize("forgePotion");
			item1.desc = Localization.Localize("forgePotionDesc");
			item1.count = Singleton<GameData>.Instance.myLeague.forgePotion;
			item1.spriteId = "potion_forge";
			item1.use = "View";
			items.Add(item1);
		}
		
		if(Singleton<GameData>.Instance.myLeague.xpPotion > 0)
		{
			BpackItem item2 = new BpackItem();
			item2.name = Localization.Localize("xpPotion");
			item2.desc = Localization.Localize("xpPotionDesc");
			item2.count = Singleton<GameData>.Instance.myLeague.xpPotion;
			item2.spriteId = "potion_passon";
			item2.use = "View";
			items.Add(item2);
		}
				
		//practice potion
		
		if(Singleton<GameData>.Instance.myLeague.practicePotion > 0)
		{
			BpackItem item3 = new BpackItem();
			item3.name = Localization.Localize("practicePotion");
			item3.desc = Localization.Localize("practicePotionDesc");
			item3.count = Singleton<GameData>.Instance.myLeague.practicePotion;
			item3.spriteId = "potion_practice";
			item3.use = "View";
			items.Add(item3);
		}
				
		//store.mysteryBox
		if(Singleton<GameData>.Instance.myLeague.mysteryBox > 0)
		{
			BpackItem item4 = new BpackItem();
			item4.name = Localization.Localize("mysteryBox");
			item4.desc = Localization.Localize("mysteryBoxDesc");
			item4.count = Singleton<GameData>.Instance.myLeague.mysteryBox;
			item4.spriteId = "Icon_28";
			item4.use = "Open";
			items.Add(item4);
		}
		
		if(Singleton<GameData>.Instance.myLeague.mysteryKey > 0)
		{	
			BpackItem item5 = new BpackItem();
			item5.name = Localization.Localize("mysteryKey");
			item5.desc = Localization.Localize("mysteryKeyDesc");
			item5.count = Singleton<GameData>.Instance.myLeague.mysteryKey;
			item5.spriteId = "key";
			item5.use = "View";
			items.Add(item5);
		}
		
		//store.pvp crystals 
		//e1
		if(Singleton<GameData>.Instance.myLeague.equipClips.e1 > 0)
		{
			BpackItem item5 = new BpackItem();
			item5.name = Localization.Localize("EquipClips_e1");
			item5.desc = Localization.Localize("EquipClips_e1Desc");
			item5.count = Singleton<GameData>.Instance.myLeague.equipClips.e1;
			// BpackCell matches the colour word in each clip's sprite id to pick the rarity
			// colour: gray gives D, green C, blue B and purple A.
			item5.spriteId = "crystal_gray";
			item5.use = "View";
			items.Add(item5);
		}
		
		if(Singleton<GameData>.Instance.myLeague.equipClips.e2 > 0)
		{
			BpackItem item6 = new BpackItem();
			item6.name = Localization.Localize("EquipClips_e2");
			item6.desc = Localization.Localize("EquipClips_e2Desc");
			item6.count = Singleton<GameData>.Instance.myLeague.equipClips.e2;
			item6.spriteId = "crystal_green";
			item6.use = "View";
			items.Add(item6);
		}
		
		if(Singleton<GameData>.Instance.myLeague.equipClips.e3 > 0)
		{
			BpackItem item7 = new BpackItem();
			item7.name = Localization.Localize("EquipClips_e3");
			item7.desc = Localization.Localize("EquipClips_e3Desc");
			item7.count = Singleton<GameData>.Instance.myLeague.equipClips.e3;
			item7.spriteId = "crystal_blue";
			item7.use = "View";
			items.Add(item7);
		}

		if(Singleton<GameData>.Instance.myLeague.equipClips.e4 > 0)
		{
			BpackItem item8 = new BpackItem();
			item8.name = Localization.Localize("EquipClips_e4");
			item8.desc = Localization.Localize("EquipClips_e4Desc");
			item8.count = Singleton<GameData>.Instance.myLeague.equipClips.e4;
			item8.spriteId = "crystal_purple";
			item8.use = "View";
			items.Add(item8);
		}
	}
}
