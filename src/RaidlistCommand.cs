/*
 * Requests "General/raidlist" for a trump type and turns the result array into a list of
 * EnemyLeague objects, returned under "enemyLeagues".
 */
using System.Collections;
using System.Collections.Generic;

public class RaidlistCommand : Command
{
    public RaidlistCommand (string uid,string trumpTypeID, CompleteDelegate completeDelege, ErrorDelegate errorDelegate)
    {
        this.actionName = "General/raidlist";
        this.onError = errorDelegate;
        param = new Dictionary<string, string> () {
            {"u", uid},{"t"  , trumpTypeID}
        };
        this.onComplete = (t) => {
            Hashtable r = new Hashtable ();
            List<EnemyLeague> enemyLeagues = new List<EnemyLeague> ();
            ArrayList l  = t["result"] as ArrayList ;
            // The foreach casts each element to Hashtable, so a non-table element throws; an empty
            // array yields an empty list.
            foreach(Hashtable el in l){
                EnemyLeague enemyLeague = Parser.parseEnemyLeague(el);
                enemyLeagues.Add(enemyLeague);
            }
            r["enemyLeagues"] =enemyLeagues;
            completeDelege (r);
        };
    }
}
