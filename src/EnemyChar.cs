/// <summary>
/// Holds an opponent's uid, typeid and level. rare reads CharDef.all by typeid with no null
/// fallback, and ToString prints "uid/typeid".
/// </summary>
public class EnemyChar
{
	public string uid;
	public string typeid;
	public int lv;

	public EnemyChar()
	{
	}
	
	public Common.Rare rare
	{
		get
		{
			return (CharDef.all[ typeid ] as CharDef ).rare;
		}
	}
	
	public override string ToString()
	{
		return uid + "/" + typeid ;
	}
	
}
