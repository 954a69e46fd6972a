/*
 * Start-up task that sends LoadNotifyMsgCommand for the logged-in account's uid, ending with
 * complete() on success or with a logged error() on failure.
 */
using UnityEngine;
using System.Collections;

public class StartUpLoadNotifyMsg : Task
{
    public override void run()
    {
        new LoadNotifyMsgCommand(Account.instance.uid, delegate(Hashtable t)
            {
                this.complete();
            },
            delegate(string err_code, string err_msg, Hashtable data)
            {
                Debug.LogError("LoadNotifyMsgCommand error");
                this.error();
            }).excute();
    }
}
