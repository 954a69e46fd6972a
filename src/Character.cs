/*
 * Models one owned or battle character: its identity, xp and mind, and the uids of its equips and
 * trumps. Its stats are split into current, next-level, praxis and base values. Display data
 * (name, desc, rare, clan, uv_x) is looked up in CharDef.all by typeid on every read, with
 * fallbacks when no definition exists. Levels come from StaticData tables. price resolves equip
 * and trump uids through the league's hashtables.
 */
using System.Collections.Generic;

public class Character
{
	public string typeid;
	public bool isEquiped;
	
	public string uid ;						// unique id , system generated
	public string seq ;						// battle sequence

	public int xp;
	public float mind;						// character mind
	public int nextLvXp;
	public int count;
	/// <summary>
	/// Entries may be null; getCharPrice skips null entries.
	/// </summary>
	public List<string> trumpsUidList = new List<string>();
	public string equipWeaponUid;			// uid of weapon , this is stored in Equip data
	public string equipArmorUid;			// uid of armor  , this is stored in Equip data
	public string equipAmuletUid;			// uid of amulet , this is stored in Equip data
	public int currentHp;
	public int currentAtk;
	public int currentDef;
	public int currentSp;
	public int nextLvHp;
	public int nextLvAtk;
	public int nextLvDef;
	public int nextLvSp;
	
	public int curPraHp;					// total praxis added , 修行
	public int curPraAtk;
	public int curPraDef;
	public int curPraSp;
	public int baseHp;						// base attribute value , can't be changed , 基础属性
	public int baseAtk;
	public int baseDef;
	public int baseSp;
	
	public int hpInBattle;					// hp during battle
	
	public Character()
	{
	}
	
	public string name
	{
		get
		{
			// A missing CharDef gives "NODEFINE" here and in desc, Rare.D for rare, DEVILS for
			// clan and 0 for uv_x.
			return CharDef.all[typeid] == null ? "NODEFINE" : ( CharDef.all[typeid] as CharDef ).name;
		}
	}
	public string desc
	{
		get
		{
			return CharDef.all[typeid] == null ? "NODEFINE" : ( CharDef.all[typeid] as CharDef ).desc;
		}
	}
	public Common.Rare rare
	{
		get
		{
			return CharDef.all[typeid] == null ? Common.Rare.D : ( CharDef.all[typeid] as CharDef ).rare;
		}
	}
	public Common.Clan clan
	{
		get 
		{
			return CharDef.all[typeid] == null ? Common.Clan.DEVILS : ( CharDef.all[typeid] as CharDef ).clan;
		}
	}
	
	// the value of chars
	public int price
	{
		get
		{
			return getCharPrice();
		}
	}
	
	public int xpLv
	{
		get
		{
			return StaticData.getCharXpLvData( xp).currentLv;
		}
	}
	
	public int mindLv
	{
		get
		{
			return StaticData.getCharMindLvData( mind ).currentLv;
		}
	}
	
	public float uv_x
	{
		get
		{
			return CharDef.all[typeid] == null ? 0.0f : ( CharDef.all[typeid] as CharDef ).uv_x ;
		}
	}
	
	public override string ToString()
	{
		return Utils.dumpObject( this , 0 , 4 );
	}
	
	/// <summary>
	/// Price is ((hp + sp) / 2 + atk + def) / 4 plus the prices of all equips and trumps found,
	/// truncated to int. For example, hp 100, sp 20, atk 30 and def 10 with no items give (60 + 30
	/// + 10) / 4 = 25.
	/// </summary>
	public int getCharPrice()
	{
		int equipsPrice = 0;
		
		List<Equip> equips = new List<Equip>();
		if( equipWeaponUid != null )
		{
			// A uid absent from equipHashtable gives null, which the sum below skips.
			equips.Add( Singleton<GameData>.Instance.myLeague.equipHashtable[ equipWeaponUid ] as Equip );
		}
		else
		{
			equips.Add( null );
		}
		
		if( equipArmorUid != null )
		{
			equips.Add( Singleton<GameData>.Instance.myLeague.equipHashtable[ equipArmorUid ] as Equip );
		}
		else
		{
			equips.Add( null );
		}
		
		if( equipAmuletUid != null )
		{
			equips.Add( Singleton<GameData>.Instance.myLeague.equipHashtable[ equipAmuletUid ] as Equip );
		}
		else
		{
			equips.Add( null );
		}
		for( int i =0 ; i < equips.Count ; i ++ )
		{
			if( equips[i] != null )
			{
				equipsPrice += equips[i].price;
			}
		}
		
		int trumpsPrice = 0;
		List<Trump>trumps = new List<Trump>() ;
		foreach (string trumpUid in trumpsUidList) {
			if(trumpUid ==null)
			{
				trumps.Add(null);
			}
			else
			{
				Trump t = Singleton<GameData>.Instance.myLeague.trumpHashtable[trumpUid] as Trump;
				trumps.Add( t );
			}
		}
		for( int i = 0 ; i < trumps.Count ; i ++ )
		{
			if( trumps[i] != null )
			{
				trumpsPrice += trumps[i].price;
			}
		}
		
		// 特殊计算方式
		return (int)( ( ( currentHp + currentSp ) / 2d + currentAtk + currentDef ) / 4d + equipsPrice + trumpsPrice );
	}
}
