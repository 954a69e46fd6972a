/*
 * Start-up task that sends LoadLeagueTrumpsCommand for Account.instance.uid, calling complete() on
 * success and logging then calling error() on failure.
 */
using UnityEngine;
using System.Collections;

public class StartUpLoadTrumps : Task
{
    public override void run()
    {
        new LoadLeagueTrumpsCommand(Account.instance.uid, delegate(Hashtable t)
        {
            this.complete();
        },
        delegate(string err_code, string err_msg, Hashtable data)
        {
            Debug.LogError("LoadLeagueTrumpsError");
            this.error();
        }).excute();
    }
}
