/*
 * Turns a server battle response into teams, loot and turn records, and applies a win's loot to
 * the player's league. parseBattleResult reads the "m" section into two eight-slot teams through
 * parseCharacter. It reads the "b" section into a BattleBonus, and the "r" section into
 * BattleRecord entries through parseRounds and parseVictimsData, which find attackers and victims
 * by uid in those teams. Forge entries and store goods are written into GameData while parsing.
 * The rest of the loot waits in the BattleBonus until settleBonus is called with it. Most numbers
 * arrive boxed as double and are cast to int.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleCommand : Command
{
	
	public BattleCommand()
	{
	}
	
	/// <summary>
	/// Does nothing on a loss. On a win it adds xp and coins to the league and overwrites ranking
	/// and reputation with the bonus values. It then merges characters, trump clips, equips, equip
	/// clips and the special trump and equip into the league's collections, marking matching guide
	/// book entries as owned.
	/// </summary>
	public void settleBonus(bool isWin , BattleBonus bonus)
	{
		if( isWin )
		{
			Singleton<GameData>.Instance.myLeague.leagueXp += bonus.xp;
			Singleton<GameData>.Instance.myLeague.coins += bonus.coin;
			Singleton<GameData>.Instance.myLeague.ranking = bonus.rank;
			Singleton<GameData>.Instance.myLeague.reputation = bonus.reputation;
			
			// 3.加入新英雄在最后一行 , 并且更新图鉴标志
			if( bonus.characters != null )
			{
				// A character whose typeid the league already owns is not added. The owned copy
				// gains 200 mind, and bonus.charMind records the typeid with 1, so the null check
				// below passes only for new types. For example, a second copy of type "12" raises
				// the existing one's mind by 200.
				foreach( Character newChar in bonus.characters )
				{
					foreach( System.Collections.DictionaryEntry de in Singleton<GameData>.Instance.myLeague.allCharacters )
					{
						Character existingChar = de.Value as Character ;
						if( existingChar.typeid.Equals( newChar.typeid ) )
						{
							existingChar.mind += 200;
							bonus.charMind[newChar.typeid] = 1;
							break;
						}
					}
					if(bonus.charMind[newChar.typeid] == null)
					{
						// New characters are keyed by their uid; Hashtable.Add throws if that uid
						// is already present.
						Singleton<GameData>.Instance.myLeague.allCharacters.Add( newChar.uid , newChar);
						foreach( GuideBookItem guideBookItem in Singleton<GameData>.Instance.guideBookItems )
						{
							// Guide book entries are matched by reference against the CharDef
							// looked up by typeid.
							if( CharDef.all[newChar.typeid] as CharDef == guideBookItem.charDef )
							{
								guideBookItem.charDef.isOwned = true;
							}
						}
					}
				}
			}
			
			// 4.加入新的晶片数目
			if( bonus.trumpClips != null )
			{
				foreach( TrumpClip trumpClip in bonus.trumpClips )
				{
					// Clip counts are merged per typeid by the league's addTrumpClipCount.
					Singleton<GameData>.Instance.myLeague.addTrumpClipCount( trumpClip.typeid , trumpClip.clips );
				}
			}
			
			if( bonus.equips !=null )
			{
				foreach( Equip equip in bonus.equips )
				{
					// Equips are keyed by uid in equipHashtable, so a repeated uid makes Add
					// throw.
					Singleton<GameData>.Instance.myLeague.equipHashtable.Add( equip.uid , equip );
					foreach( GuideBookItem guideBookItem in Singleton<GameData>.Instance.guideBookItems )
					{
						if( EquipDef.all[equip.typeid] as EquipDef == guideBookItem.equipDef )
						{
							guideBookItem.equipDef.isOwned = true;
						}
					}
				}
			}
			
			if( bonus.equipClips != null )
			{
				// Adds the four clip counts component-wise to the league's running totals.
				Singleton<GameData>.Instance.myLeague.equipClips.add( bonus.equipClips );
			}
			
			if( bonus.specialTrump != null )
			{
				// The special trump joins trumpHashtable by uid, and its TrumpDef guide entry is
				// marked owned the same way as characters.
				Singleton<GameData>.Instance.myLeague.trumpHashtable.Add( bonus.specialTrump.uid , bonus.specialTrump );
				foreach( GuideBookItem guideBookItem in Singleton<GameData>.Instance.guideBookItems )
				{
					if( TrumpDef.all[bonus.specialTrump.typeid] as TrumpDef == guideBookItem.trumpDef )
					{
						guideBookItem.trumpDef.isOwned = true;
					}
				}
			}
			if( bonus.specialEquip != null )
			{
				Singleton<GameData>.Instance.myLeague.equipHashtable.Add( bonus.specialEquip.uid , bonus.specialEquip );
				foreach( GuideBookItem guideBookItem in Singleton<GameData>.Instance.guideBookItems )
				{
					if( EquipDef.all[bonus.specialEquip.typeid] as EquipDef == guideBookItem.equipDef )
					{
						guideBookItem.equipDef.isOwned = true;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Returns a Hashtable with the keys isWin, myTeam, enemyTeam, bonus and records. Each team is
	/// a list of eight slots indexed by position minus one, with empty slots left null. The isWin
	/// and bonus values here are the ones settleBonus takes.
	/// </summary>
	public static Hashtable parseBattleResult( Hashtable result )
	{
		// parse battle map data 
		Hashtable myTeamInfo = result["m"] as Hashtable;
		List<Character> myTeam 	= new List<Character>();
		// Pre-filling eight nulls lets parseCharacter assign by position; a position below 1 or
		// above 8 falls outside the list.
		for( int i = 0 ; i< 8 ; i ++ )
		{
			myTeam.Add(null);
		}
			
		
		List<Character> enemyTeam 	= new List<Character>();
		for( int i = 0 ; i< 8 ; i ++ )
		{
			enemyTeam.Add(null);
		}
		
		if( myTeamInfo != null )
		{
			foreach( DictionaryEntry de in myTeamInfo )
			{
				string uid 			= de.Key as string;
				Hashtable md 		= de.Value as Hashtable;
				
				// A t of 1 marks the player's unit; any other value puts the unit in the enemy
				// team.
				int t 				= (int)(double)md[ "t" ];		// 1.me , 2.enemy 
				if( t == 1 )
				{
					parseCharacter( uid , md , myTeam , true );
				}
				else
				{
					parseCharacter( uid , md , enemyTeam , false );
				}
			}
		}
		Debug.Log( "myTeam = " + Utils.dumpList( myTeam ) );
		Debug.Log( "enemyTeam = " + Utils.dumpList( enemyTeam ) );
		
		Hashtable battleInfo = result[ "b" ] as Hashtable;
		if( battleInfo != null )
		{
			foreach( DictionaryEntry de in battleInfo )
			{
				Debug.Log( "Bonus:" + de.Key + " : " + de.Value );
			}
		}
		
		BattleBonus bonus = new BattleBonus();
		# region loot bonus
		if( battleInfo != null )
		{
			// Every loot key is optional; a missing key leaves the matching BattleBonus field at
			// its default.
			if( battleInfo[ "purplechest" ] != null )
			{
				bonus.mysteryBox = battleInfo[ "purplechest" ] as string;
			}
			if( battleInfo[ "godForge" ] != null )
			{
				Hashtable forgeBonus = battleInfo[ "godForge" ] as Hashtable;
				// Only the marker string is stored in the bonus; the forge entries themselves go
				// straight into GameData.carpenterList here.
				bonus.carpenter = "godForge";
				if( forgeBonus != null )
				{
					foreach( DictionaryEntry de in forgeBonus )
					{
						string uid = de.Key as string;
						ArrayList value = de.Value as ArrayList;
						// Each forge value is a list whose second element is the target equip id,
						// passed on as a string.
						int targetEquipId = (int)(double)value[1];
						CarpenterDynamicData temp = Parser.parseCarpenterDynamicData(uid,targetEquipId.ToString());
						if(temp!=null)
						{
							Singleton<GameData>.Instance.carpenterList.Add(temp);
							Debug.Log("carpenterDataList.Add "+temp.cp.targetEquipDef.name);
						}
					}
				}
			}
			if( battleInfo[ "extraItem" ] != null )
			{
				Hashtable extraItemBonus = battleInfo[ "extraItem" ] as Hashtable;
				bonus.gameStore = "extraItem";
				if( extraItemBonus != null )
				{
					bool finde = false;
					foreach( DictionaryEntry de in extraItemBonus )
					{
						if( de.Value != null )
						{
							StoreGoods storeGoods = Parser.parseStoreGoods( de.Key as string , de.Value as Hashtable );
							// Goods whose id is already in storeGoodsList raise that entry's count
							// by one. Otherwise the parsed goods is appended and its own count is
							// raised by one.
							foreach( StoreGoods item in Singleton<GameData>.Instance.storeGoodsList )
							{
								if( item.id == storeGoods.id )
								{
									item.count ++;
									finde = true;
									break;
								}
								finde = false;
							}
							if( !finde )
							{
								Singleton<GameData>.Instance.storeGoodsList.Add( storeGoods );
								storeGoods.count ++;
							}
							Debug.Log("storeGoodsList.Add "+storeGoods.name);
						}
					}
				}
			}
			if( battleInfo["coin"] != null )
			{
				bonus.coin = (int)(double)battleInfo["coin"];
			}
			if( battleInfo[ "stars" ] != null )
			{
				bonus.stars = (int)(double)battleInfo[ "stars" ];
			}
			if( battleInfo[ "xp" ] != null )
			{
				bonus.xp = (int)(double)battleInfo[ "xp" ];
			}
			if( battleInfo[ "rank" ] != null )
			{
				// rank goes through ToString and int.Parse instead of a double cast, so both a
				// numeric string and a whole number are accepted.
				bonus.rank = int.Parse( battleInfo[ "rank" ].ToString() );
			}
			if( battleInfo[ "reputation" ] != null )
			{
				bonus.reputation = (int)(double)battleInfo[ "reputation" ];
			}
			if( battleInfo[ "chars" ] != null )
			{
				ArrayList chars = battleInfo[ "chars" ] as ArrayList;
				for( int i = 0 ; i < chars.Count ; i++ )
				{
					Hashtable charHash = chars[i] as Hashtable;
					Character newChar = Parser.parseCharacter( charHash );
					bonus.characters.Add( newChar );
					
					UM.instance.onEvent( "GotChar" , newChar.name );
					UM.instance.onEvent( "GotChar_Rare" , newChar.rare.ToString() );
				}
			}
			if( battleInfo[ "equipClips" ] != null )
			{
				bonus.equipClips = Parser.parseEquipClips( battleInfo[ "equipClips" ] as Hashtable ); 
				// Only the first clip type with a positive count, checked from e1 to e4, is passed
				// on. For example, counts 0,2,1,0 pass only type "2".
				if( bonus.equipClips.e1 > 0 )
				{
					UM.instance.onEvent( "GotConsumeProp" , EquipClips.getNameByType("1") );
				}
				else if( bonus.equipClips.e2 > 0 )
				{
					UM.instance.onEvent( "GotConsumeProp" , EquipClips.getNameByType("2") );
				}
				else if( bonus.equipClips.e3 > 0 )
				{
					UM.instance.onEvent( "GotConsumeProp" , EquipClips.getNameByType("3") );
				}
				else if( bonus.equipClips.e4 > 0 )
				{
					UM.instance.onEvent( "GotConsumeProp" , EquipClips.getNameByType("4") );
				}
			}
			if( battleInfo[ "trumpClips" ] != null )
			{
				Hashtable trumpClipsHash = battleInfo[ "trumpClips" ] as Hashtable ;
				foreach( DictionaryEntry trumpClipHash in trumpClipsHash )
				{
					TrumpClip clip =  new TrumpClip();
					clip.typeid = trumpClipHash.Key as string;
					// Each key is a trump typeid and its value is the clip count.
					clip.clips = (int)(double)trumpClipHash.Value;
					bonus.trumpClips.Add( clip );
				}
			}
			// The "trumpClips" and "trumpClip" keys feed the same list, so a response carrying
			// both gets the entries of each.
			if( battleInfo[ "trumpClip" ] != null )
			{
				Hashtable trumpClipsHash = battleInfo[ "trumpClip" ] as Hashtable ;
				foreach( DictionaryEntry trumpClipHash in trumpClipsHash )
				{
					TrumpClip clip =  new TrumpClip();
					clip.typeid = trumpClipHash.Key as string;
					clip.clips = (int)(double)trumpClipHash.Value;
					bonus.trumpClips.Add( clip );
				}
			}
			if( battleInfo[ "equips" ] != null )
			{
				ArrayList equips = battleInfo[ "equips" ] as ArrayList;
				for( int i = 0 ; i < equips.Count ; i++ )
				{
					Hashtable equipHash = equips[i] as Hashtable;
					Equip newEquip = Parser.parseEquip( equipHash );
					bonus.equips.Add( newEquip );
					
					UM.instance.onEvent( "GotEquip" , newEquip.name );
					UM.instance.onEvent( "GotEquip_Rare" , newEquip.rare.ToString() );
				}
			}
			
			if( battleInfo[ "specialTrump" ] != null )
			{
				bonus.specialTrump = Parser.parseTrump( battleInfo[ "specialTrump" ] as Hashtable );
				UM.instance.onEvent( "GotTrump" , bonus.specialTrump.name );
				UM.instance.onEvent( "GotTrump_Rare" , bonus.specialTrump.rare.ToString() );
			}
			
			if( battleInfo[ "specialEquip" ] != null )
			{
				bonus.specialEquip = Parser.parseEquip( battleInfo[ "specialEquip" ] as Hashtable );
				UM.instance.onEvent( "GotEquip" , bonus.specialEquip.name );
				UM.instance.onEvent( "GotEquip_Rare" , bonus.specialEquip.rare.ToString() );
			}
			
			if( battleInfo[ "forgePotion" ] != null )
			{
				bonus.forgePotion = (int)(double)battleInfo[ "forgePotion" ];
				UM.instance.onEvent( "GotConsumeProp" , "forgePotion" );
			}
		}
		Debug.Log( "bonus = " + bonus );
			
		# endregion
		
		// parse battle records
		Hashtable records = result[ "r" ] as Hashtable;
		// The "r" table and its "win" and "turns" entries are read without null checks.
		bool isWin = (bool)records[ "win" ];
		Debug.Log( "isWin = " + isWin );
		ArrayList turns = records[ "turns" ] as ArrayList;
		List<BattleRecord> allRecords = new List<BattleRecord>();
		// turns is a list of turns, each a list of action tables. The turn index plus one becomes
		// curRound, with maxRound fixed at 10; for example, the third turn gives curRound 3.
		for( int i = 0 ; i< turns.Count ; i ++ )
		{
			ArrayList roundsHash = turns[i] as ArrayList;
			foreach( Hashtable item in roundsHash )
			{
				string attacker_uid	= item[ "a" ] as string;
				string attack_type	= item[ "t" ] as string;
				ArrayList victims 	= item[ "v" ] as ArrayList;
				int skill_tipeid = 0;
				if( attack_type == "skill" )
				{
					// Only skill actions carry "s"; other actions pass 0, which parseRounds treats
					// as no skill.
					skill_tipeid = System.Int32.Parse( item[ "s" ].ToString() );
				}
				parseRounds( myTeam , enemyTeam , attacker_uid , skill_tipeid , attack_type , victims , allRecords , i+1 , 10 );
			}
		}
		
		Hashtable battleResult = new Hashtable();
		battleResult["isWin"] 	= isWin;
		battleResult["myTeam"] 	= myTeam;
		battleResult["enemyTeam"]= enemyTeam;
		battleResult["bonus"] 	= bonus;
		battleResult["records"] 	= allRecords;
		
		return battleResult;
	}
	
	/// <summary>
	/// Places one unit from the "m" section into team at slot pos - 1, so pos 1 goes to slot 0. For
	/// the player's side it reuses the league's Character with that uid and only logs an error when
	/// its current stats differ from the battle's max stats. For the enemy it builds a fresh
	/// Character from those stats.
	/// </summary>
	public static void parseCharacter( string cuid , Hashtable mm , List<Character> team , bool isMy )
	{
		Character ch = null ;
		if( isMy )
		{
			// The uid must exist in allCharacters; a missing one leaves ch null and the stat
			// comparisons below throw.
			ch = Singleton<GameData>.Instance.myLeague.allCharacters[cuid] as Character;
			Hashtable chHash = mm[ "data" ] as Hashtable;
			if( ch.currentDef != (int)(double)chHash[ "maxDef" ] )
			{
				Debug.LogError( "character in battle NOT Equal to character in team" );
			}
			if( ch.currentSp != (int)(double)chHash[ "maxSp" ] )
			{
				Debug.LogError( "character in battle NOT Equal to character in team" );
			}
			if( ch.currentHp != (int)(double)chHash[ "maxHp" ] )
			{
				Debug.LogError( "character in battle NOT Equal to character in team" );
			}
			if( ch.currentAtk != (int)(double)chHash[ "maxAtk" ] )
			{
				Debug.LogError( "character in battle NOT Equal to character in team" );
			}
		}
		else
		{
			ch = new Character();
			Hashtable chHash = mm[ "data" ] as Hashtable;
			ch.currentDef = (int)(double)chHash[ "maxDef" ];
			ch.currentSp = (int)(double)chHash[ "maxSp" ];
			ch.currentHp = (int)(double)chHash[ "maxHp" ];
			ch.currentAtk = (int)(double)chHash[ "maxAtk" ];
			
			ch.uid = cuid ;
			ch.typeid = mm[ "tid" ] as string ;
			if( ch.typeid != null )
			{
				// Only the part of tid before the first comma is kept, so "105,2" becomes "105".
				int index = ch.typeid.IndexOf( ',' );
				if( index != -1 )
				{
					ch.typeid = ch.typeid.Substring( 0 , index );
				}
			}
			else
			{
				// A missing tid falls back to "000".
				ch.typeid = "000";
			}
			
		}
		int pos = (int)(double)mm[ "pos" ] - 1;
		team[pos] = ch;
	}
	
	/// <summary>
	/// Builds one BattleRecord for an action. When skill_typeid is non-zero it looks up the skill
	/// type in TrumpDef, then finds the attacker's side and slot by uid in either team.
	/// parseVictimsData fills in the targets before the record is appended. An attacker uid found
	/// in neither team adds nothing.
	/// </summary>
	public static void parseRounds( List<Character> myTeam , List<Character> enemyTeam ,string attacker_uid , int skill_typeid , string attack_type , ArrayList victims , List<BattleRecord> records ,int curRound , int maxRound  )
	{
		Trump.SkillType skillType 	= Trump.SkillType.ACTIVE;
		Trump.AOE aoe 				= Trump.AOE.OPPONENT_SINGLE;
		string skillName 			= string.Empty;
		if( skill_typeid != 0 )
		{
			// TrumpDef.all is keyed by the id as a string, so 305 becomes "305". An unknown id
			// leaves temp null and the next line throws.
			TrumpDef temp = TrumpDef.all[ string.Empty + skill_typeid ] as TrumpDef ;
			skillType 	= temp.skillType;
			skillName	= temp.skillName;
			aoe			= temp.aoe;
		}
		
		
		BattleRecord record = new BattleRecord();
		record.curRound = curRound;
		record.maxRound = maxRound;
		
		for( int i = 0 ; i < myTeam.Count ; i ++ )
		{
			// fromSide me
			if( myTeam[i] != null && myTeam[i].uid == attacker_uid )
			{
				record.attackType = attack_type;
				record.skillTypeId= skill_typeid;
				record.fromSide = BattleUnit.Side.ME;
				record.fromIndex = i ;
				parseVictimsData( record , victims , myTeam , enemyTeam , skillType );
				records.Add( record );
			}
		}
		for( int i = 0 ; i < enemyTeam.Count ; i ++ )
		{
			// fromSide enemy
			if( enemyTeam[i] != null && attacker_uid == enemyTeam[i].uid )
			{
				record.attackType = attack_type;
				record.skillTypeId= skill_typeid;
				record.fromSide = BattleUnit.Side.ENEMY;
				record.fromIndex = i ;
				parseVictimsData( record , victims , myTeam , enemyTeam , skillType );
				records.Add( record );
			}
		}
	}
	
	/// <summary>
	/// Fills harmToEach, eight slots matching team positions, with each victim's damage truncated
	/// to int, so 37.9 becomes 37. Normal attacks hit the other side. Active skills hit the other
	/// side when damage is positive and the attacker's own side when it is negative. Any other
	/// skill type targets the attacker's own side. toSide ends up as the side of the last victim.
	/// </summary>
	private static void parseVictimsData( BattleRecord record , ArrayList victims , List<Character> myTeam  , List<Character> enemyTeam ,Trump.SkillType skillType )
	{
		List<Character> toCharacter = new List<Character>();
		record.harmToEach = new List<int>() { 0, 0, 0, 0 , 0, 0, 0, 0 };
		for( int j = 0 ; j < victims.Count ; j ++ )
		{
			Hashtable victimHash 	= victims[j] as Hashtable ;
			// The "d" value must be a boxed double; any other boxed type makes this cast throw.
			double damage 			= (double)victimHash[ "d" ];
			string victim 			= victimHash[ "v" ] as string ;
			
			/*
			 * note: 
			 * normal attack harm enemy
			 * skill attack harm enemy which damage > 0 
			 * 					help own 		which damage < 0
			 */
			if( record.fromSide == BattleUnit.Side.ME ) 
			{
				if( record.attackType == "normal" )
				{
					record.toSide = BattleUnit.Side.ENEMY;
					toCharacter = enemyTeam;
				}
				else if( skillType == Trump.SkillType.ACTIVE )
				{
					// Zero damage from an active skill changes neither toSide nor toCharacter, so
					// the previous victim's side is reused. For a first victim nothing is
					// recorded, because toCharacter starts empty.
					if( damage > 0 )
					{
						record.toSide = BattleUnit.Side.ENEMY;
						toCharacter = enemyTeam;
					}
					else if( damage < 0 )
					{
						record.toSide = BattleUnit.Side.ME;
						toCharacter = myTeam;
					}
				}
				else // waken skill
				{
					record.toSide = BattleUnit.Side.ME;
					toCharacter = myTeam;
				}
			}
			else
			{
				if( record.attackType == "normal" )
				{
					record.toSide = BattleUnit.Side.ME;
					toCharacter = myTeam;
				}
				else if( skillType == Trump.SkillType.ACTIVE )
				{
					if( damage > 0 )
					{
						record.toSide = BattleUnit.Side.ME;
						toCharacter = myTeam;
					}
					else if( damage < 0 )
					{
						record.toSide = BattleUnit.Side.ENEMY;
						toCharacter = enemyTeam;
					}
				}
				else // waken skill
				{
					record.toSide = BattleUnit.Side.ENEMY;
					toCharacter = enemyTeam;
				}
			}
			
			
			for( int i = 0 ; i < toCharacter.Count ; i ++ )
			{
				// A victim is matched by uid within the chosen side only; an unmatched victim
				// leaves its slot at 0.
				if( toCharacter[i] != null && toCharacter[i].uid == victim )
				{
					record.harmToEach[i] = (int)damage;
				}
			}
		}
	}
}
