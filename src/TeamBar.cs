/*
 * Displays the team in a DynamicGrid and forwards cell clicks. A callback set through init
 * receives the clicked character; without one, the enclosing TeamInfoDlg is updated. Selection is
 * read from and written to the grid's SelectableGrid by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamBar : MonoBehaviour 
{
	public TeamBarCell CurrentTeamBarCell;
	
	public Character currentDisplayChar;
	
	public DynamicGrid grid;
	
	public delegate void CharacterDelegate(Character character);
	/// <summary>
	/// Set only by init. When it is null, clicks go to the parent TeamInfoDlg.
	/// </summary>
	private CharacterDelegate onTeamBarCellClicked;
	
	void Awake()
	{
		
	}
	
	// Use this for initialization
	void Start () 
	{
		grid = GetComponent<DynamicGrid>();
		
		setData();
	}
	
	// Update is called once per frame
	void Update () 
	{		
	}
	
	public void init(List<Character> list, CharacterDelegate onTeamBarCellClicked)
	{
		grid = GetComponent<DynamicGrid>();
		grid.setData(list);
		this.onTeamBarCellClicked = onTeamBarCellClicked;
	}
	
	public Character getSelected()
	{
		List<object> list = grid.GetComponent<SelectableGrid>().getSelectedDataList();
		// Returns the first selected item, or null when nothing is selected.
		return list.Count == 0 ? null : (Character)list[0];
	}
	
	public int getSelectedIndex()
	{
		List<DynamicCell> cells = grid.GetComponent<SelectableGrid>().getSelectedCell();
		// -1 means no cell is selected.
		return cells.Count == 0 ? -1 : cells[0].index;
	}
	
	void setData()
	{
		grid.setData(Singleton<GameData>.Instance.myLeague.team);
		Debug.Log("list 3 team character length: " + Singleton<GameData>.Instance.myLeague.team.Count);
	}
	
	public void __OnTeamBarCellClicked(Character character)
	{
		currentDisplayChar = character;		
		if (onTeamBarCellClicked != null)
		{
			onTeamBarCellClicked(character);
			return;
		}
		
		TeamInfoDlg teamInfoDlg = NGUITools.FindInParents<TeamInfoDlg>(gameObject);
		teamInfoDlg.UpdateView(character);
		
		if (character == null)
		{
			teamInfoDlg.UpdateView(null);
		}
	}
	
	public GameObject findCellByIndex(int index)
	{
		DynamicCell c = grid.findCellByIndex(index);
		if (c == null)
		{
			return null;
		}
		// The TeamBarCell is looked up among the DynamicCell's children. Null is returned if
		// either the DynamicCell or the TeamBarCell is missing.
		TeamBarCell cell = c.GetComponentInChildren(typeof(TeamBarCell)) as TeamBarCell;
		if (cell == null)
		{
			return null;
		}
		else
		{
			return cell.gameObject;
		}
	}
	
	public void selectCellByIndex(int index)
	{
		GameObject go = findCellByIndex(index);
		if (go != null)
		{
			// Sends the same OnClicked a tap would trigger. RequireReceiver makes Unity log an
			// error when nothing on the object handles it.
			go.SendMessage("OnClicked", SendMessageOptions.RequireReceiver);
		}
	}
	
	public void setSelectedIndex(int index)
	{
		grid.SelectedIndex = index;
	}
}
