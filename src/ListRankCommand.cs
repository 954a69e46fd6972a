/*
 * Requests the ranking list and turns each entry of the response's list into an EnemyLeague,
 * keeping server order. The caller gets a new table holding that list under "enemyLeagues" instead
 * of the raw response, and errors are forwarded unchanged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ListRankCommand : Command {

	public ListRankCommand (string uid , CompleteDelegate completeDelegate,ErrorDelegate errorDelegate)
	{
		param = new Dictionary<string, string>{
			{"u",uid}
		};
		actionName = "General/listRank";
		onComplete = delegate(Hashtable t) {
			Hashtable returnHashtable = new Hashtable();
			List<EnemyLeague> enemyLeagues = new List<EnemyLeague>();
			Hashtable resultHashtable = t["result"] as Hashtable;
			ArrayList rankList = resultHashtable["list"] as ArrayList;
			// Each list element is cast to Hashtable, so a non-table element throws
			// InvalidCastException.
			foreach (Hashtable item in rankList)
			{
				EnemyLeague el = Parser.parseEnemyLeague(item);
				enemyLeagues.Add(el);
				Debug.Log(" el:"+el);
			}
			
			returnHashtable["enemyLeagues"] = enemyLeagues;
			
			completeDelegate(returnHashtable);
		};
		
		onError = delegate(string err_code, string err_msg, Hashtable data) {
			errorDelegate(err_code,err_msg,data);
		};

	}
	

}
