/*
 * Draws one team slot and handles its clicks. The slot's state is derived from the parent
 * DynamicCell's index and the stored character, and it picks one of three layouts: locked, empty
 * with an add sign, or filled with an avatar. Selecting a filled slot notifies the scene's TeamBar
 * and enlarges the border. Filling an empty slot sends the new team to the server and then redraws
 * the grid from GameData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeamBarCell : DetailCell 
{
	public UIButtonMessage bgBtn;

	public UILabel lvText;
	public UILabel nameText;
	
	public UISprite cellBg_border;
	
	public UISprite cellLock;
	public UISprite addSp;
	
	public UISprite avatarSp;
	
	public UISprite cellBg_center;
	public UISprite cellBg;

	public Vector3 originalScale;
	public Vector3 selectedScale;
	
	public enum CellState
	{
		locked,		// 锁定状态
		hasChar,	// 有英雄状态
		noChar,		// 无英雄状态
	}
	
	/// <summary>
	/// Needs a DynamicCell on the parent object. With teamMax 3, index 3 is locked, and index 1 is
	/// empty or filled depending on whether a character is stored.
	/// </summary>
	public CellState cellState
	{
		get 
		{ 
			CellState state = CellState.locked;
			
			DynamicCell dc = gameObject.transform.parent.GetComponent<DynamicCell>();
			if (dc.index >= Singleton<GameData>.Instance.myLeague.teamMax)
			{
				state = CellState.locked;
			}
			else if (character == null)
			{
				state = CellState.noChar;
			}
			else
			{
				state = CellState.hasChar;
			}
			
			return state;
		}
	}
	
	private Character character;
	
	void Awake()
	{
		originalScale = cellBg_border.transform.localScale;
		// The selected border is 10 units larger on x and y; z is unchanged.
		selectedScale = new Vector3(originalScale.x + 10, originalScale.y + 10, originalScale.z);
	}
	
	public override void OnIn (object data)
	{
		// The character must be stored before cellState is read, because the state depends on it.
		// The locked layout clears it again.
		character = (Character)data;
		
		switch(cellState)
		{
			case CellState.locked:
				onCellLocked();
				break;
			case CellState.noChar:
				onCellNoCharacter();
				break;
			case CellState.hasChar:
				onCellHasCharacter(character);
				break;
			default:
				break;
		};
		
		// The border scale is set from the selection flag on every refresh.
		if (isSelected)
		{
			cellBg_border.transform.localScale = selectedScale;
		}
		else 
		{
			cellBg_border.transform.localScale = originalScale;
		}
	}
	
	public override void OnOut ()
	{
	}
	
	public void OnClicked()
	{
		switch(cellState)
		{
			case CellState.locked:
				onLockedCellClicked();
				break;
			case CellState.noChar:
				// An empty slot opens a picker over the current team, and the picked character
				// comes back through onCharacterSingleSelectDlgClose.
				CharacterSingleSelectDlg singleSelectDlg = DlgManager.instance.ShowCharacterSingleSelectDlg(
					Singleton<GameData>.Instance.myLeague.team);
				singleSelectDlg.onCharacterSingleSelectDlgClose = onCharacterSingleSelectDlgClose;
				singleSelectDlg.onClose = delegate()
				{
					//do nothing
				};
				break;
			case CellState.hasChar:
				tryToSelect();
				break;
			default:
				break;
	
		};
	}
	
	public override void OnSelected ()
	{
		// Logs an error when the scene does not hold exactly one TeamBar, but still forwards to
		// the first one found.
		if (FindObjectsOfType(typeof(TeamBar)).Length != 1)
		{
			Debug.LogError("only one TeamBar should exist");
		}
		TeamBar teambar = FindObjectOfType(typeof(TeamBar)) as TeamBar;
		if (teambar != null)
		{
			teambar.__OnTeamBarCellClicked(character);
		}
		cellBg_border.transform.localScale = selectedScale;
	}
	
	public override void OnKicked ()
	{
		cellBg_border.transform.localScale = originalScale;
	}
	
	public void onCellLocked()
	{
		bgBtn.enabled = true;
		
		character = null;
		avatarSp.gameObject.SetActive(false);
		cellBg_border.active = false;
		cellLock.active = true;
		cellBg.active = true;
		cellBg_center.active = false;
		addSp.active = false;
	}
	
	public void onCellHasCharacter(Character character)
	{
		this.character = character;
		
		bgBtn.enabled = true;
		
		cellLock.active = false;
		
		cellBg_border.active = true;		
		cellBg_border.color = Common.getBorderColor(character.rare);
		
		cellBg_center.active = true;
		cellBg_center.spriteName = "Rare_bg_" + character.rare;
		
		avatarSp.gameObject.SetActive(true);
		avatarSp.spriteName = "c" + character.typeid;
		
		addSp.active = false;
		
		cellBg.active = false;
	}
	
	public void onCellNoCharacter()
	{
		bgBtn.enabled = true;
		
		cellLock.active = false;
		
		cellBg_border.active = false;
		cellBg_center.active = false;
		
		avatarSp.gameObject.SetActive(false);
		
		addSp.active = true;
		
		cellBg.active = true;
	}
	
	public void onLockedCellClicked()
	{
	}
	
	void onScaleComplete()
	{
		cellBg_border.transform.localScale = originalScale;
	}
	
	public void onCharacterSingleSelectDlgClose(Character selected)
	{
		if (selected != null)
		{
			// The slot shows the picked character at once, before the server replies.
			onCellHasCharacter(selected);
			
			Debug.Log("add a character.......");
			
			// send the message to change the team info
			List<Character> col = new List<Character>(Singleton<GameData>.Instance.myLeague.team);
			col[getDynamicCell().index] = selected;
			CommonMask.show();
			ConfteamCommand confTeamCommand = new ConfteamCommand(
				Account.instance.uid, col, selected,
				delegate(Hashtable t) {
					DynamicGrid grid = NGUITools.FindInParents<DynamicGrid>(gameObject);
					grid.setData(Singleton<GameData>.Instance.myLeague.team);
					CommonMask.hide();
				}, delegate (string err_code, string err_msg, Hashtable data) {
					// On error, the view and the grid are redrawn from the stored team, which
					// undoes the slot shown above.
					NGUITools.FindInParents<TeamInfoDlg>(gameObject).UpdateView(Singleton<GameData>.Instance.myLeague.team[getDynamicCell().index]);
					NGUITools.FindInParents<DynamicGrid>(gameObject).setData(Singleton<GameData>.Instance.myLeague.team);
					CommonMask.hide();
				}
			);
			confTeamCommand.excute();
			
			TeamInfoDlg teamInfoDlg = NGUITools.FindInParents<TeamInfoDlg>(gameObject);
			teamInfoDlg.SendMessage("updateView", selected);
			
			TeamBar bar = NGUITools.FindInParents<TeamBar>(gameObject);
			// Marks this slot as the grid's selected index.
			bar.setSelectedIndex(getDynamicCell().index);
		}
	}
}
