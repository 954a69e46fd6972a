/*
 * Start-up task that sends LoadStoreGoodsCommand for Account.instance.uid, calling complete() on
 * success and logging then calling error() on failure.
 */
using UnityEngine;
using System.Collections;

public class StartUpLoadStoreGoods : Task
{
    public override void run()
    {
        new LoadStoreGoodsCommand(Account.instance.uid, delegate(Hashtable t)
        {
            this.complete();
        },
        delegate(string err_code, string err_msg, Hashtable data)
        {
            Debug.LogError("StartUpLoadStoreGoods error");
            this.error();
        }).excute();
    }
}
