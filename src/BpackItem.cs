/// <summary>
/// Holds an item's type id, name, description, count, use and sprite id as plain fields with no
/// behaviour.
/// </summary>
public class BpackItem
{
	public string typeId;
	public string name;
	public string desc;
	public int count;
	public string use;
	public string spriteId;
	
	public BpackItem()
	{
	}
	
}
