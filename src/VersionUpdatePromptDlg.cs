/*
 * OK runs onClose first, then destroys the prompt.
 */
using UnityEngine;

public class VersionUpdatePromptDlg : DlgBase {

	void Start () {
	
	}
	
	void Update () {
	
	}

	
	public void OnBtnOkClicked(){
		onClose();
		Destroy(this.gameObject);
	}
}
