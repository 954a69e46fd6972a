/// <summary>
/// Pairs a guide entry type with a character, trump or equip definition; settleBonus compares these
/// defs by reference and sets their isOwned flag.
/// </summary>
public class GuideBookItem
{
	public enum Type { Char , Trump , Equip } ;
	public Type type ;
	
	public CharDef charDef;
	public TrumpDef trumpDef;
	public EquipDef equipDef;
	
}
