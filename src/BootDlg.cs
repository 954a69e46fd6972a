/*
 * Runs the login screen. On start it fills the server label and the last used account name from
 * LocalData. On login it checks the typed name and sends a CreateAccountCommand with the device
 * identifier and appid. While the request runs, the dialog is slid out to the left and CommonMask
 * covers the screen, and each callback hides the mask again. On success the battle intro animation
 * plays, followed by the game introduction; on failure the dialog slides back in, after a
 * name-taken prompt when the error code is "6".
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text.RegularExpressions; 

/// <summary>
/// Boot dialog.
/// </summary>
public class BootDlg : DlgBase
{
	/// <summary>
	/// Set by init and passed to CreateAccountCommand, and to showBootDlg when the dialog has to be
	/// rebuilt; it stays null if init was never called.
	/// </summary>
	private string appid;
	
	public UILabel serverName;
	
	public UISprite serverSp;
	
	public GameObject loginAreaObj;
	
	public UIButton loginBtn;
	
	public UIInput accountInput;

	public BootDlg ()
	{
	}
	
	public void init(string appid)
	{
		this.appid = appid;
	}
	
	void Start()
	{
		if (LocalData.Instance.lastServer != System.String.Empty) {
			serverName.transform.parent.gameObject.SetActive (true);
			serverSp.gameObject.SetActive (false);
			serverName.text = LocalData.Instance.lastServer;
		} else {
			serverName.transform.parent.gameObject.SetActive (true);
			serverSp.gameObject.SetActive (false);
			// With no saved server, the label falls back to the localized "Server" text with 1
			// appended.
			serverName.text = Localization.Localize ("Server") + 1;
		}
		
		accountInput.text = LocalData.Instance.lastUserName;
		
		Debug.Log("name:" + LocalData.Instance.lastUserName);
	}

	public void onLoginBtnClicked()
	{	
		if (!checkName())
		{
			return;
		}	
		
		// Slid out before the request so that the mask and any later dialogs show on their own;
		// each error path slides it back.
		hideByMoveTo(false,Direction.LEFT);		
		
		CommonMask.show();
		
		CreateAccountCommand cmd = new CreateAccountCommand(accountInput.text,SystemInfo.deviceUniqueIdentifier,appid, appid, 
			(Hashtable t) => 
			{	
				Debug.Log("Account:" + Account.instance.uid);
				CommonMask.hide();
				OpenBattleAnimDlg dlg = DlgManager.instance.showOpenBattleAnimDlg();
				dlg.onClose = () => { DlgManager.instance.ShowGameIntroductionDlg(Account.instance.pw);  };

			},(string err_code, string err_msg, Hashtable data) => {
				Debug.LogError("CreateAccountError");
				if(err_code == "6"){
					CommonDlg dlg = DlgManager.instance.showCommonDlg(
					Localization.Localize("ErrorPromptTitle"),
					Localization.Localize("ExistUserNameDesc"),
					null);
					
					dlg.onClose = () =>{
						CommonMask.hide();
						BootDlg bdlg;
						// The name-taken prompt can close after this instance is gone, so a live
						// BootDlg clone is looked up by the name Unity gives a cloned prefab and
						// reused; if none is found, a new one is shown.
						if(GameObject.Find("BootDlg(Clone)") != null)
						{
							bdlg = GameObject.Find("BootDlg(Clone)").GetComponent<BootDlg>();
							bdlg.showByMoveFrom(Direction.RIGHT);
						}else{
							bdlg = DlgManager.instance.showBootDlg(appid);
						}
					};
				}else{
					CommonMask.hide();
					showByMoveFrom(Direction.LEFT);
				}
			});
		cmd.excute();
	}

	public void onServerSelectedBtnClicked()
	{
		hideByMoveTo(false,Direction.LEFT);
		SelectServerDlg dlg = DlgManager.instance.showSelectServerDlg();
		dlg.onClose = () => {
			showByMoveFrom(Direction.LEFT);
			if (LocalData.Instance.lastServer != System.String.Empty) {
				serverName.transform.parent.gameObject.SetActive (true);
				serverSp.gameObject.SetActive (false);
				serverName.text = LocalData.Instance.lastServer;
			} else {
				serverName.transform.parent.gameObject.SetActive (false);
				serverSp.gameObject.SetActive (true);
			}
		};
	}

	
	public bool checkName()
	{
		// Needs one or more characters with no whitespace among them, so an empty name fails here.
		string pattern1 = "^[^\\s]{1,}$";
		int len = 0;
		for(int i = 0; i < accountInput.text.Length; i++)
        {
            string tn = accountInput.text.Substring(i,1);

 
            // Each UTF-16 unit that is in the common CJK range or is an uppercase Latin letter
            // counts 2, and anything else counts 1. For "AB中c" the weight is 2+2+2+1 = 7; names
            // weighing over 16 fail.
            if(Regex.IsMatch(tn,"^[\\u4e00-\\u9fa5A-Z]$"))
            {
                len += 2;
			}else{
                len += 1;
			}
        }
		if(!Regex.IsMatch(accountInput.text, pattern1) || len>16)
		{
			CommonDlg dlg = DlgManager.instance.showCommonDlg(
				Localization.Localize("ErrorPromptTitle"),
				Localization.Localize("UserNameRule"),
				null);
			
			dlg.onClose = () => {
			};
		
			return false;
		}
		
		return true;
	}
}
