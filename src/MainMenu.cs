/*
 * Drives the main tab bar, one checkbox per Page value. Clicking a tab clears the DlgManager
 * stack, shows that tab's dialog, then restyles every tab label from its checked state. Update
 * runs each frame and enables or disables tab colliders from TutorialCenter's current step, so
 * only the tabs a tutorial step allows can be clicked. Start plays the background music and checks
 * the home tab.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainMenu : DlgBase
{
	/// <summary>
	/// Indexed by Page value, so list[i] is the tab for (Page)i. It needs at least Page.Count
	/// entries in enum order, or the loops below go out of range.
	/// </summary>
	public List<UICheckbox> list = new List<UICheckbox>();
	public enum Page
	{
		HomePage = 0,
		MissionPage,
		TeamPage,
		SummonPage,
		IzakayaPage,
		GameStorePage,
		/// <summary>
		/// Count is not a page; it is the number of pages and the loop bound used throughout.
		/// </summary>
		Count
	}


	#region set active page


	/// <summary>
	/// Searches the scene on every call and returns null when no MainMenu is present.
	/// </summary>
	public static MainMenu getInstanceIfExist()
	{
		return GameObject.FindObjectOfType (typeof(MainMenu)) as MainMenu;
	}
	
	/// <summary>
	/// Checks exactly one tab and unchecks all others, and does nothing when no menu exists.
	/// Example: Page.SummonPage has the value 3, so only list[3] ends up checked.
	/// </summary>
	public static void setActivePage (MainMenu.Page page)
	{
		var ins = MainMenu.getInstanceIfExist ();
		if (ins != null) {
            for (int i = 0; i < (int)Page.Count; i++)
            {
                if (i == (int)page)
                {
                    ins.list[i].isChecked = true;
                }
                else
                {
                    ins.list[i].isChecked = false;
                }
            }
		}
	}

    #endregion


    /// <summary>
    /// Set true in Start and cleared after the first home-page click shows the announcement, so the
    /// announcement appears once per menu instance.
    /// </summary>
    private bool showAnnouncementDlg;
	void Start ()
	{
        showAnnouncementDlg = true;
        SoundManager.getInstance().playMusic(SoundManager.Musics.Music_Bg_1.ToString());
        setActivePage(Page.HomePage);
	}

    void Update()
    {
        // Steps 7 and 15 leave only the mission tab clickable.
        if (TutorialCenter.getInstance().tutorialStep == 7 || TutorialCenter.getInstance().tutorialStep == 15)
        {
            for (int i = 0; i < (int)Page.Count; i++) {
                if (i != (int)Page.MissionPage)
                {
                    list[i].GetComponent<BoxCollider>().enabled = false;
                }
                else
                {
                    list[i].GetComponent<BoxCollider>().enabled = true;
                }
            }
        }else if (TutorialCenter.getInstance().tutorialStep == 8){
            // Step 8 blocks every tab.
            for (int i = 0; i < (int)Page.Count; i++)
            {
                list[i].GetComponent<BoxCollider>().enabled = false;
            }
        }else if (TutorialCenter.getInstance().tutorialStep == 10)
        {
            for (int i = 0; i < (int)Page.Count; i++)
            {
                if (i != (int)Page.SummonPage)
                {
                    list[i].GetComponent<BoxCollider>().enabled = false;
                }
                else
                {
                    list[i].GetComponent<BoxCollider>().enabled = true;
                }
                // During step 10, each tab's avatar sprite is also tinted white.
                list[i].transform.FindChild("Animation").FindChild("avatar").GetComponent<UISprite>().color = Color.white;
            }
        }else if (TutorialCenter.getInstance().tutorialStep == 11)
        {
            // Step 11 blocks only the home and mission tabs; the other tabs keep whatever collider
            // state the previous frame left.
            list[(int)Page.HomePage].GetComponent<BoxCollider>().enabled = false;
            list[(int)Page.MissionPage].GetComponent<BoxCollider>().enabled = false;
        }else if (TutorialCenter.getInstance().tutorialStep == 12)
        {
            // Step 12 leaves only the home tab clickable.
            for (int i = 0; i < (int)Page.Count; i++)
            {
                if (i != (int)Page.HomePage)
                {
                    list[i].GetComponent<BoxCollider>().enabled = false;
                }else
                {
                    list[i].GetComponent<BoxCollider>().enabled = true;
                }
            }
        }else
        {
            // Any step not listed above re-enables every tab.
            for (int i = 0; i < (int)Page.Count; i++)
            {
                list[i].GetComponent<BoxCollider>().enabled = true;
            }
        }
    }

	public void onMenuHomepageClicked (bool check)
	{
		// Returns on false, so a handler opens its dialog only when its tab becomes checked.
		if (check == false) {
			return;
		}

        if (TutorialCenter.getInstance().tutorialStep == 12)
        {
            TutorialCenter.getInstance().GoToStep12();
        }
        
		DlgManager.instance.clearStack ();
		DlgManager.instance.showHomePageDlg ();
        if (showAnnouncementDlg){
            // When the announcement closes, the tutorial starts at step 1 if
            // getAchievement(SeenTutorial, "0") returns true.
            var announceDlg = DlgManager.instance.ShowAnnouncementDlg();
            announceDlg.onClose = delegate() {
                if (Singleton<GameData>.Instance.getAchievement(GameData.FirstAchievement.SeenTutorial, "0"))
                {
                    TutorialCenter.getInstance().GoToStep1();
                }
                return;
            };
            showAnnouncementDlg = false;

        }
        
		changeCheckLabel ();
	}

	public void onMenuTeamClicked (bool check)
	{
        if (check == false)
        {
            return;
        }
        
		DlgManager.instance.clearStack ();
		DlgManager.instance.showTeamInfoDlg ();
		changeCheckLabel ();
	}

	public void onMenuMissionClicked (bool check)
	{
		if (check == false) {
			return;
		}

        if (TutorialCenter.getInstance().tutorialStep == 7){
            TutorialCenter.getInstance().GoToStep7();
        }

        if (TutorialCenter.getInstance().tutorialStep == 15)
        {
            // At step 15, the tutorial overlay objects are found by their instance names and
            // destroyed before the mission dialog opens.
            Destroy(GameObject.Find("Step14(Clone)"));
            Destroy(GameObject.Find("Tutorial(Clone)"));
        }
        
		DlgManager.instance.clearStack ();
		DlgManager.instance.showMissionDlg ();
		changeCheckLabel ();
	}

	public void onMenuIzakayaClicked (bool check)
	{
		if (check == false) {
			return;
		}
        
		DlgManager.instance.clearStack ();
		DlgManager.instance.showIzakayaDlg ();
		changeCheckLabel ();
	}

	public void onMenuSummonClicked (bool check)
	{
		if (check == false) {
			return;
		}

        if (TutorialCenter.getInstance().tutorialStep == 10)
        {
            TutorialCenter.getInstance().GoToStep10();
        }

		DlgManager.instance.clearStack ();
		DlgManager.instance.ShowSummonDlg ();
		changeCheckLabel ();
	}

	public void onMenuStoreClicked (bool check)
	{
		if (check == false) {
			return;
		}
		
		DlgManager.instance.clearStack ();
		DlgManager.instance.ShowGameStoreDlg ();
		changeCheckLabel ();
	}

	/// <summary>
	/// Restyles every tab from its isChecked value. The checked tab gets a 40-scale orange label
	/// and its click animation disabled. Unchecked tabs get a 35-scale pale label with the
	/// animation enabled. Each tab needs an Animation/Label child.
	/// </summary>
	void changeCheckLabel ()
	{
		for (int i = 0; i < list.Count; i++) {
			UIButtonPlayAnimation bap = list [i].GetComponent<UIButtonPlayAnimation> ();
			Transform animation = list [i].transform.FindChild ("Animation");
			UILabel label = animation.FindChild ("Label").gameObject.GetComponent<UILabel> ();
			
			if (list [i].isChecked) {
				bap.enabled = false;
				label.transform.localScale = new Vector3 (40, 40, 1);
				label.color = new Color (1f, 0.62f, 0.25f);
			} else {
				bap.enabled = true;
				label.transform.localScale = new Vector3 (35, 35, 1);
				label.color = new Color (0.89f, 0.71f, 0.56f);
			}	
		}

	}
}
