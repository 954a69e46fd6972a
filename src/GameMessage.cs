/// <summary>
/// Holds a message's typeid, title, description and use category.
/// </summary>
public class GameMessage
{
	public enum Use{ Notice = 0 , Battle = 1, Reward = 2 , Purchase = 3 , Festival = 4 } ;
	
	public string typeid;
	public string title;
	public string desc;
	public Use use;
}
