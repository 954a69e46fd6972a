/*
 * Holds an opposing league's uid, name, level, ranking, reputation and an enemyChar list of eight
 * slots that start null. ToString prints the scalar fields and only the first three slots.
 */
using System.Collections.Generic;

public class EnemyLeague
{
	public string uid;
	public string name;
	public int xplv;
	public int ranking;
	public int reputation;
	
	public List<EnemyChar> enemyChar =new List<EnemyChar>(){ null, null, null, null,null, null, null ,null };
	
	public EnemyLeague()
	{
	}
	
	public override string ToString()
	{
		return "\t\teuid:"			+ uid
		+ " \t\tname:" 		+ name
		+ " \t\tranking:" 	+ ranking
		+ " \t\txplv:" 		+ xplv
		+ " \t\treputation:" + reputation
		+ " \t\tchar1:" 		+ enemyChar[0]
		+ " \t\tchar2:" 		+ enemyChar[1]
		+ " \t\tchar3:" 		+ enemyChar[2];
	}
}
