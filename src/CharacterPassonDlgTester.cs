/*
 * Assigns both characters directly, without init, so the preview UI stays unset.
 */
using UnityEngine;

public class CharacterPassonDlgTester : DlgBase {
	
	public CharacterPassonDlg dlg;

	void Awake(){
		dlg.characterA = Singleton<GameData>.Instance.myLeague.readonlyCharacterList[0];
		dlg.characterB = Singleton<GameData>.Instance.myLeague.readonlyCharacterList[1];
	}
}
