/// <summary>
/// Describes a bonus entry by typeid, name, price and level; type picks one of the BonusType kinds
/// and isMind flags a mind bonus.
/// </summary>
public class GameBonusItem
{
	public string typeid;
	public string name;
	public int price;
	public int lv;
	public BonusType type;
	
	// mind bonus
	public bool isMind;
	
	public enum BonusType{ Character = 0 , TrumpClip = 1 , Equip = 2 , Trump = 3 , EquipClips = 4 , Potion = 5 }
	
}
