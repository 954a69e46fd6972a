/// <summary>
/// Describes one forge recipe: the target equip type, up to two equip materials and up to two
/// crystal materials with counts, with forgeType naming the combination. Each crystal name is an
/// empty string when its typeid is null or empty; otherwise it is EquipClips' localized name.
/// targetEquipDef is null for a null target typeid and the EquipDef lookup otherwise.
/// </summary>
public class CarpenterData  
{
	public ForgeType forgeType;
	public string uid;
	public string targetEquipTypeid;
	public string mat1_equipTypeid;
	public string mat2_equipTypeid;
	public string mat3_crystalTypeid;
	public int mat3_crystalCount;
	public string mat4_crystalTypeid;
	public int mat4_crystalCount;
	
	public CarpenterData()
	{
	}	
	public string mat3_crystalName
	{
		get
		{
			if( mat3_crystalTypeid == null || mat3_crystalTypeid == string.Empty )
			{
				return string.Empty;
			}
			return EquipClips.getNameByType( mat3_crystalTypeid );
		}
	}
	
	public string mat4_crystalName
	{
		get
		{
			if( mat4_crystalTypeid == null || mat4_crystalTypeid == string.Empty )
			{
				return string.Empty;
			}
			return EquipClips.getNameByType( mat4_crystalTypeid );
		}
	}
	
	public EquipDef targetEquipDef
	{
		get
		{
			if( targetEquipTypeid == null )
			{
				return null ;
			}
			return EquipDef.all[targetEquipTypeid] as EquipDef;
		}
	}
	
	#region override functions & enums
	public override string ToString()
	{
		return Utils.dumpObject( this , 0 , 1 );
	}
	
	public enum ForgeType
	{
		None = 0 ,
		TwoCrystal = 1 ,
		TwoEquipMat_OneCrystal = 2 ,
		OneEquipMat_OneCrystal = 3
	}
	#endregion
}
