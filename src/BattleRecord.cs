/*
 * Describes one playback step: acting side and slot, target side, skill, per-target harm and the
 * round counter BattleDlg shows.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleRecord
{
	public const int ALL = 888;
	
	public BattleUnit.Side fromSide;
	public BattleUnit.Side toSide;
	public int fromIndex;
	public int toIndex;
	public int skillTypeId;
	public string skillName;
	public int skillId;
	public string attackType;
	public List<int> harmToEach = new List<int>();
	/*新的回合数显示*/
	public int curRound;
	public int maxRound;
	
	/// <summary>
	/// harmToEach [11, 22] renders as "_11_22"; toIndex and skillId are left out.
	/// </summary>
	public override string ToString()
	{
		string str = string.Empty;
		
		foreach(int i in harmToEach)
		{
			str += "_" + i;
		}
		
		return "[BattleRecord] " + fromSide + "." + fromIndex + "->" + toSide + " " + skillName + "[" + skillTypeId  + "] harm:" + str + " attackType:" + attackType ;
	}
}
