/*
 * Counts four tiers of equip clips, e1 to e4, which are addressed elsewhere by the strings "1" to
 * "4". add and sub change all four counts component-wise with no floor, so sub can leave a count
 * negative. The static lookups map a type string to a localized name, the league's current count,
 * or the border colour of rarities D to A in order. An unknown type gives null, -1 or a clear
 * colour respectively.
 */
using UnityEngine;

public class EquipClips 
{
	public string typeid ;
	public int e1;
	public int e2;
	public int e3;
	public int e4;
	
	public EquipClips()
	{
	}
	
	public EquipClips( int e1 , int e2 , int e3 , int e4 )
	{
		this.e1 = e1;
		this.e2 = e2;
		this.e3 = e3;
		this.e4 = e4;
	}
	
	public void sub( EquipClips data )
	{
		this.e1 -= data.e1;
		this.e2 -= data.e2;
		this.e3 -= data.e3;
		this.e4 -= data.e4;
	}
	
	public void add( EquipClips data )
	{
		this.e1 += data.e1;
		this.e2 += data.e2;
		this.e3 += data.e3;
		this.e4 += data.e4;
	}
	
	public override string ToString()
	{
		// For example, counts 1, 0, 3, 2 print as "1,0,3,2".
		return e1 + "," + e2 + "," + e3 + "," + e4 ;
	}
	
	public static string getNameByType( string type )
	{
		switch( type )
		{
		case "1": return e1_name; 
		case "2": return e2_name; 
		case "3": return e3_name; 
		case "4": return e4_name; 
		default : return null;
		}
	}
	
	public static int getCountByType( string type )
	{
		switch( type )
		{
		case "1": return Singleton<GameData>.Instance.myLeague.equipClips.e1; 
		case "2": return Singleton<GameData>.Instance.myLeague.equipClips.e2; 
		case "3": return Singleton<GameData>.Instance.myLeague.equipClips.e3; 
		case "4": return Singleton<GameData>.Instance.myLeague.equipClips.e4; 
		default : return -1;
		}
	}
	
	public static Color getColorByType( string type )
	{
		switch( type )
		{
		case "1": return Common.getBorderColor( Common.Rare.D ); 
		case "2": return Common.getBorderColor( Common.Rare.C ); 
		case "3": return Common.getBorderColor( Common.Rare.B ); 
		case "4": return Common.getBorderColor( Common.Rare.A ); 
		default: return Color.clear;
		}
	}
	
	public static string e1_name
	{
		get
		{
			return Localization.Localize( "EquipClips_e1" );
		}
	}
	
	public static string e2_name
	{
		get
		{
			return Localization.Localize( "EquipClips_e2" );
		}
	}
	
	public static string e3_name
	{
		get
		{
			return Localization.Localize( "EquipClips_e3" );
		}
	}
	
	public static string e4_name
	{
		get
		{
			return Localization.Localize( "EquipClips_e4" );
		}
	}
}
