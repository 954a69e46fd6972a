/*
 * Start-up task that fetches serverVersion.txt from SaveManager.baseUrl, parses the JSON text into
 * a Hashtable and hands it to VersionManager before calling complete(). A failed fetch logs and
 * calls error() instead.
 */
using UnityEngine;
using System.Collections;

public class StartUpLoadVersion : Task
{
    public override void run()
    {
        string url = SaveManager.baseUrl + "serverVersion.txt";
        new LoadFileCommand(url, delegate(string text)
        {
            Hashtable jo = MiniJsonExtensions.hashtableFromJson(text);
            Singleton<VersionManager>.Instance.initWithServerVersion(jo);
            this.complete();
        },
        delegate(string err_code, string err_msg, Hashtable data)
        {
            Debug.LogError("LoadFile Error");
            this.error();
        }).excute();
    }
}
