using UnityEngine;

public class TeamBar : MonoBehaviour 
{
	public TeamBarCell CurrentTeamBarCell;
	
	public Character currentDisplayChar;
	
	DynamicGrid grid;
	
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
	
	void setData()
	{
		grid.setData(Singleton<GameData>.Instance.myLeague.team);
		Debug.Log("list 3 team character length: " + Singleton<GameData>.Instance.myLeague.team.Count);
	}
	
	public void __OnTeamBarCellClicked(Character character)
	{
		currentDisplayChar = character;		
		
		TeamInfoDlg teamInfoDlg = NGUITools.FindInParents<TeamInfoDlg>(gameObject);
		teamInfoDlg.updateView(character);
		
		if (character == null)
		{
			teamInfoDlg.clearView();
		}
	}
	
	public GameObject findCellByIndex(int index)
	{
		DynamicCell c = grid.findCellByIndex(index);
		if (c == null)
		{
			return null;
		}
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
			go.SendMessage("OnClicked", SendMessageOptions.RequireReceiver);
		}
	}
	
	public void setSelectedIndex(int index)
	{
		grid.SelectedIndex = index;
	}
}
