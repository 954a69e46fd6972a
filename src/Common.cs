/*
 * Defines the rarity and clan enums and maps each rarity to a border and a text colour. Rare
 * values run from D = 1 to A = 4, and Equip uses them as a price multiplier. Both colour lookups
 * send D, and any unlisted value, to the D colour. The B colours use Unity's three-component
 * constructor, so their alpha is 1 like the others.
 */
using UnityEngine;

public class Common : MonoBehaviour
{
	public enum Rare{ A = 4, B = 3  ,C = 2, D = 1 };
	public enum Clan{ GODS = 1, DEVILS = 2 }
	
	// character border color
	public static Color BorderAColor = new Color( 0.99f , 0.35f , 1f , 1f );
	public static Color BorderBColor = new Color( 0.39f , 0.87f , 1f );
	public static Color BorderCColor = new Color( 0.31f , 1f , 0.38f , 1f );
	public static Color BorderDColor = new Color( 0.90f , 0.90f , 0.90f , 1f );
	
	// character text color
	public static Color TextAColor 	= new Color( 0.82f , 0.05f , 1f ,1f );
	public static Color TextBColor 	= new Color( 0.07f , 0.70f , 1f );
	public static Color TextCColor 	= new Color( 0.05f , 1f , 0.04f ,1f );
	public static Color TextDColor  = new Color( 0.93f , 0.93f , 0.93f , 1f );
	
	public static Color getBorderColor( Rare rare )
	{
		switch( rare )
		{
		case Rare.A : 			return BorderAColor ;
		case Rare.B : 			return BorderBColor ;
		case Rare.C : 			return BorderCColor ;
		case Rare.D : default :	return BorderDColor ;
		}
	}
	
	public static Color getTextColor( Rare rare )
	{
		switch( rare )
		{
		case Rare.A : 			return TextAColor ;
		case Rare.B : 			return TextBColor ;
		case Rare.C : 			return TextCColor ;
		case Rare.D : default :	return TextDColor ;
		}
	}
}
