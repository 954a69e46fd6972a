using UnityEngine;

public class TestFuse : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		DlgManager.instance.ShowTrumpListDlg ();

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
