/*
 * Shows a message, and on a background click closes itself, then optionally ticks the exchange
 * checkbox of a LeaderBoardDlg found by its clone name, or clears the dialog stack and opens the
 * league dialog.
 */
using UnityEngine;

public class PromptEventDlg : DlgBase
{
	public UILabel desc;
	private bool gotoClaim;
	private bool gotoLeague;
	
	public void init(string desc)
	{
		this.desc.text = desc;
	}
	
	public void init(string desc, bool gotoClaim, bool gotoLeague)
	{
		this.desc.text = desc;
		this.gotoClaim = gotoClaim;
		this.gotoLeague = gotoLeague;
	}
	
	public void OnBgClicked()
	{
		onClose();
		Destroy(gameObject);
		if(gotoClaim)
		{
			LeaderBoardDlg leaderBoardDlg = GameObject.Find("LeaderBoardDlg(Clone)").GetComponent<LeaderBoardDlg>();
			leaderBoardDlg.exchangeCheckBox.isChecked = true;
		}
		
		if(gotoLeague)
		{
			DlgManager.instance.clearStack();
			UICheckbox leagueCheck = GameObject.Find("MainMenu").transform.FindChild("Grid").GetChild(2).GetComponent<UICheckbox>();
			// optionCanBeNone is raised only around the unchecking, so the menu checkbox can end
			// up with nothing selected.
			leagueCheck.optionCanBeNone = true;			
			DlgManager.instance.ShowLeagueDlg();
			leagueCheck.isChecked = false;
			leagueCheck.optionCanBeNone = false;	
		}
	}
}
