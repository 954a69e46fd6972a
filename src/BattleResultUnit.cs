/*
 * Holds the text and sprite references BattleResultDlg.init fills for one member's row.
 */
using UnityEngine;

public class BattleResultUnit : MonoBehaviour {
	public SysFontText nameText;
	public SysFontText xpUpText;
	public SysFontText curLvText;
	public SysFontText lvUpText;
	
	public UISprite iconFrame;
	public UISprite icon;
}
