/*
 * Fills one mission row from a Mission. It shows the name, 0 to 3 centred stars, description,
 * energy cost, suggested level and bonus XP, and styles the row by mission type (boss, header or
 * common), loading a character portrait from Resources for boss and header missions. Selecting the
 * row shows tweenScale, an expandable panel, and makes sure the parent has a GridExtendCell.
 * Update then matches that component's extendHeight and the background collider to the panel every
 * frame. Update also recounts the daily attempts left for boss and header missions and sets
 * isCostCash when none remain. OnBattleBtnClicked reads that flag to choose between a cash prompt,
 * an energy prompt or starting the mission through MissionDlg.
 */
using UnityEngine;

public class MissionCell : DetailCell
{
	public SysFontText nameText;
	public UISprite star1;
	public UISprite star2;
	public UISprite star3;	
	public UITexture bossIcon;
	public UITexture headerIcon;
	public UISprite solderIcon;
	
    public UISprite bgSprite;
	public UISprite bgScaleSprite;
	public UISprite bgScale_border;
	public GameObject costCashSprite;
	public GameObject commonSprite;
	public GameObject bossSprite;
	public GameObject headerSprite;
	public GameObject BossDecor;
	public SysFontText desc;

	public SysFontText costEnergyText;

	public SysFontText sugestedLv;
    public SysFontText dailyMax;
    public SysFontText remaiderCount;
	public SysFontText bonusXp;

	public UIImageButton battleBtn;	

	public Mission mission;

	public GameObject tweenScale;
	public BoxCollider bgCollider;

	/// <summary>
	/// Set by Update when a boss or header mission has no daily attempts left; the battle button
	/// then asks for cash instead of starting directly.
	/// </summary>
	private bool isCostCash = false;
	
    public MissionCell():base(){}
	public override void OnIn(object data)
	{
		mission =(Mission) data;
		nameText.Text = mission.name;

		
		// Stars are spaced 100 units apart and centred: three sit at -100, 0 and 100, two at -50
		// and 50, one at 0. With no stars the battle button moves from y -30 to 0.
		if(mission.stars >=  3)
		{
            star1.enabled = true;
            star2.enabled = true;
            star3.enabled = true;

            star1.transform.localPosition = new Vector3(-100, 0, -1);
            star2.transform.localPosition = new Vector3(0,0,-1);
            star3.transform.localPosition = new Vector3(100, 0, -1);
			
			battleBtn.transform.localPosition = new Vector3(260,-30,-1);
		}
		else if(mission.stars >= 2)
		{
            star1.enabled  = true;
            star2.enabled = true;
            star3.enabled = false;

            star1.transform.localPosition = new Vector3(-50, 0, -1);
            star2.transform.localPosition = new Vector3(50, 0, -1);
			
			battleBtn.transform.localPosition = new Vector3(260,-30,-1);
		}
		else if(mission.stars >= 1)
		{
            star1.enabled = true;
            star2.enabled = false;
            star3.enabled = false;

            star1.transform.localPosition = new Vector3(0,0,-1);
            battleBtn.transform.localPosition = new Vector3(260,-30,-1);

			
		}
		else//0
		{
            star3.enabled = false;
            star2.enabled = false;
            star1.enabled = false;

			battleBtn.transform.localPosition = new Vector3(260,0,-1);
		}
				
		desc.Text = mission.def.desc;

		costEnergyText.Text = "" +  mission.def.costEnergy;

		sugestedLv.Text = "" +  mission.def.sugestedLv;
		bonusXp.Text = ""+mission.def.bonusXp; 

        if (mission.def.type == MissionDef.Type.BOSS)
        {
			bossSprite.SetActive(true);

			// The boss portrait is loaded from cards_chars/C plus bossId, e.g. bossId 7 loads
			// cards_chars/C7; the texture already on bossIcon is unloaded before the new one is
			// assigned.
			string iconString = "cards_chars/C" + mission.def.bossId;
			Resources.UnloadAsset(bossIcon.mainTexture);
			Texture2D bossSpriteTexture2D = Resources.Load(iconString) as Texture2D;
           
			bossIcon.mainTexture = bossSpriteTexture2D;

			// Only the vertical UV offset changes, and only when CharDef.all has an entry for that
			// id; otherwise the current uvRect is kept.
			Rect rect = bossIcon.uvRect;
			if(CharDef.all[mission.def.bossId] != null)
			{
				rect.y = (CharDef.all[mission.def.bossId] as CharDef).uv_y;
			}
			bossIcon.uvRect = rect;
			nameText.transform.localPosition = new Vector3(-343.14f,-45.3f,-24.75f);
             commonSprite.SetActive(false);
			headerSprite.SetActive(false);
            BossDecor.SetActive(true);
			bgSprite.color = new Color(71f/255.0f, 17f/255.0f, 47.0f/255.0f, 1f);
            
            // Attempts left are the daily maximum minus today's count, e.g. 5 and 2 show 3 / 5;
            // Update keeps refreshing this and shows 0 once it is used up.
            remaiderCount.Text = ""+(mission.def.dailyMax - mission.todayChallengeCount);
            dailyMax.Text = "/ " + mission.def.dailyMax;
		}
		else if(mission.def.type == MissionDef.Type.HEADER)
		{
			bossSprite.SetActive(false);
			headerSprite.SetActive(true);
			
			string iconString = "cards_chars/C" + mission.def.headerId;
			Texture2D headerSpriteTexture2D = Resources.Load(iconString) as Texture2D;
			 
			headerIcon.mainTexture = headerSpriteTexture2D;

			Rect rect = headerIcon.uvRect;
			if(CharDef.all[mission.def.headerId] != null)
			{
				rect.y = (CharDef.all[mission.def.headerId] as CharDef).uv_y;
			}
			headerIcon.uvRect = rect;
			nameText.transform.localPosition = new Vector3(-343.14f,-45.3f,-24.75f);
			 commonSprite.SetActive(false);
            BossDecor.SetActive(true);
			bgSprite.color = new Color(8f/255.0f, 41f/255.0f, 51f/255.0f, 1f);
            
            remaiderCount.Text = ""+(mission.def.dailyMax - mission.todayChallengeCount);
            dailyMax.Text = "/ " + mission.def.dailyMax;
		}
		else
		{
			bossSprite.SetActive(false);
			headerSprite.SetActive(false);
            commonSprite.SetActive(true);
            BossDecor.SetActive(false);
			nameText.transform.localPosition = new Vector3(-150f,60f,-24.75f);
			bgSprite.color = new Color(42f/255.0f, 10f/255.0f, 0, 1f);
			
			costCashSprite.SetActive(false);
            // Common missions have no daily limit, so the counter shows the localized Unlimited
            // text and the maximum is blanked.
            remaiderCount.Text = Localization.Localize("Unlimited");
            dailyMax.Text = ""; 
		}
        // The scaled background copies whichever type colour was chosen above.
        bgScaleSprite.color = bgSprite.color;
        
		if(mission.isLock)
        {
            battleBtn.isEnabled  = false;
        }
        else
        {
            battleBtn.isEnabled = true;
        }

		// dlg is used without a null check, so the cell must sit under a MissionDlg. If the season
		// bar was just clicked, this fill collapses the panel, zeroes the GridExtendCell height
		// and clears the dialog's flag.
		MissionDlg dlg = NGUITools.FindInParents<MissionDlg>(gameObject);
		GridExtendCell cell = transform.parent.GetComponent<GridExtendCell>();
		if(!dlg.isSessonBarCellClicked)
		{
        // Otherwise the panel follows the selection flag, and a selected cell adds a
        // GridExtendCell to its parent for Update to drive.
        if (isSelected)
        {            
            tweenScale.gameObject.SetActive(true);
			
			if(cell == null)
			{
				transform.parent.gameObject.AddComponent<GridExtendCell>();
			}
        }
        else
        {         
            tweenScale.gameObject.SetActive(false);
        }
		}
		else
		{
			if(cell != null)
			{
				cell.extendHeight = 0.0f;
			}
			tweenScale.gameObject.SetActive(false);
			dlg.isSessonBarCellClicked = false;
		}

        // The soldier icon index is (se + 1) / 2 in integer division, padded to three digits: se 5
        // gives 3 and L003, se 19 gives 10 and L010.
        if ((mission.se + 1) / 2 >= 10)
        {
            solderIcon.spriteName = "L0" + (mission.se + 1) / 2;
        }
        else
        {
            solderIcon.spriteName = "L00" + (mission.se + 1) / 2;
        }
	}



	public override void OnOut()
	{
	}

    public void cellClicked()
    {
		// During tutorial step 8, row taps are ignored, so selection cannot change.
		if(TutorialCenter.getInstance().tutorialStep == 8)
		{
			return;
		}
		
        Debug.Log("cellClicked: " + nameText.Text);

        if (this.isSelected)
        {
            tryToUnselect();
        }
        else
            tryToSelect();
    }

	public void OnBattleBtnClicked()
	{
        // Blanking the UIButtonMessage function name stops the button from calling this method
        // again while a prompt or mission start is pending. The tutorial early exit and the prompt
        // close handlers set it back to OnBattleBtnClicked, and MissionDlg receives battleBtn.
        battleBtn.GetComponent<UIButtonMessage>().functionName= string.Empty;
        // In tutorial step 8, only the mission with ep 1 may start; starting it also destroys the
        // scene object named Step7(Clone).
        if(TutorialCenter.getInstance().tutorialStep == 8)
		{
			if(mission.ep != 1)
			{
				battleBtn.GetComponent<UIButtonMessage>().functionName = "OnBattleBtnClicked";
				return;
			}
       		MissionDlg mdlg = NGUITools.FindInParents<MissionDlg>(gameObject);
        	mdlg.onMissionCellClicked(mission, false, battleBtn);
			GameObject.Destroy(GameObject.Find("Step7(Clone)"));
		}
		else
		{
	        // A boss or header mission with isCostCash set needs the cash cost confirmed first;
	        // confirming calls MissionDlg with true as the second argument.
	        if (isCostCash && (mission.def.type == MissionDef.Type.BOSS || mission.def.type == MissionDef.Type.HEADER))
	        {
	            MissionCostCashPromptDlg mccpdlg = DlgManager.instance.showMissionCostCashPromptDlg(mission.def.costCash);
				mccpdlg.onClose = delegate () { battleBtn.GetComponent<UIButtonMessage>().functionName = "OnBattleBtnClicked"; };
	            mccpdlg.okDelegate = delegate() {
	                MissionDlg mdlg = NGUITools.FindInParents<MissionDlg>(gameObject);
	                mdlg.onMissionCellClicked(mission, true, battleBtn);
	            };
	        }
	        else
	        {        
	            // Otherwise at least 1 energy is required; with less, a potion prompt opens
	            // instead of the mission.
	            if (GameData.Instance.myLeague.energy < 1)
	            {
                   
	                //Chongzhi dlg
	                PotionPromptDlg ppdlg = DlgManager.instance.showPotionPromptDlg(Localization.Localize("Energy"));
					ppdlg.onClose = delegate() { battleBtn.GetComponent<UIButtonMessage>().functionName = "OnBattleBtnClicked"; };
	            }
	            else
	            {
	                MissionDlg mdlg = NGUITools.FindInParents<MissionDlg>(gameObject);
	                mdlg.onMissionCellClicked(mission, false, battleBtn);
	            }
	        }
		}
	}

	void Update()
	{	
		
		GridExtendCell cell = transform.parent.GetComponent<GridExtendCell>();
		if (cell != null)
        {
            if (isSelected)
            {
                // The grid row grows with the panel: extendHeight is the panel's y scale times
                // 380, e.g. a scale of 0.5 gives 190.
                cell.extendHeight = tweenScale.transform.localScale.y * 380.0f;
            } else
            {
                cell.extendHeight = 0.0f;
            }
		}

        // While the panel is shown, the collider covers the expanded area (800 by 580, centre
        // moved down 191.4); otherwise it covers only the 200-high row.
        if (tweenScale.activeSelf)
        {
            bgCollider.size = new Vector3(800.0f, 580.0f, 0.0f);
            bgCollider.center = new Vector3(0.0f, -191.4f, -30.0f); 
        }
        else
        {
			bgCollider.size = new Vector3(800f, 200.0f, 0);
            bgCollider.center = new Vector3(0.0f, 0.1f, -30.0f); 
        }

        if (mission.def.type == MissionDef.Type.BOSS || mission.def.type == MissionDef.Type.HEADER)
        {
            // At zero or fewer attempts left, the counter shows 0 and the cash cost icon appears.
            if (mission.def.dailyMax - mission.todayChallengeCount <= 0)
            {
                isCostCash = true;

                remaiderCount.Text = "" + (0);
                
            }
            else
            {
                remaiderCount.Text = "" + (mission.def.dailyMax - mission.todayChallengeCount);
                isCostCash = false;
            }
            if (isCostCash)
            {
                costCashSprite.SetActive(true);
            }
            else
            {
                costCashSprite.SetActive(false);
            }
        }

	}

	public override void OnSelected()
	{
		Debug.Log("OnSelected: " + nameText.Text);
		// Besides showing the panel, selecting the cell gives its parent a GridExtendCell for
		// Update to resize.
		tweenScale.SetActive(true);
		
		GridExtendCell cell = transform.parent.GetComponent<GridExtendCell>();
		if(cell == null)
		{
			transform.parent.gameObject.AddComponent<GridExtendCell>();
		}
	}

	public override void OnUnselected()
	{
		Debug.Log("OnUnSelected: " + nameText.Text);

		tweenScale.SetActive(false);
	}

	public override void OnKicked()
	{
		Debug.Log("OnKicked: " + nameText.Text);
		tweenScale.SetActive(false);
	}

	
}
