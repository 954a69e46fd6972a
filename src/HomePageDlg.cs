/*
 * Home screen dialog. On start it fills the team bar from the player's league team, makes sure the
 * main menu is present, keeps a reference to that menu's first tab checkbox, and shows the artwork
 * that matches the league's clan. Every button handler follows one pattern: clear the dialog
 * stack, uncheck the home tab, open one screen, and set that screen's onClose to bring the home
 * page back.
 */
using UnityEngine;

public class HomePageDlg : DlgBase
{
	public TeamBar teamBar;
	public GameObject devilObj;
	public GameObject godObj;

	/// <summary>
	/// First checkbox under the main menu's Grid, used as the home tab. It is only assigned in
	/// Start, so the button handlers rely on Start having run.
	/// </summary>
	private UICheckbox homepageCheckbox;

	void Start()
	{       
		hideByActive ();
		teamBar.init (Singleton<GameData>.Instance.myLeague.team, OnCharacterClicked);

		// GameObject.Find only returns active objects, so the menu is switched on when it is not
		// found; otherwise the lookup below would dereference null.
		if (GameObject.Find ("MainMenu") == null) 
		{
			DlgManager.instance.ToggleMainMenuAndServerMsgObj (true);
		}
		homepageCheckbox = GameObject.Find("MainMenu").transform.FindChild("Grid").GetChild (0).GetComponent<UICheckbox>();
		showByActive ();

		// Only GODS and DEVILS change the artwork; any other clan leaves both objects as they were
		// set in the scene.
		if(Singleton<GameData>.Instance.myLeague.clan == Common.Clan.GODS)
		{
			devilObj.SetActive(false);
			godObj.SetActive(true);
		}

		if(Singleton<GameData>.Instance.myLeague.clan == Common.Clan.DEVILS)
		{
			devilObj.SetActive(true);
			godObj.SetActive(false);
		}
	}

	public void onBtn1()
	{
		DlgManager.instance.clearStack ();
		// optionCanBeNone is raised just around the uncheck so the home tab can be left unchecked
		// while another screen is open, then set back to false at the end.
		homepageCheckbox.optionCanBeNone = true;
		homepageCheckbox.isChecked = false;

		LeagueDlg dlg = DlgManager.instance.ShowLeagueDlg ();
		// Closing the league screen reopens the home page; every handler below gives its screen
		// the same callback.
		dlg.onClose = () => 
		{
			DlgManager.instance.showHomePageDlg();
		};

		homepageCheckbox.optionCanBeNone = false;
	}

	public void onBtn2()
	{
		DlgManager.instance.clearStack ();
		homepageCheckbox.optionCanBeNone = true;
		homepageCheckbox.isChecked = false;

		GuideBookDlg dlg = DlgManager.instance.showGuideBookDlg();
		dlg.onClose = () => 
		{
			DlgManager.instance.showHomePageDlg();
		};

		homepageCheckbox.optionCanBeNone = false;
	}

	public void onBtn3()
	{
		DlgManager.instance.clearStack ();
		homepageCheckbox.optionCanBeNone = true;
		homepageCheckbox.isChecked = false;

		SetDlg dlg = DlgManager.instance.ShowSetDlg();
		dlg.onClose = () => 
		{
			DlgManager.instance.showHomePageDlg();
		};

		homepageCheckbox.optionCanBeNone = false;
	}

	public void onBtn4()
	{
		DlgManager.instance.clearStack ();

		homepageCheckbox.optionCanBeNone = true;
		homepageCheckbox.isChecked = false;

		LeaderBoardDlg dlg = DlgManager.instance.showLeaderBoardDlg (null, null);
		dlg.onClose = () => 
		{
			DlgManager.instance.showHomePageDlg();
		};

		homepageCheckbox.optionCanBeNone = false;
	}

	public void onBtn5()
	{
		DlgManager.instance.clearStack ();
		
		homepageCheckbox.optionCanBeNone = true;
		homepageCheckbox.isChecked = false;
		
		RaidDlg dlg = DlgManager.instance.ShowRaidDlg ();
		dlg.onClose = () => 
		{
			DlgManager.instance.showHomePageDlg();
		};
		
		homepageCheckbox.optionCanBeNone = false;
	}
	public void onMenu1()
	{
		DlgManager.instance.clearStack();

		homepageCheckbox.optionCanBeNone = true;
		homepageCheckbox.isChecked = false;
		
		CharacterListDlg dlg = DlgManager.instance.ShowCharacterListDlg();
		dlg.onClose = () =>
		{
			DlgManager.instance.showHomePageDlg();
		};
		
		homepageCheckbox.optionCanBeNone = false;
	}
	
	public void onMenu2()
	{      
		DlgManager.instance.clearStack ();

		homepageCheckbox.optionCanBeNone = true;
		homepageCheckbox.isChecked = false;
		
		TrumpListDlg dlg = DlgManager.instance.ShowTrumpListDlg();
		dlg.onClose = () =>
		{
			DlgManager.instance.showHomePageDlg();
		};
		
		homepageCheckbox.optionCanBeNone = false;
	}
	
	public void onMenu3()
	{      
		DlgManager.instance.clearStack ();

		homepageCheckbox.optionCanBeNone = true;
		homepageCheckbox.isChecked = false;
		
		EquipListDlg dlg = DlgManager.instance.ShowEquipListDlg();
		dlg.onClose = () =>
		{
			DlgManager.instance.showHomePageDlg();
		};
		
		homepageCheckbox.optionCanBeNone = false;
	}
	
	public void onMenu4()
	{   
		DlgManager.instance.clearStack ();

		homepageCheckbox.optionCanBeNone = true;
		homepageCheckbox.isChecked = false;
		
		// Backpack items are read from FakeData's bpackItems, while the team comes from GameData.
		BpackDlg dlg = DlgManager.instance.showBpackDlg (Singleton<FakeData>.Instance.bpackItems);
		dlg.onClose = () =>
		{
			DlgManager.instance.showHomePageDlg();
		};
		
		homepageCheckbox.optionCanBeNone = false;
	}

	/// <summary>
	/// Opens the info screen for a tapped team member. On close, the bar is rebuilt from
	/// myLeague.team with this same handler, so changes show up and taps keep working.
	/// </summary>
	void OnCharacterClicked(Character character)
	{
		CharacterInfoDlg dlg = DlgManager.instance.ShowCharacterInfoDlg (character);
		dlg.onClose = () =>
		{
			Debug.Log ("character info closed");
			teamBar.init (Singleton<GameData>.Instance.myLeague.team, OnCharacterClicked);
		};

	}

}
