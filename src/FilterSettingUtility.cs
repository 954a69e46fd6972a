/*
 * Filters characters, equips and trumps by the rarity switches in the global filter setting and
 * sorts them by one of four level or rarity orders picked by the global sort type. The result is
 * handed to a DynamicGrid. Each public sort method first splits its input by isEquiped into this
 * object's shared field lists and filters both halves with the matching fit method. It then sorts
 * each half on its own and appends the unequipped half after the equipped half. The As variants
 * reverse that combined list before display, and the three item types follow parallel paths that
 * differ only in which level field is compared.
 */
using UnityEngine;
using System.Collections.Generic;  

public class FilterSettingUtility : Singleton<FilterSettingUtility> {

		/// <summary>
		/// Scratch partitions shared by every character sort: separateChars clears and refills them
		/// on each call, so they only ever hold the split of the most recent input list.
		/// </summary>
		private List<Character> equipedCharList = new List<Character>();
		private List<Character> unEquipedCharList = new List<Character>();
		/// <summary>
		/// Equip partitions, rebuilt by separateEquips on each equip sort in the same way as the
		/// character lists.
		/// </summary>
		private List<Equip> equipedEquipList = new List<Equip>();
		private List<Equip> unequipedEquipList = new List<Equip>();
		/// <summary>
		/// Trump partitions, rebuilt by separateTrumps on each trump sort.
		/// </summary>
		private List<Trump> equipedTrumpList = new List<Trump>();
		private List<Trump> unEquipedTrumpList = new List<Trump>();

		public FilterSettingUtility () {}
		

		void Start () {
	
		}

		void Update () {
		}

		/// <summary>
		/// Rarity predicate used with FindAll: Rare A to D map to the global flags rare0 to rare3,
		/// read fresh on every call, so a changed flag applies to the next sort. Any other Rare
		/// value keeps the default true and passes.
		/// </summary>
		public  bool fitCharacter(Character c){
			bool result = true;
			switch (c.rare) {
				case Common.Rare.A: 
					result = Singleton<Global>.Instance.filterSetting.rare0;						
					break;
				case Common.Rare.B: 
					result = Singleton<Global>.Instance.filterSetting.rare1;						
					break;
				case Common.Rare.C: 
					result = Singleton<Global>.Instance.filterSetting.rare2;						
					break;
				case Common.Rare.D: 
					result = Singleton<Global>.Instance.filterSetting.rare3;						
					break;
				default:
					break;
				}		
			return result;
		}

		/// <summary>
		/// Clears both fields first so nothing from an earlier call survives, then splits by
		/// isEquiped while keeping input order within each half. An empty list leaves both halves
		/// empty.
		/// </summary>
		void separateChars (List<Character> charList){
			equipedCharList.Clear();
			unEquipedCharList.Clear();
			foreach (Character item in charList) {
			
				if (item.isEquiped) {
					equipedCharList.Add(item);
				}else{
					unEquipedCharList.Add(item);
				}
			}
		}

		public void sortChars(List<Character> charList,DynamicGrid grid){
			
			separateChars (charList);
			// FindAll builds new lists, so the sorting and appending below leave the shared
			// partitions untouched.
			List<Character> equipedClist = equipedCharList.FindAll(fitCharacter); 	
			List<Character> unequipedClist = unEquipedCharList.FindAll(fitCharacter);
			// Each half is sorted separately, so equipped items stay ahead of unequipped ones
			// whatever the sort key says.
			sortCharsByRareOrLv(equipedClist);
			sortCharsByRareOrLv(unequipedClist);
			// Appending gives the grid order, e.g. sorted equipped [E1,E2] and unequipped [U1]
			// become [E1,E2,U1].
			for (int i = 0; i < unequipedClist.Count; i++) {
				Character item = unequipedClist[i];
				equipedClist.Add(item);
			}
			grid.setData(equipedClist);
		}

		/// <summary>
		/// Same steps as sortChars, but the combined list is reversed before display, so unequipped
		/// characters come first and each half's order is inverted.
		/// </summary>
		public void sortCharsAs(List<Character> charList,DynamicGrid grid){
			
			separateChars (charList);
			List<Character> equipedClist = equipedCharList.FindAll(fitCharacter); 	
			List<Character> unequipedClist = unEquipedCharList.FindAll(fitCharacter);
			sortCharsByRareOrLv(equipedClist);
			sortCharsByRareOrLv(unequipedClist);
			for (int i = 0; i < unequipedClist.Count; i++) {
				Character item = unequipedClist[i];
				equipedClist.Add(item);
			}
			List<Character> list = new List<Character>();
			// Walking backwards reverses the list: [E1,E2,U1,U2] becomes [U2,U1,E2,E1].
			for (int i = equipedClist.Count - 1; i >= 0; i--) {
				list.Add(equipedClist[i]);
			}
			grid.setData(list);
		}

		/// <summary>
		/// Chooses the comparator by the string form of the global sortType: 0 level descending, 1
		/// level ascending, 2 rarity descending, 3 rarity ascending. Any other value leaves the
		/// list in its FindAll order. List.Sort is not stable, so items that compare equal may
		/// change places.
		/// </summary>
		void sortCharsByRareOrLv(List<Character> charList){
			switch (Singleton<Global>.Instance.filterSetting.sortType.ToString()) {
				case "0": 
					charList.Sort(sortCharsLvDsRaAs);
					break;
				case "1": 
					charList.Sort(sortCharsLvAsRaAs);						
					break;
				case "2": 
					charList.Sort(sortCharsRaDsLvAs);						
					break;
				case "3": 
					charList.Sort(sortCharsRaAsLvAs);						
					break;
				default:
					break;
				}		
		}

		/// <summary>
		/// Nulls first, then xpLv ascending, and on equal xpLv the larger (int)rare comes first.
		/// Example: (lv 3, rare 2), (lv 5, rare 0), (lv 3, rare 1) sort to (lv 3, rare 2), (lv 3,
		/// rare 1), (lv 5, rare 0).
		/// </summary>
		int sortCharsLvAsRaAs(Character c1,Character c2){
			if(c1 == null && c2 == null){
				return 0;
			}
			
			// A non-null item sorts after a null one, and the next check mirrors this so both
			// argument orders agree.
			if(c1 != null && c2 == null){
				return 1;
			}
			
			if(c1 == null && c2 != null){
				return -1;
			}
							
			if(c1.xpLv < c2.xpLv){
				return -1;
			}else if(c1.xpLv == c2.xpLv){
				// Returning 1 when c1 has the smaller rare puts the larger (int)rare ahead among
				// equal levels.
				if((int)c1.rare < (int)c2.rare){
					return 1;
				}else if(c1.rare == c2.rare){
					return 0;
				}else{
					return -1;
				}
			}else{
				return 1;
			}
		}
		
		/// <summary>
		/// Same null handling and rare tie-break as sortCharsLvAsRaAs, but xpLv descending: lv 8
		/// comes before lv 5.
		/// </summary>
		int sortCharsLvDsRaAs(Character c1,Character c2){		
			if(c1 == null && c2 == null){
				return 0;
			}
			
			if(c1 != null && c2 == null){
				return 1;
			}
			
			if(c1 == null && c2 != null){
				return -1;
			}
							
			if(c1.xpLv < c2.xpLv){
				return 1;
			}else if(c1.xpLv == c2.xpLv){
				if((int)c1.rare < (int)c2.rare){
					return 1;
				}else if(c1.rare == c2.rare){
					return 0;
				}else{
					return -1;
				}
			}else{
				return -1;
			}
				
		}
		
		/// <summary>
		/// Nulls first, then (int)rare ascending, and within one rare xpLv descending. Example:
		/// (rare 1, lv 2), (rare 0, lv 4), (rare 1, lv 7) sort to (rare 0, lv 4), (rare 1, lv 7),
		/// (rare 1, lv 2).
		/// </summary>
		int sortCharsRaAsLvAs(Character c1,Character c2){		
			if(c1 == null && c2 == null){
				return 0;
			}
			
			if(c1 != null && c2 == null){
				return 1;
			}
			
			if(c1 == null && c2 != null){
				return -1;
			}
			
			if ((int)c1.rare < (int)c2.rare) {
				return -1;				
			} else if(c1.rare == c2.rare){
				// A smaller xpLv returns 1, so higher levels lead within the same rare.
				if(c1.xpLv < c2.xpLv){
					return 1;
				}else if(c1.xpLv == c2.xpLv){
					return 0;
				}else{
					return -1;
				}
			}else{
				return 1;
			}			
		}
		
		
		/// <summary>
		/// Nulls first, then (int)rare descending with xpLv descending inside each rare: (rare 3,
		/// lv 1) precedes (rare 2, lv 9), and (rare 2, lv 9) precedes (rare 2, lv 4).
		/// </summary>
		int sortCharsRaDsLvAs(Character c1,Character c2){
			if(c1 == null && c2 == null){
				return 0;
			}
			
			if(c1 != null && c2 == null){
				return 1;
			}
			
			if(c1 == null && c2 != null){
				return -1;
			}
			
			if ((int)c1.rare < (int)c2.rare) {
				return 1;				
			} else if(c1.rare == c2.rare){
				if(c1.xpLv < c2.xpLv){
					return 1;
				}else if(c1.xpLv == c2.xpLv){
					return 0;
				}else{
					return -1;
				}
			}else{
				return -1;
			}			
		}

		/// <summary>
		/// Same rare0 to rare3 flags as fitCharacter, so one filter setting governs all three item
		/// types; unlisted Rare values pass.
		/// </summary>
		public  bool fitEquip(Equip e){
			bool result = true;
			switch (e.rare) {
				case Common.Rare.A: 
					result = Singleton<Global>.Instance.filterSetting.rare0;						
					break;
				case Common.Rare.B: 
					result = Singleton<Global>.Instance.filterSetting.rare1;						
					break;
				case Common.Rare.C: 
					result = Singleton<Global>.Instance.filterSetting.rare2;						
					break;
				case Common.Rare.D: 
					result = Singleton<Global>.Instance.filterSetting.rare3;						
					break;
				default:
					break;
				}		
			return result;
		}
		
		/// <summary>
		/// Clears the shared equip partitions, then splits by isEquiped while keeping input order.
		/// </summary>
		void separateEquips (List<Equip> equipList){
			equipedEquipList.Clear();
			unequipedEquipList.Clear();
			foreach (Equip item in equipList) {
			
				if (item.isEquiped) {
					equipedEquipList.Add(item);
				}else{
					unequipedEquipList.Add(item);
				}
			}
		}

		/// <summary>
		/// Equip counterpart of sortChars: filter both halves, sort each by forgeLv or rarity, then
		/// show equipped before unequipped.
		/// </summary>
		public void sortEquips(List<Equip> equipList,DynamicGrid grid){
			separateEquips (equipList);
			List<Equip> equipedElist = equipedEquipList.FindAll(fitEquip); 	
			List<Equip> unequipedElist = unequipedEquipList.FindAll(fitEquip);
			sortEquipByRareOrLv(equipedElist);
			sortEquipByRareOrLv(unequipedElist);
			for (int i = 0; i < unequipedElist.Count; i++) {
				Equip item = unequipedElist[i];
				equipedElist.Add(item);
			}
			grid.setData(equipedElist);
		}

		/// <summary>
		/// Reversed variant, so unequipped equips come first and each half is in inverted order.
		/// </summary>
		public void sortEquipsAs(List<Equip> equipList,DynamicGrid grid){
			separateEquips (equipList);
			List<Equip> equipedElist = equipedEquipList.FindAll(fitEquip); 	
			List<Equip> unequipedElist = unequipedEquipList.FindAll(fitEquip);
			sortEquipByRareOrLv(equipedElist);
			sortEquipByRareOrLv(unequipedElist);
			for (int i = 0; i < unequipedElist.Count; i++) {
				Equip item = unequipedElist[i];
				equipedElist.Add(item);
			}
			List<Equip> list = new List<Equip>();
			for (int i = equipedElist.Count - 1; i >= 0; i--) {
				list.Add(equipedElist[i]);
			}
			grid.setData(list);
		}

		/// <summary>
		/// Same sortType-to-order mapping as sortCharsByRareOrLv, with forgeLv as the level key.
		/// </summary>
		void sortEquipByRareOrLv(List<Equip> equipList){
			switch (Singleton<Global>.Instance.filterSetting.sortType.ToString()) {
				case "0": 
					equipList.Sort(sortEquipLvDsRaAs);
					break;
				case "1": 
					equipList.Sort(sortEquipLvAsRaAs);						
					break;
				case "2": 
					equipList.Sort(sortEquipRaDsLvAs);						
					break;
				case "3": 
					equipList.Sort(sortEquipRaAsLvAs);						
					break;
				default:
					break;
				}		
		}
		
		/// <summary>
		/// forgeLv ascending with nulls first; on equal forgeLv the larger (int)rare comes first,
		/// e.g. forgeLv 2 before forgeLv 6.
		/// </summary>
		int sortEquipLvAsRaAs(Equip e1,Equip e2){
			if(e1 == null && e2 == null){
				return 0;
			}
			
			if(e1 != null && e2 == null){
				return 1;
			}
			
			if(e1 == null && e2 != null){
				return -1;
			}
							
			if(e1.forgeLv < e2.forgeLv){
				return -1;
			}else if(e1.forgeLv == e2.forgeLv){
				if((int)e1.rare < (int)e2.rare){
					return 1;
				}else if(e1.rare == e2.rare){
					return 0;
				}else{
					return -1;
				}
			}else{
				return 1;
			}
		}
		
		/// <summary>
		/// forgeLv descending with the same tie-break: forgeLv 6 before forgeLv 2.
		/// </summary>
		int sortEquipLvDsRaAs(Equip e1,Equip e2){		
			if(e1 == null && e2 == null){
				return 0;
			}
			
			if(e1 != null && e2 == null){
				return 1;
			}
			
			if(e1 == null && e2 != null){
				return -1;
			}
							
			if(e1.forgeLv < e2.forgeLv){
				return 1;
			}else if(e1.forgeLv == e2.forgeLv){
				if((int)e1.rare < (int)e2.rare){
					return 1;
				}else if(e1.rare == e2.rare){
					return 0;
				}else{
					return -1;
				}
			}else{
				return -1;
			}
				
		}
		
		/// <summary>
		/// (int)rare ascending, and within one rare forgeLv descending.
		/// </summary>
		int sortEquipRaAsLvAs(Equip e1,Equip e2){		
			if(e1 == null && e2 == null){
				return 0;
			}
			
			if(e1 != null && e2 == null){
				return 1;
			}
			
			if(e1 == null && e2 != null){
				return -1;
			}
			
			if ((int)e1.rare < (int)e2.rare) {
				return -1;				
			} else if(e1.rare == e2.rare){
				if(e1.forgeLv < e2.forgeLv){
					return 1;
				}else if(e1.forgeLv == e2.forgeLv){
					return 0;
				}else{
					return -1;
				}
			}else{
				return 1;
			}			
		}
		
		
		/// <summary>
		/// (int)rare descending, and within one rare forgeLv descending.
		/// </summary>
		int sortEquipRaDsLvAs(Equip e1,Equip e2){
			if(e1 == null && e2 == null){
				return 0;
			}
			
			if(e1 != null && e2 == null){
				return 1;
			}
			
			if(e1 == null && e2 != null){
				return -1;
			}
			
			if ((int)e1.rare < (int)e2.rare) {
				return 1;				
			} else if(e1.rare == e2.rare){
				if(e1.forgeLv < e2.forgeLv){
					return 1;
				}else if(e1.forgeLv == e2.forgeLv){
					return 0;
				}else{
					return -1;
				}
			}else{
				return -1;
			}			
		}
	
		/// <summary>
		/// Rarity predicate for trumps with the same flags and the same pass-through for unlisted
		/// Rare values.
		/// </summary>
		public  bool FitTrump(Trump t){
			bool result = true;
			switch (t.rare) {
				case Common.Rare.A: 
					result = Singleton<Global>.Instance.filterSetting.rare0;						
					break;
				case Common.Rare.B: 
					result = Singleton<Global>.Instance.filterSetting.rare1;						
					break;
				case Common.Rare.C: 
					result = Singleton<Global>.Instance.filterSetting.rare2;						
					break;
				case Common.Rare.D: 
					result = Singleton<Global>.Instance.filterSetting.rare3;						
					break;
				default:
					break;
				}		
			return result;
		}
		
		/// <summary>
		/// Clears and refills the shared trump partitions by isEquiped, keeping input order.
		/// </summary>
		void separateTrumps (List<Trump> TrumpList){
			equipedTrumpList.Clear();
			unEquipedTrumpList.Clear();
			foreach (Trump item in TrumpList) {
			
				if (item.isEquiped) {
					equipedTrumpList.Add(item);
				}else{
					unEquipedTrumpList.Add(item);
				}
			}
		}
		
		/// <summary>
		/// Trump counterpart of sortChars, using xplevel as the level key.
		/// </summary>
		public void sortTrumps(List<Trump> trumpList,DynamicGrid grid){
			separateTrumps (trumpList);
			List<Trump> equipedTlist = equipedTrumpList.FindAll(FitTrump); 	
			List<Trump> unequipedTlist = unEquipedTrumpList.FindAll(FitTrump);
			sortTrumpByRareOrLv(equipedTlist);
			sortTrumpByRareOrLv(unequipedTlist);
			for (int i = 0; i < unequipedTlist.Count; i++) {
				Trump item = unequipedTlist[i];
				equipedTlist.Add(item);
			}
			grid.setData(equipedTlist);
		}
		
		/// <summary>
		/// Reversed variant: unequipped trumps first, each half inverted.
		/// </summary>
		public void sortTrumpsAs(List<Trump> trumpList,DynamicGrid grid){
			separateTrumps (trumpList);
			List<Trump> equipedTlist = equipedTrumpList.FindAll(FitTrump); 	
			List<Trump> unequipedTlist = unEquipedTrumpList.FindAll(FitTrump);
			sortTrumpByRareOrLv(equipedTlist);
			sortTrumpByRareOrLv(unequipedTlist);
			for (int i = 0; i < unequipedTlist.Count; i++) {
				Trump item = unequipedTlist[i];
				equipedTlist.Add(item);
			}
			List<Trump> list = new List<Trump>();
			for (int i = equipedTlist.Count - 1; i >= 0; i--) {
				list.Add(equipedTlist[i]);
			}
			grid.setData(list);
		}
		
		/// <summary>
		/// Same order mapping as for characters and equips.
		/// </summary>
		void sortTrumpByRareOrLv(List<Trump> trumpList){
			switch (Singleton<Global>.Instance.filterSetting.sortType.ToString()) {
				case "0": 
					trumpList.Sort(sortTrumpLvDsRaAs);
					break;
				case "1": 
					trumpList.Sort(sortTrumpLvAsRaAs);						
					break;
				case "2": 
					trumpList.Sort(sortTrumpRaDsLvAs);						
					break;
				case "3": 
					trumpList.Sort(sortTrumpRaAsLvAs);						
					break;
				default:
					break;
				}		
		}
		
		/// <summary>
		/// xplevel ascending, larger (int)rare first on ties, nulls first.
		/// </summary>
		int sortTrumpLvAsRaAs(Trump t1,Trump t2){
			if(t1 == null && t2 == null){
				return 0;
			}
			
			if(t1 != null && t2 == null){
				return 1;
			}
			
			if(t1 == null && t2 != null){
				return -1;
			}
							
			if(t1.xplevel < t2.xplevel){
				return -1;
			}else if(t1.xplevel == t2.xplevel){
				if((int)t1.rare < (int)t2.rare){
					return 1;
				}else if(t1.rare == t2.rare){
					return 0;
				}else{
					return -1;
				}
			}else{
				return 1;
			}
		}
		
		/// <summary>
		/// xplevel descending, larger (int)rare first on ties.
		/// </summary>
		int sortTrumpLvDsRaAs(Trump t1,Trump t2){		
			if(t1 == null && t2 == null){
				return 0;
			}
			
			if(t1 != null && t2 == null){
				return 1;
			}
			
			if(t1 == null && t2 != null){
				return -1;
			}
							
			if(t1.xplevel < t2.xplevel){
				return 1;
			}else if(t1.xplevel == t2.xplevel){
				if((int)t1.rare < (int)t2.rare){
					return 1;
				}else if(t1.rare == t2.rare){
					return 0;
				}else{
					return -1;
				}
			}else{
				return -1;
			}
				
		}
		
		/// <summary>
		/// (int)rare ascending, xplevel descending within a rare.
		/// </summary>
		int sortTrumpRaAsLvAs(Trump t1,Trump t2){		
			if(t1 == null && t2 == null){
				return 0;
			}
			
			if(t1 != null && t2 == null){
				return 1;
			}
			
			if(t1 == null && t2 != null){
				return -1;
			}
			
			if ((int)t1.rare < (int)t2.rare) {
				return -1;				
			} else if(t1.rare == t2.rare){
				if(t1.xplevel < t2.xplevel){
					return 1;
				}else if(t1.xplevel == t2.xplevel){
					return 0;
				}else{
					return -1;
				}
			}else{
				return 1;
			}			
		}
		
		
		/// <summary>
		/// (int)rare descending, xplevel descending within a rare.
		/// </summary>
		int sortTrumpRaDsLvAs(Trump t1,Trump t2){
			if(t1 == null && t2 == null){
				return 0;
			}
			
			if(t1 != null && t2 == null){
				return 1;
			}
			
			if(t1 == null && t2 != null){
				return -1;
			}
			
			if ((int)t1.rare < (int)t2.rare) {
				return 1;				
			} else if(t1.rare == t2.rare){
				if(t1.xplevel < t2.xplevel){
					return 1;
				}else if(t1.xplevel == t2.xplevel){
					return 0;
				}else{
					return -1;
				}
			}else{
				return -1;
			}			
		}

}
