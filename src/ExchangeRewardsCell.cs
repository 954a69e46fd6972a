/*
 * Shows one PvP reward entry and redeems it. OnIn reads a PvpBonus, shows a row for each reward
 * with a positive amount, and picks one of two modes: a reputation exchange when the bonus has a
 * point cost, a rank claim otherwise. Update re-checks the league's reputation and ranking every
 * frame to enable the matching button. A successful redeem adds the rewards to the local league
 * data in GameData, through refreshData for exchanges and inline for claims.
 */
using UnityEngine;

public class ExchangeRewardsCell : DetailCell {
    public SysFontText nameText;
    public SysFontText descText;
    public SysFontText e1Text;
    public SysFontText e2Text;
    public SysFontText e3Text;
    public SysFontText e4Text;
    public SysFontText cashText;
    public SysFontText forgePotionText;
    public SysFontText practicePotionText;
    public SysFontText curPoints;
    public GameObject require1;
    public GameObject require2;
    /// <summary>
    /// Set by OnIn. Update does nothing until it is set, and both click handlers read it.
    /// </summary>
    private PvpBonus bonus;
    public UIImageButton  exchangeBtn;
    public UIImageButton clainBtn;
    void Start () {
	   
	}

    public override void OnIn(object data)
    {
        // data must be a PvpBonus, or the cast throws. Each reward row is shown only for an amount
        // above zero, so a cell reused for another bonus hides the rows it showed before.
        bonus = (PvpBonus)data;
        nameText.Text = bonus.name;
        descText.Text = bonus.desc;
      
        if (bonus.e1 > 0)
        {
            e1Text.transform.parent.gameObject.SetActive(true);
            e1Text.Text = "X " + bonus.e1.ToString();
        }
        else
        {
            e1Text.transform.parent.gameObject.SetActive(false);
        }
       
        if (bonus.e2 > 0)
        {
            e2Text.transform.parent.gameObject.SetActive(true);
            e2Text.Text = "X " + bonus.e2.ToString();
        }
        else
        {
            e2Text.transform.parent.gameObject.SetActive(false);
        }
        
        if (bonus.e3 > 0)
        {
            e3Text.transform.parent.gameObject.SetActive(true);
            e3Text.Text = "X " + bonus.e3.ToString();
        }
        else
        {
            e3Text.transform.parent.gameObject.SetActive(false);
        }
       
        if (bonus.e4 > 0)
        {
            e4Text.transform.parent.gameObject.SetActive(true);
            e4Text.Text = "X " + bonus.e4.ToString();
        }
        else
        {
            e4Text.transform.parent.gameObject.SetActive(false);
        }
        
        if (bonus.cash > 0)
        {
            cashText.transform.parent.gameObject.SetActive(true);
            cashText.Text = bonus.cash.ToString();
        }
        else
        {
            cashText.transform.parent.gameObject.SetActive(false);
        }
        
        if (bonus.forgePotion > 0)
        {
            forgePotionText.transform.parent.gameObject.SetActive(true);
            forgePotionText.Text = bonus.forgePotion.ToString();
        }
        else
        {
            forgePotionText.transform.parent.gameObject.SetActive(false);
        }
        
        if (bonus.practicePotion > 0)
        {
            practicePotionText.transform.parent.gameObject.SetActive(true);
            practicePotionText.Text = bonus.practicePotion.ToString();
        }
        else
        {
            practicePotionText.transform.parent.gameObject.SetActive(false);
        }
       
        // A costPoints above zero means an exchange: curPoints shows the cost and only the
        // exchange button is active. Zero or less means a claim: curPoints shows the required
        // ranking and only the claim button is active.
        if (bonus.costPoints > 0)
        {

            curPoints.Text = bonus.costPoints.ToString();
            require1.active = true;
            require2.active = false;
            exchangeBtn.gameObject.SetActiveRecursively(true);
            clainBtn.gameObject.SetActiveRecursively(false);
        }
        else
        {
            curPoints.Text = bonus.requiredRanking.ToString();
            require1.active = false;
            require2.active = true;
            exchangeBtn.gameObject.SetActiveRecursively(false);
            clainBtn.gameObject.SetActiveRecursively(true);
        }
    }
    /// <summary>
    /// Runs every frame, so the buttons follow changes in reputation and ranking. Exchange needs
    /// reputation of at least costPoints; claim needs a ranking of at most requiredRanking. For
    /// example, ranking 5 against a required 10 enables the claim button, and ranking 12 does not.
    /// </summary>
    void Update()
    {
        if (bonus != null)
        {
            if (Singleton<GameData>.Instance.myLeague.reputation < bonus.costPoints)
            {
                exchangeBtn.isEnabled = false;
            }
            else
            {
                exchangeBtn.isEnabled = true;
            }
            if (Singleton<GameData>.Instance.myLeague.ranking <= bonus.requiredRanking)
            {
                clainBtn.isEnabled = true;
            }
            else
            {
                clainBtn.isEnabled = false;
            }
        }
    }

   

    public void onExchangeBtnClicked()
    {
        // On success, refreshData adds the rewards locally before the reward dialog opens. On
        // error only the mask is removed and nothing is added.
        CommonMask.show();
        new RedeemReputationCommand(Account.instance.uid, bonus.typeid, t => {
            CommonMask.hide();
            refreshData(bonus);

            DlgBase dlg = DlgManager.instance.showClaimRewardsDlg(bonus);
            dlg.onClose = () =>
            {
                return;
            };
        }, (err_code, err_msg, t) => {
            Debug.LogError("onRedeemReputationError");
            CommonMask.hide();
        }).excute();
    }
    public void onClaimBtnClicked()
    {
            CommonMask.show();
            // Sends the required ranking as a string to identify the bonus. Unlike refreshData,
            // each reward is added and each event is sent whether or not its amount is positive.
            new RedeemRankBonusCommand(Account.instance.uid, bonus.requiredRanking.ToString(), t => {
                CommonMask.hide();
                Singleton<GameData>.Instance.myLeague.practicePotion += bonus.practicePotion;
                UM.instance.onEvent("GotConsumeProp", "practicePotion");
                // The first-practice-potion prompt shows when the stock reaches two and the
                // achievement check for "1" passes; the achievement is then set to "0" and saved.
                if (Singleton<GameData>.Instance.myLeague.practicePotion >= 2 && Singleton<GameData>.Instance.getAchievement(GameData.FirstAchievement.FirstPracticePotion, "1"))
                {
                    PromptEventDlg promptDlg = DlgManager.instance.showPromptEventDlg(Localization.Localize("GetFirstPracticePotion"));
                    promptDlg.onClose = () =>
                    {
                        return;
                    };
                    Singleton<GameData>.Instance.setAchievement(GameData.FirstAchievement.FirstPracticePotion, "0");
                    Singleton<GameData>.Instance.save();
                }
                Singleton<GameData>.Instance.myLeague.forgePotion += bonus.forgePotion;
                UM.instance.onEvent("GotConsumeProp", "forgePotion");
                Singleton<GameData>.Instance.myLeague.cash += bonus.cash;
                Singleton<GameData>.Instance.myLeague.equipClips.add(new EquipClips(bonus.e1, bonus.e2, bonus.e3, bonus.e4));
                // Asks the enclosing leaderboard dialog to reload the rank bonuses, which needs
                // the cell to sit under a LeaderBoardDlg.
                NGUITools.FindInParents<LeaderBoardDlg>(gameObject).callGetRankBonusCommand();
            }, (err_code, err_msg, t) => {
                Debug.LogError("onRedeemRankBonusError");
                CommonMask.hide();
            }).excute();
    }
    private void refreshData(PvpBonus bonus)
    {
        // Adds each positive reward from the bonus to the league stock and logs one event for each
        // reward type. Cash is added without a check, since adding zero changes nothing.
        if (bonus.e1 > 0)
        {
            Singleton<GameData>.Instance.myLeague.equipClips.e1 += bonus.e1;
            UM.instance.onEvent("GotConsumeProp", EquipClips.getNameByType("1"));
        }
        if (bonus.e2 > 0)
        {
            Singleton<GameData>.Instance.myLeague.equipClips.e2 += bonus.e2;
            UM.instance.onEvent("GotConsumeProp", EquipClips.getNameByType("2"));
        }
        if (bonus.e3 > 0)
        {
            Singleton<GameData>.Instance.myLeague.equipClips.e3 += bonus.e3;
            UM.instance.onEvent("GotConsumeProp", EquipClips.getNameByType("3"));
        }
        if (bonus.e4 > 0)
        {
            Singleton<GameData>.Instance.myLeague.equipClips.e4 += bonus.e4;
            UM.instance.onEvent("GotConsumeProp", EquipClips.getNameByType("4"));
        }
        if (bonus.practicePotion > 0)
        {
            Singleton<GameData>.Instance.myLeague.practicePotion += bonus.practicePotion;
            UM.instance.onEvent("GotConsumeProp", "practicePotion");
        }
        if (bonus.forgePotion > 0)
        {
            Singleton<GameData>.Instance.myLeague.forgePotion += bonus.forgePotion;
            UM.instance.onEvent("GotConsumeProp", "forgePotion");
        }
        Singleton<GameData>.Instance.myLeague.cash += bonus.cash;
    }
}
