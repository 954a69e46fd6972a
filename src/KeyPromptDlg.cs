using UnityEngine;

public class KeyPromptDlg : DlgBase {


		// Use this for initialization
		void Start () {
	
		}
	
		// Update is called once per frame
		void Update () {
	
		}

		public void onOkBtnClicked(){
				onClose();
				Destroy(gameObject);
		}
}
