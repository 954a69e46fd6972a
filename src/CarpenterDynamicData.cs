/// <summary>
/// Pairs a CarpenterData recipe with two Equip instances; parseBattleResult builds these through
/// Parser.parseCarpenterDynamicData and appends them to GameData.carpenterList.
/// </summary>
public class CarpenterDynamicData 
{
	public CarpenterData cp;
	public Equip tempMat1;
	public Equip tempMat2;
	
	public CarpenterDynamicData()
	{
	}
}
