/*
 * When VersionManager reports that an update is needed, shows the version update dialog and asks
 * an Android binder class to start downloading from AppUrl. Otherwise it calls Login on the
 * current Unity activity, passing two callback names. Both branches then hide the common mask and
 * complete the task.
 */
using UnityEngine;

public class StartUpLoadApp : Task
{
	public StartUpLoadApp ()
	{
	}

	public override void run(){




		if(Singleton<VersionManager>.Instance.needUpdate())
		{
		
			VersionUpdateDlg dlg = DlgManager.instance.showVersionUpdateDlg();

			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

			AndroidJavaObject javaObject = new AndroidJavaObject("com.CardGame.yyh.MyBinder");
			javaObject.Call("beginDownloadService",currentActivity,Singleton<VersionManager>.Instance.AppUrl );
		}else{
			Debug.Log("=======initPaySDK=======");

			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

			currentActivity.Call("Login","DlgManager#loginSuccessCallback","DlgManager#showCallbackMsg");
		}
		CommonMask.hide();

		complete ();
	}

}
