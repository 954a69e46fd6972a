/// <summary>
/// Models one owned equip: its typeid, slot use, forge state and power. Its name, desc, rare,
/// skills and def are read from EquipDef.all on each access. Reading price always recomputes
/// through getEquipPrice. getEquipChar scans the league's characters and returns the first whose
/// weapon, armor or amulet uid matches this uid, or null.
/// </summary>
public class Equip 
{
	public enum Use { WEAPON = 1 , ARMOR = 2 , AMULET = 3 , NONE = 0 }
	
	public string typeid;
	public Use use;	
	
	private int m_price;
	
	public bool isEquiped;
	public string uid;		// unique id , system generated
	public string seq;		// battle sequence
	
	public int forgeLv;
	public int forgeNeedCoins;
	public int forgeSuccessRate;
	public int power;
	
	public Equip()
	{
	}
	
	public string name
	{
		get
		{
			return ( EquipDef.all[ typeid ] as EquipDef ).name;
		}
	}
	
	public string desc
	{
		get
		{
			return ( EquipDef.all[ typeid ] as EquipDef ).desc;
		}
	}
	
	public Common.Rare rare
	{
		get
		{
			return ( EquipDef.all[ typeid ] as EquipDef ).rare;
		}
	}
	
	public int price
	{
		get
		{
			return getEquipPrice();
		}
		set
		{
			m_price = value;
		}
	}
	
	public string skill1
	{
		get
		{
			return ( EquipDef.all[ typeid ] as EquipDef ).skill1;
		}
	}
	
	public string skill2
	{
		get
		{
			return ( EquipDef.all[ typeid ] as EquipDef ).skill2;
		}
	}
	
	public EquipDef def
	{
		get
		{
			return EquipDef.all[ typeid ] as EquipDef;
		}
	}
	
	public override string ToString()
	{
		return Utils.dumpObject( this , 0 , 4 );
	}
	
	public string getIconName()
	{
		return getIconName( typeid );
	}
	
	public static string getIconName( string typeid )
	{
		// D1 pads to at least one digit, so leading zeros vanish: typeid "007" gives "e_l_7". A
		// non-numeric typeid throws.
		return string.Format( "e_l_{0:D1}" , int.Parse( typeid ) ) ;
	}
	
	public Character getEquipChar()
	{
		foreach( Character ch in Singleton<GameData>.Instance.myLeague.readonlyCharacterList )
		{
			if( ch.equipAmuletUid == uid )
			{
				return ch;
			}
			if( ch.equipArmorUid == uid )
			{
				return ch;
			}
			if( ch.equipWeaponUid == uid )
			{
				return ch;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Multiplies by the rarity value (D = 1 to A = 4) and casts to int. Weapon is (power + forgeLv
	/// * 10) * rare, armor uses power * 1.5 and amulet uses power / 3, while NONE gives 0. For
	/// example, power 60, forgeLv 2 and rare B give weapon 240, armor 330 and amulet 120.
	/// </summary>
	public int getEquipPrice()
	{
		switch( use .ToString() )
		{
		case "WEAPON": 
			return ( power + forgeLv * 10 )* (int)rare;
		 case "ARMOR": 
			return (int)( ( power * 1.5 + forgeLv * 10 )* (int)rare );
		case "AMULET": 
			return (int)( ( power / 3.0  + forgeLv * 10 )* (int)rare );
		default: return 0;
		}
	}
}
