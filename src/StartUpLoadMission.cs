/*
 * Start-up task that sends LoadMissionCommand for the current Account.instance.uid, calling
 * complete() on success and logging then calling error() on failure.
 */
using UnityEngine;
using System.Collections;

public class StartUpLoadMission : Task
{
    public override void run()
    {
        new LoadMissionCommand(Account.instance.uid, delegate(Hashtable t)
        {
            this.complete();
        },
        delegate(string err_code, string err_msg, Hashtable data)
        {
            Debug.LogError("LoadLeagueCommand error");
            this.error();
        }).excute();
    }
}
