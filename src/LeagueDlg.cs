/*
 * Displays the player's league panel: identity, level and xp, cash and coins, energy and rage with
 * their restore timers, team size, and four league skill levels with their bonuses. Start fills
 * the skill section once and picks the clan title, while Update rereads GameData, Account and
 * CDManager every frame for everything else. Each level-up button opens LeagueSkillLevelUpDlg with
 * a skill key and gives it an onClose that shows the mask, redraws the skill section and reloads
 * the league; the reload's callbacks then hide the mask. Two tabs toggle the skill and message
 * sub-panels.
 */
using System.Collections;
using UnityEngine;

public class LeagueDlg : DlgBase {

	public UILabel uid;
	public UILabel accountName;
	public UILabel titleName;
	public UILabel lv;
	public UILabel xp;
	public UILabel charactersInBattle;
	
	public UILabel cash;
	public UILabel coins;
	
	public UILabel energy;
	public UILabel engRestoreTime;
	public UILabel allEngRestoreTime;
	
	public UILabel rage;
	public UILabel rageRestoreTime;
	public UILabel allRageRestoreTime;
	
	/// <summary>
	/// Skill levels shown as plain numbers; the four fields below show each level's bonus with a
	/// leading plus.
	/// </summary>
	public SysFontText leagueHpLv;
	public SysFontText leagueAtkLv;
	public SysFontText leagueDefLv;
	public SysFontText leagueSpLv;
	
	public SysFontText leagueHp;
	public SysFontText leagueAtk;
	public SysFontText leagueDef;
	public SysFontText leagueSp;
	
	/// <summary>
	/// Sub-panels that the two tabs show or hide.
	/// </summary>
	public GameObject skillDlg;
	public GameObject msgDlg;
	public UISprite tag1;
	public UISprite tag1Border;
	public UISprite tag2;
	public UISprite tag2Border;
	
	public UIImageButton spLvUpBtn;
	public UIImageButton defLvUpBtn;
	public UIImageButton hpLvUpBtn;
	public UIImageButton atkLvUpBtn;

	public UILabel leagueCoinsText;

	// Use this for initialization
	void Start () {
        // The skill labels and buttons are filled here, not in Update, so they change only when
        // this runs again after a level-up.
        initLeagueSkillData();

        // Any clan other than GODS gets the Devils title.
        if (Singleton<GameData>.Instance.myLeague.clan == Common.Clan.GODS)
        {
            titleName.text = Localization.Localize("Gods");
        }
        else
        {
            titleName.text = Localization.Localize("Devils");
        }
	}

    public void initLeagueSkillData()
    {
        leagueHpLv.Text = "" + Singleton<GameData>.Instance.myLeague.leagueHpLv;
        leagueAtkLv.Text = "" + Singleton<GameData>.Instance.myLeague.leagueAtkLv;
        leagueDefLv.Text = "" + Singleton<GameData>.Instance.myLeague.leagueDefLv;
        leagueSpLv.Text = "" + Singleton<GameData>.Instance.myLeague.leagueSpLv;


        // Bonus text comes from StaticData for the current level; a bonus of 30 would read +30.
        leagueHp.Text = "+" + StaticData.getLeagueSkillHpAdd(Singleton<GameData>.Instance.myLeague.leagueHpLv);
        leagueAtk.Text = "+" + StaticData.getLeagueSkillAtkAdd(Singleton<GameData>.Instance.myLeague.leagueAtkLv);
        leagueDef.Text = "+" + StaticData.getLeagueSkillDefAdd(Singleton<GameData>.Instance.myLeague.leagueDefLv);
        leagueSp.Text = "+" + StaticData.getLeagueSkillSpAdd(Singleton<GameData>.Instance.myLeague.leagueSpLv);

        // Each level-up button is disabled once its level reaches or passes the shared limit from
        // StaticData and is re-enabled below it. Because of that, running this again after a
        // level-up also refreshes the buttons.
        if (Singleton<GameData>.Instance.myLeague.leagueHpLv >= StaticData.getLeagueSkillLvLimit())
        {
            hpLvUpBtn.isEnabled = false;
        }
        else
        {
            hpLvUpBtn.isEnabled = true;
        }

        if (Singleton<GameData>.Instance.myLeague.leagueAtkLv >= StaticData.getLeagueSkillLvLimit())
        {
            atkLvUpBtn.isEnabled = false;
        }
        else
        {
            atkLvUpBtn.isEnabled = true;
        }
        if (Singleton<GameData>.Instance.myLeague.leagueDefLv >= StaticData.getLeagueSkillLvLimit())
        {
            defLvUpBtn.isEnabled = false;
        }
        else
        {
            defLvUpBtn.isEnabled = true;
        }
        if (Singleton<GameData>.Instance.myLeague.leagueSpLv >= StaticData.getLeagueSkillLvLimit())
        {
            spLvUpBtn.isEnabled = false;
        }
        else
        {
            spLvUpBtn.isEnabled = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame, so values that change elsewhere, such as the CDManager timers or a
        // reloaded league, show without an explicit redraw.
        uid.text = Account.instance.uid;
        accountName.text = Account.instance.name;
        lv.text = "" + Singleton<GameData>.Instance.myLeague.leagueXpLv;
        xp.text = "" + Singleton<GameData>.Instance.myLeague.leagueXp;

        rage.text = "" + Singleton<GameData>.Instance.myLeague.rage + "/" + Singleton<GameData>.Instance.myLeague.maxRage.ToString();
        cash.text = "" + Singleton<GameData>.Instance.myLeague.cash;
        coins.text = "" + Singleton<GameData>.Instance.myLeague.coins;

        energy.text = "" + Singleton<GameData>.Instance.myLeague.energy + "/" + Singleton<GameData>.Instance.myLeague.maxEnergy.ToString();

        // Shows the same coin count as the coins label, placed in the skill section.
        leagueCoinsText.text = "" + Singleton<GameData>.Instance.myLeague.coins;
        
        engRestoreTime.text = Singleton<CDManager>.Instance.energyCD;
        allEngRestoreTime.text = Singleton<CDManager>.Instance.allEnergyCD;

        rageRestoreTime.text = Singleton<CDManager>.Instance.rageCD;
        allRageRestoreTime.text = Singleton<CDManager>.Instance.allRageCD;

        // Counts equipped characters against teamMax and skips null slots. Example: three equipped
        // characters with teamMax 4 show 3/4.
        int teamMany = 0;
        foreach (Character c in Singleton<GameData>.Instance.myLeague.readonlyCharacterList)
        {
            if (c == null)
            {
                continue;
            }

            if (c.isEquiped)
            {
                teamMany++;
            }
        }

        charactersInBattle.text = "" + teamMany + "/" + Singleton<GameData>.Instance.myLeague.teamMax;
	}

    /// <summary>
    /// Shows or hides the skill sub-panel and restyles the first tab to match isChecked.
    /// </summary>
    public void OnTagSkillSelected(bool isChecked)
    {
        skillDlg.SetActive(isChecked);

        SetTagCheck(tag1, tag1Border, isChecked);
    }

    public void OnTagMsgSelected(bool isChecked) {
        msgDlg.SetActive(isChecked);

        SetTagCheck(tag2, tag2Border, isChecked);
    }

    public void OnBtnAtkLevelUpClicked()
    {
        // The skill key chooses which cost LeagueSkillLevelUpDlg shows and is sent with its
        // request.
        LeagueSkillLevelUpDlg dlg = DlgManager.instance.ShowLeagueSkillLevelUpDlg("atk");

        // LeagueSkillLevelUpDlg calls this from its success callback; the mask shown here stays up
        // until updateLeague's callbacks hide it.
        dlg.onClose = delegate(){
            CommonMask.show();
            initLeagueSkillData();
            updateLeague();			
        };
        
    }

    public void OnBtnDefLevelUpClicked()
    {
        // Same flow as the attack button, using the def key.
        LeagueSkillLevelUpDlg dlg = DlgManager.instance.ShowLeagueSkillLevelUpDlg("def");

        dlg.onClose = delegate(){
            CommonMask.show();
            initLeagueSkillData();
            updateLeague();			
        };
    }

    public void OnBtnHpLevelUpClicked()
    {
        LeagueSkillLevelUpDlg dlg = DlgManager.instance.ShowLeagueSkillLevelUpDlg("hp");

        dlg.onClose = delegate(){
            CommonMask.show();
            initLeagueSkillData();
            updateLeague();			
        };
    }

    public void OnBtnSpLevelUpClicked()
    {
        LeagueSkillLevelUpDlg dlg = DlgManager.instance.ShowLeagueSkillLevelUpDlg("sp");

        dlg.onClose = delegate(){
            CommonMask.show();
            initLeagueSkillData();
            updateLeague();			
        };
    }

    /// <summary>
    /// Reloads the league for this uid. Success and failure both hide the mask shown by the
    /// level-up callbacks; failure also logs an error.
    /// </summary>
    private void updateLeague()
    {
        new LoadLeagueCommand(Account.instance.uid, delegate(Hashtable t) {
            CommonMask.hide();
        }, delegate(string err_code, string err_msg, Hashtable data) {
            Debug.LogError("LoadLeagueCommand error");
            CommonMask.hide();
        }).excute();
    }

    /// <summary>
    /// Same sprite pairs as the guide book tabs.
    /// </summary>
    private void SetTagCheck(UISprite tag, UISprite tagBorder, bool check)
    {
        if (check)
        {
            tag.spriteName = "Border_fill1";
            tagBorder.spriteName = "Border_empty2";
        }
        else
        {
            tag.spriteName = "Border_fill1_gray";
            tagBorder.spriteName = "dlg_2_66";
        }
    }
}
