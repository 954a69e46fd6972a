using UnityEngine;

public class TestPasson : MonoBehaviour {


	void Start () {
		CharacterListDlg dlg = DlgManager.instance.ShowCharacterListDlg ();



	}
	
	void Update () {
	
	}
}
