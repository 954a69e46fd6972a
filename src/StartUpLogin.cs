/*
 * Start-up task that logs the player in with loginName and appid. On success it dumps
 * Account.instance to the log and completes. On failure it hides the loading mask, shows the boot
 * dialog for the same appid and then calls error().
 */
using UnityEngine;
using System.Collections;

public class StartUpLogin : Task
{
    /// <summary>
    /// Both fields must be set before run(); StartUpManager.login assigns them from its arguments.
    /// </summary>
    public string loginName;
    public string appid;
    public override void run()
    {
        // appid is passed as both the second and the third argument.
        new AccountLoginCommand(loginName, appid, appid, delegate(Hashtable t)
        {
            Debug.Log("Account:" + Utils.dumpObject(Account.instance, 0, 4));
            this.complete();
        },
        delegate(string err_code, string err_msg, Hashtable data)
        {
            CommonMask.hide();
            Debug.LogError("LoginError");
            DlgManager.instance.showBootDlg(appid);
            this.error();
        }).excute();


    }
    /// <summary>
    /// Error code "20" shows the non-existent user message and "45" shows the password error
    /// message; any other code shows nothing. Each dialog hides the CommonMask when it closes.
    /// </summary>
    private void showErrorDlg(string err_code)
    {
        //非存在帐户
        if (err_code == "20")
        {
            CommonDlg dlg = DlgManager.instance.showCommonDlg(Localization.Localize("ErrorPromptTitle"), Localization.Localize("Non-existUserNameDesc"), null);
            dlg.onClose = delegate()
            {
                CommonMask.hide();
            };

        }

        if (err_code == "45")
        {
            CommonDlg dlg = DlgManager.instance.showCommonDlg(Localization.Localize("ErrorPromptTitle"), Localization.Localize("PwErrorDesc"), null);
            dlg.onClose = delegate()
            {
                CommonMask.hide();
            };

        }
    }
}
