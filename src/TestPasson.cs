/*
 * Opens the character list dialog once when the scene starts.
 */
using UnityEngine;

public class TestPasson : MonoBehaviour {


	void Start () {
		DlgManager.instance.ShowCharacterListDlg ();



	}
	
	void Update () {
	
	}
}
