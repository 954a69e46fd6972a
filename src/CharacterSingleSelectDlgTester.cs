/*
 * Test harness: an on-screen button logs the name of the character currently picked in dlg.
 */
using UnityEngine;

public class CharacterSingleSelectDlgTester : DlgBase
{

	public CharacterSingleSelectDlg dlg;

	// Use this for initialization
	void Start ()
    {
	}

	void OnGUI()
	{
		if (GUI.Button (new Rect (0, 0, 100, 50), "GetSelected")) 
		{
			Debug.Log ("selected is"+dlg.getSelectedCharacter().name);
		}
	}

}
