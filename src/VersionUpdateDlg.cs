/*
 * Polls an AndroidMessageReciver found by object name every frame. While downloading, it shows the
 * app version and a progress bar driven by the percentage text in p. On "installed" the dialog
 * destroys itself; other states change nothing.
 */
using UnityEngine;

public class VersionUpdateDlg : DlgBase {

	AndroidMessageReciver reciver;

	public SysFontText version;

	public ProgressBar updatePromptBar;
	void Start ()
	{
		reciver = GameObject.Find("AndroidMessageReciver").GetComponent<AndroidMessageReciver>();
	}
	
	// Update is called once per frame
	void Update () {
		switch(reciver.state){
		case "canceled":
			break;
		case "disconnected":
			break;
		case "downloading":
			version.Text = Singleton<VersionManager>.Instance.AppVersion;
			// p must parse as a number; it also serves as the bar's label with "%" added.
			updatePromptBar.updateBar(float.Parse(reciver.p), reciver.p + "%");
			break;
		case "installed":
			Destroy(this.gameObject);
			break;
		}
	}
	
}
