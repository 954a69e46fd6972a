/*
 * Opens the info dialog on the first character in the read-only list.
 */
using UnityEngine;

public class CharacterInfoDlgTester : DlgBase {

	public CharacterInfoDlg dlg;

	void Awake(){
		dlg.init(Singleton<GameData>.Instance.myLeague.readonlyCharacterList[0]);
	}
}
